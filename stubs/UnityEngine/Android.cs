// Stand-in of Unity's Android Java bridge: each call is printed with its class and arguments, a
// runnable handed in is run, and a call that returns a Java object returns a new stand-in object.
using System;
using System.Linq;

namespace UnityEngine
{
    public delegate void AndroidJavaRunnable();

    public class AndroidJavaObject
    {
        protected readonly string className;

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            if (!(this is AndroidJavaClass)) { Print("new", args); }
        }

        protected object Print(string member, object[] args, Type result = null)
        {
            Console.WriteLine("AndroidJava: " + className + "." + member + "(" + string.Join(", ", args.Select(a => a is AndroidJavaObject o ? o.className : a?.ToString())) + ")");
            foreach (AndroidJavaRunnable r in args.OfType<AndroidJavaRunnable>()) { r(); }
            if (result == typeof(AndroidJavaObject)) { return new AndroidJavaObject(className + "." + member); }
            return result != null && result.IsValueType ? Activator.CreateInstance(result) : null;
        }

        public void Call(string methodName, params object[] args) => Print(methodName, args);
        public void CallStatic(string methodName, params object[] args) => Print(methodName, args);
        public T CallStatic<T>(string methodName, params object[] args) => (T)Print(methodName, args, typeof(T));
        public T GetStatic<T>(string fieldName) => (T)Print(fieldName, new object[0], typeof(T));
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
