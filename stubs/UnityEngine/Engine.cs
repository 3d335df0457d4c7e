// Stand-in of the Unity engine's player loop: life-cycle messages by reflection, Invoke and
// coroutines on game time, Destroy and scene loads at the end of the frame, Instantiate as a deep
// copy. The host (player/) registers the scene builders and runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// Game time moves by this fixed step on each Frame call. In Unity, Time.time follows the
        /// real length of each frame.
        /// </summary>
        public const float frameTime = 0.02f;

        internal class PendingInvoke
        {
            public MonoBehaviour owner;
            public string method;
            public float time;
        }

        class Routine
        {
            public MonoBehaviour owner;
            public Stack<IEnumerator> stack = new Stack<IEnumerator>();
            public float waitUntil;
        }

        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static bool building;
        static string pendingScene;

        /// <summary>Scene builders by name; the host registers them.</summary>
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        public static string sceneName = string.Empty;
        /// <summary>Runs in each frame after FixedUpdate: the host's input dispatch.</summary>
        public static Action onInput;
        /// <summary>The object under the pointer, hit by Physics.Raycast.</summary>
        public static GameObject pointerTarget;
        public static readonly List<Touch> touches = new List<Touch>();

        public static IEnumerable<GameObject> AllGameObjects()
        {
            foreach (GameObject root in roots.ToList())
            {
                foreach (GameObject g in Tree(root)) { yield return g; }
            }
        }

        public static IEnumerable<GameObject> Tree(GameObject root)
        {
            if (root.destroyed) { yield break; }
            yield return root;
            foreach (Transform child in root.transform)
            {
                foreach (GameObject g in Tree(child.gameObject)) { yield return g; }
            }
        }

        static IEnumerable<MonoBehaviour> Behaviours()
        {
            return AllGameObjects().SelectMany(g => g.components.OfType<MonoBehaviour>().ToList());
        }

        internal static void Attach(GameObject g, Component c)
        {
            c.go = g;
            g.components.Add(c);
        }

        /// <summary>Calls Awake, OnEnable and OnDisable on the subtree as its activity changed.</summary>
        public static void Reconcile(GameObject root)
        {
            if (building) { return; }
            foreach (GameObject g in Tree(root).ToList())
            {
                bool active = g.activeInHierarchy;
                foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList())
                {
                    if (active && !b.awoken)
                    {
                        b.awoken = true;
                        Call(b, "Awake");
                    }
                    bool live = active && b.isEnabled && !b.destroyed && g.activeInHierarchy;
                    if (live && !b.live)
                    {
                        b.live = true;
                        Call(b, "OnEnable");
                    }
                    else if (!live && b.live)
                    {
                        b.live = false;
                        // A behaviour's coroutines are dropped here even when only its enabled
                        // flag is cleared. In Unity, disabling a MonoBehaviour leaves its
                        // coroutines running; only deactivating or destroying its object stops
                        // them.
                        routines.RemoveAll(r => r.owner == b);
                        Call(b, "OnDisable");
                    }
                }
            }
        }

        static MethodInfo Find(Type t, string name, int args)
        {
            if (!methods.TryGetValue((t, name), out MethodInfo m))
            {
                for (Type k = t; k != null && m == null; k = k.BaseType)
                {
                    m = k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
                }
                methods[(t, name)] = m;
            }
            return m != null && m.GetParameters().Length == args ? m : null;
        }

        public static bool Has(object target, string name, int args)
        {
            return Find(target.GetType(), name, args) != null;
        }

        /// <summary>Calls a script method by name; an exception is logged, as Unity does.</summary>
        public static object Call(object target, string name, params object[] args)
        {
            MethodInfo m = Find(target.GetType(), name, args.Length);
            if (m == null) { return null; }
            try
            {
                return m.Invoke(target, m.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException);
                return null;
            }
        }

        public static void LogException(Exception e)
        {
            Console.WriteLine("Exception: " + e.GetType().Name + ": " + e.Message + " " + e.StackTrace?.Split('\n').FirstOrDefault()?.Trim());
        }

        /// <summary>SendMessage: the named method on every behaviour of the named object.</summary>
        public static bool SendMessage(string objectName, string method, object value)
        {
            GameObject g = AllGameObjects().FirstOrDefault(o => o.name == objectName && o.activeInHierarchy)
                ?? AllGameObjects().FirstOrDefault(o => o.name == objectName);
            if (g == null) { return false; }
            foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList())
            {
                if (Has(b, method, 1)) { Call(b, method, value ?? string.Empty); }
                else if (Has(b, method, 0)) { Call(b, method); }
            }
            return true;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator e)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Console.WriteLine("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Routine r = new Routine { owner = owner };
            r.stack.Push(e);
            routines.Add(r);
            Step(r);
            return new Coroutine();
        }

        static void Step(Routine r)
        {
            while (r.stack.Count > 0)
            {
                bool more;
                try
                {
                    more = r.stack.Peek().MoveNext();
                }
                catch (Exception e)
                {
                    LogException(e);
                    more = false;
                }
                if (!more)
                {
                    r.stack.Pop();
                    continue;
                }
                object current = r.stack.Peek().Current;
                if (current is IEnumerator inner)
                {
                    r.stack.Push(inner);
                    continue;
                }
                r.waitUntil = current is WaitForSeconds w ? Time.time + w.seconds : 0;
                return;
            }
            routines.Remove(r);
        }

        public static void Destroy(Object o)
        {
            if (o != null && !toDestroy.Contains(o)) { toDestroy.Add(o); }
        }

        static void DestroyNow(Object o)
        {
            if (o.destroyed) { return; }
            GameObject g = o as GameObject;
            if (g != null)
            {
                foreach (GameObject d in Tree(g).Reverse().ToList())
                {
                    d.active = false;
                    Reconcile(d);
                    foreach (MonoBehaviour b in d.components.OfType<MonoBehaviour>().Where(b => b.awoken)) { Call(b, "OnDestroy"); }
                    foreach (Component c in d.components) { c.destroyed = true; }
                    d.destroyed = true;
                }
                if (g.transform.parentTransform != null) { g.transform.parentTransform.children.Remove(g.transform); }
                roots.Remove(g);
            }
            else if (o is MonoBehaviour b)
            {
                b.destroyed = true;
                Reconcile(b.go);
                if (b.awoken) { Call(b, "OnDestroy"); }
            }
            o.destroyed = true;
            invokes.RemoveAll(i => i.owner.destroyed);
            routines.RemoveAll(r => r.owner.destroyed);
        }

        /// <summary>A deep copy of the object tree; references into the tree point at the copies.</summary>
        internal static Object Instantiate(Object original)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            bool wasBuilding = building;
            building = true;
            GameObject copy = CopyTree(source, null, map);
            building = wasBuilding;
            foreach (KeyValuePair<Object, Object> pair in map.Where(p => p.Key is Component && !(p.Key is Transform)).ToList())
            {
                for (Type t = pair.Key.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        // This copies every instance field declared below MonoBehaviour, Behaviour
                        // or Component, private and non-serialized ones included. Unity's
                        // Instantiate copies only serialized fields and leaves the rest at their
                        // defaults.
                        f.SetValue(pair.Value, CopyValue(f.GetValue(pair.Key), map));
                    }
                }
            }
            copy.name = source.name + "(Clone)";
            Reconcile(copy);
            return map[original];
        }

        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject g = new GameObject(source.name) { tag = source.tag, active = source.active };
            map[source] = g;
            map[source.transform] = g.transform;
            g.transform.position = source.transform.position;
            g.transform.localRotation = source.transform.localRotation;
            g.transform.localScale = source.transform.localScale;
            if (parent != null) { g.transform.SetParent(parent); }
            foreach (Component c in source.components.Skip(1).Where(c => !c.destroyed))
            {
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                if (c is Behaviour b) { ((Behaviour)n).isEnabled = b.isEnabled; }
                Attach(g, n);
                map[c] = n;
            }
            foreach (Transform child in source.transform)
            {
                CopyTree(child.gameObject, g.transform, map);
            }
            return g;
        }

        static object CopyValue(object v, Dictionary<Object, Object> map)
        {
            if (v is Object o) { return map.TryGetValue(o, out Object m) ? m : o; }
            // The copied event keeps every listener added with AddListener. Unity's Instantiate
            // carries over only persistent listeners, not ones added at runtime.
            if (v is UnityEventBase e) { return e.Copy(); }
            if (v is Array a)
            {
                Array n = (Array)a.Clone();
                for (int i = 0; i < n.Length; i++) { n.SetValue(CopyValue(a.GetValue(i), map), i); }
                return n;
            }
            if (v is IList list && v.GetType().IsGenericType)
            {
                IList n = (IList)Activator.CreateInstance(v.GetType());
                foreach (object item in list) { n.Add(CopyValue(item, map)); }
                return n;
            }
            return v;
        }

        public static void LoadScene(string name)
        {
            pendingScene = name;
        }

        /// <summary>Destroys the current scene's objects and builds the named one at once.</summary>
        public static void BuildScene(string name)
        {
            if (!scenes.TryGetValue(name, out Action builder))
            {
                Console.WriteLine("Scene '" + name + "' couldn't be loaded: no builder registered.");
                return;
            }
            foreach (GameObject g in roots.ToList()) { DestroyNow(g); }
            roots.Clear();
            invokes.Clear();
            routines.Clear();
            toDestroy.Clear();
            sceneName = name;
            building = true;
            try
            {
                builder();
            }
            finally
            {
                building = false;
            }
            foreach (GameObject g in roots.ToList()) { Reconcile(g); }
        }

        /// <summary>One frame: Start, FixedUpdate, input, Update, Invokes, coroutines, LateUpdate,
        /// then destroys and a scene load.</summary>
        public static void Frame()
        {
            Time.time += frameTime;
            foreach (MonoBehaviour b in Behaviours().Where(b => b.live && !b.started).ToList())
            {
                b.started = true;
                if (Call(b, "Start") is IEnumerator e) { StartCoroutine(b, e); }
            }
            Run("FixedUpdate");
            foreach (GameObject g in AllGameObjects().ToList())
            {
                Rigidbody rb = g.GetComponent<Rigidbody>();
                // Bodies only drift by their velocity once per frame, after FixedUpdate. Unlike
                // Unity, there is no gravity, drag or collision, and no Collision message is ever
                // sent.
                if (rb != null) { g.transform.position += rb.velocity * frameTime; }
                Rigidbody2D rb2 = g.GetComponent<Rigidbody2D>();
                if (rb2 != null) { g.transform.position += (Vector3)(rb2.velocity * frameTime); }
            }
            onInput?.Invoke();
            Run("Update");
            foreach (PendingInvoke i in invokes.Where(i => i.time <= Time.time + 0.0001f && i.owner.live).ToList())
            {
                if (!invokes.Remove(i)) { continue; }
                if (!Has(i.owner, i.method, 0)) { Console.WriteLine("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called."); }
                else { Call(i.owner, i.method); }
            }
            foreach (Routine r in routines.Where(r => r.waitUntil <= Time.time + 0.0001f && r.owner.live).ToList())
            {
                if (routines.Contains(r)) { Step(r); }
            }
            Run("LateUpdate");
            while (toDestroy.Count > 0)
            {
                Object o = toDestroy[0];
                toDestroy.RemoveAt(0);
                DestroyNow(o);
            }
            if (pendingScene != null)
            {
                string name = pendingScene;
                pendingScene = null;
                BuildScene(name);
            }
        }

        static void Run(string message)
        {
            foreach (MonoBehaviour b in Behaviours().Where(b => b.live && b.started && Has(b, message, 0)).ToList())
            {
                if (b.live) { Call(b, message); }
            }
        }
    }

    public class Coroutine
    {
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }
}
