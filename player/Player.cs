// The host's part: stands in for the Unity player. It registers the scene builders (Scenes.cs),
// loads the first scene, runs the frames, and reads a user's taps and typing as commands on
// standard input (see DESIGN.md, "Player commands").
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>What a tap, press, drag or release on an object calls: the scene files' event triggers.</summary>
public class Taps : MonoBehaviour
{
    /// <summary>
    /// Player invokes these four events: down in the press frame, drag on "move" while the object
    /// is held, up on release, and click after the release of a "click" command.
    /// </summary>
    public UnityEvent click = new UnityEvent(), down = new UnityEvent(), drag = new UnityEvent(), up = new UnityEvent();
}

public static class Player
{
    /// <summary>
    /// The object pressed and not yet released. While it is set, a frame with no given phase
    /// reports a Stationary touch, and "move" fires this object's drag. A click, an up or a new
    /// Start clears it.
    /// </summary>
    static GameObject held;
    /// <summary>
    /// The screen position given both to the touch and to Input.mousePosition in every frame. It is
    /// set by Press and by "move" and kept between commands.
    /// </summary>
    static Vector2 pointer;

    public static void Main(string[] args)
    {
        // With no argument the run begins in the "Startup" scene.
        Start(args.Length > 0 ? args[0] : "Startup");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Parse errors from a bad number, a missing word or an unknown enum name print the
            // line and keep the loop going. Any other exception is not caught here and ends Main.
            try
            {
                if (!Execute(line, Console.Out)) { break; }
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
            {
                Console.WriteLine("Bad command: " + line);
            }
        }
    }

    public static void Start(string scene)
    {
        Scenes.Register();
        // A press left over from the last scene would otherwise show up as a Stationary touch in
        // the new one.
        held = null;
        // A new start begins at game time 0, as the app's clock does.
        Time.time = 0;
        Engine.BuildScene(scene);
        // The new scene gets one frame with no touch before the first command is read.
        Frame(null);
    }

    /// <summary>
    /// The touch for this frame comes from phase if it is given, else Stationary while something is
    /// held, else no touch at all. The pointer is used as its position.
    /// </summary>
    static void Frame(TouchPhase? phase, Action input = null)
    {
        Engine.touches.Clear();
        phase = phase ?? (held != null ? TouchPhase.Stationary : (TouchPhase?)null);
        if (phase != null) { Engine.touches.Add(new Touch { phase = phase.Value, position = pointer }); }
        Input.mousePosition = pointer;
        // The callback is handed to this single frame and cleared right after, so later frames do
        // not run it again.
        Engine.onInput = input;
        Engine.Frame();
        Engine.onInput = null;
    }

    /// <summary>Runs one command line; false on quit.</summary>
    public static bool Execute(string line, TextWriter output)
    {
        // A "#" starts a comment only at the start of the line or after a space. So "Item#2" keeps
        // its index, while "click Item #note" drops the note.
        int comment = line.IndexOf(" #");
        line = (line.StartsWith("#") ? string.Empty : comment >= 0 ? line.Substring(0, comment) : line).Trim();
        if (line == string.Empty) { return true; }
        // Splits into at most three parts: the command, the first argument and the rest with its
        // spaces kept. For example, "set Login/ifUser a b" gives a rest of "a b".
        string[] words = line.Split(new[] { ' ' }, 3);
        string command = words[0];
        string rest = words.Length > 2 ? words[2] : string.Empty;
        GameObject g = null;
        // These four commands need an existing, active target. If there is none, a message is
        // printed and no frame runs.
        if (new[] { "click", "down", "set", "collide" }.Contains(command))
        {
            g = words.Length > 1 ? Resolve(words[1]) : null;
            if (g == null || !g.activeInHierarchy)
            {
                output.WriteLine((g == null ? "No object " : "Not active: ") + (words.Length > 1 ? words[1] : string.Empty));
                return true;
            }
        }
        switch (command)
        {
            case "click":
                // The press runs its own Began frame first. The Ended frame then releases, fires
                // Taps.click and fires onClick, which only runs for an interactable, enabled
                // Button.
                Press(g);
                Frame(TouchPhase.Ended, () =>
                {
                    Release(g);
                    g.GetComponent<Taps>()?.click.Invoke();
                    Button b = g.GetComponent<Button>();
                    if (b != null && b.interactable && b.enabled) { b.onClick.Invoke(); }
                });
                held = null;
                break;
            case "down":
                Press(g);
                break;
            case "move":
                // "move 10 20" gives words[1] "10" and a rest of "20". With only "move 10", xy has
                // one element and xy[1] throws IndexOutOfRangeException, which Main reports as a
                // bad command.
                string[] xy = rest == string.Empty ? words[1].Split(' ') : new[] { words[1], rest };
                pointer = new Vector2(Number(xy[0]), Number(xy[1]));
                // Drag fires only on the held object. A move without a press just shifts the
                // pointer and reports a Moved touch.
                Frame(TouchPhase.Moved, () => held?.GetComponent<Taps>()?.drag.Invoke());
                break;
            case "up":
                // Captured before held is cleared, because the callback runs inside the frame.
                // With nothing held, the frame still reports an Ended touch but releases nothing.
                GameObject released = held;
                Frame(TouchPhase.Ended, () => { if (released != null) { Release(released); } });
                held = null;
                break;
            case "set":
                Set(g, rest);
                Frame(null);
                break;
            case "send":
                // Split again into four parts so that the message argument keeps its spaces. With
                // no argument, null is passed. A frame runs whether or not the send succeeds.
                string[] parts = line.Split(new[] { ' ' }, 4);
                if (parts.Length < 3 || !Engine.SendMessage(parts[1], parts[2], parts.Length > 3 ? parts[3] : null))
                {
                    output.WriteLine("No object " + (parts.Length > 1 ? parts[1] : string.Empty));
                }
                Frame(null);
                break;
            case "collide":
                // The second path is the whole rest of the line. Both objects get the 3D and the
                // 2D enter messages within one frame.
                GameObject other = Resolve(rest);
                if (other == null) { output.WriteLine("No object " + rest); return true; }
                Frame(null, () => { Collide(g, other); Collide(other, g); });
                break;
            case "rotate":
                // Enum.Parse is case-sensitive here, and an unknown name throws ArgumentException,
                // which Main catches.
                Input.deviceOrientation = (DeviceOrientation)Enum.Parse(typeof(DeviceOrientation), words[1]);
                Frame(null, () => Broadcast("OnRectTransformDimensionsChange"));
                break;
            case "pause":
            case "resume":
                // "pause" passes true and "resume" passes false.
                Frame(null, () => Broadcast("OnApplicationPause", command == "pause"));
                break;
            case "wait":
                // Runs round(seconds / Engine.frameTime) empty frames. With a frameTime of 0.02,
                // "wait 1" runs 50 frames. A wait shorter than half a frame runs none.
                for (int i = (int)Math.Round(Number(words[1]) / Engine.frameTime); i > 0; i--) { Frame(null); }
                break;
            case "show":
                Show(output);
                break;
            case "quit":
                // Returning false ends Main's read loop.
                return false;
            default:
                output.WriteLine("Unknown command: " + line);
                break;
        }
        return true;
    }

    static float Number(string s)
    {
        // Invariant culture, so "0.5" parses the same on any machine locale and "0,5" fails.
        return float.Parse(s, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Sets held and the engine's pointer target before the Began frame. UI objects, meaning any
    /// object with a Canvas on itself or above it, use their transform position as is. Other
    /// objects are projected through Camera.main. Without a main camera, the raw position is used.
    /// </summary>
    static void Press(GameObject g)
    {
        held = g;
        Engine.pointerTarget = g;
        Camera cam = Camera.main;
        bool ui = Ancestors(g).Any(a => a.GetComponent<Canvas>() != null);
        pointer = ui || cam == null ? (Vector2)g.transform.position : (Vector2)cam.WorldToScreenPoint(g.transform.position);
        Frame(TouchPhase.Began, () =>
        {
            Send(g, "OnMouseDown");
            g.GetComponent<Taps>()?.down.Invoke();
        });
    }

    /// <summary>
    /// Sends OnMouseUp and fires Taps.up. The caller chooses the frame this happens in.
    /// </summary>
    static void Release(GameObject g)
    {
        Send(g, "OnMouseUp");
        g.GetComponent<Taps>()?.up.Invoke();
    }

    /// <summary>
    /// Calls the message only on scripts that Engine.Has reports as having it with this many
    /// arguments. For example, OnCollisionEnter takes one argument.
    /// </summary>
    static void Send(GameObject g, string message, params object[] args)
    {
        foreach (MonoBehaviour b in g.GetComponents<MonoBehaviour>())
        {
            if (Engine.Has(b, message, args.Length)) { Engine.Call(b, message, args); }
        }
    }

    static void Broadcast(string message, params object[] args)
    {
        // ToList takes a snapshot of the objects that are active now, so handlers that add or
        // remove objects do not change the loop.
        foreach (GameObject g in Engine.AllGameObjects().Where(o => o.activeInHierarchy).ToList()) { Send(g, message, args); }
    }

    static void Collide(GameObject g, GameObject other)
    {
        // The collision objects carry only the other object.
        Send(g, "OnCollisionEnter", new Collision { gameObject = other });
        Send(g, "OnCollisionEnter2D", new Collision2D { gameObject = other });
    }

    static void Set(GameObject g, string value)
    {
        // The first matching component type in this order wins. A Toggle is on only for exactly
        // "on", and a Dropdown needs an integer. An object with none of these types is left as it
        // is, though "set" still runs a frame.
        if (g.GetComponent<InputField>() is InputField f) { f.text = value; }
        else if (g.GetComponent<Toggle>() is Toggle t) { t.isOn = value == "on"; }
        else if (g.GetComponent<Dropdown>() is Dropdown d) { d.value = int.Parse(value); }
        else if (g.GetComponent<Slider>() is Slider s) { s.value = Number(value); }
        else if (g.GetComponent<ScrollRect>() is ScrollRect r) { r.horizontalNormalizedPosition = Number(value); }
        else if (g.GetComponent<UniWebView>() is UniWebView w) { w.FormAnswers = value; }
    }

    static IEnumerable<GameObject> Ancestors(GameObject g)
    {
        // Yields g first, then each parent up to the root.
        for (Transform t = g.transform; t != null; t = t.parent) { yield return t.gameObject; }
    }

    static IEnumerable<GameObject> Children(GameObject parent)
    {
        // With a null parent, the top level is every root plus every object with a Canvas, however
        // deeply it is nested. So a path may start at a canvas.
        return parent == null ? Engine.AllGameObjects().Where(g => g.transform.parent == null || g.GetComponent<Canvas>() != null)
            : parent.transform.Cast<Transform>().Select(t => t.gameObject);
    }

    /// <summary>PATH from the scene root or from a canvas; NAME#2 is the second of that name, otherwise the first
    /// active match is meant.</summary>
    public static GameObject Resolve(string path)
    {
        // The search starts from a single null, which stands for the top level. Each segment
        // replaces the list with the matching children of every object found so far, so same-named
        // branches are all followed. "#n" keeps only the nth match (counting from 1) under each
        // parent.
        List<GameObject> found = new List<GameObject> { null };
        foreach (string part in path.Split('/'))
        {
            string[] nameAndIndex = part.Split('#');
            found = found.SelectMany(p =>
            {
                List<GameObject> same = Children(p).Where(c => c.name == nameAndIndex[0]).ToList();
                return nameAndIndex.Length > 1 ? same.Skip(int.Parse(nameAndIndex[1]) - 1).Take(1) : same;
            }).ToList();
        }
        // Returns the first active match, else the first match of any state, else null.
        return found.FirstOrDefault(g => g.activeInHierarchy) ?? found.FirstOrDefault();
    }

    /// <summary>
    /// Builds the path that Resolve reads back. Only the second and later siblings of the same name
    /// get an index: the third "interviewedPref" becomes "interviewedPref#3". Inactive siblings
    /// count too, just as in Resolve.
    /// </summary>
    static string PathOf(GameObject g)
    {
        bool top = g.transform.parent == null || g.GetComponent<Canvas>() != null;
        List<GameObject> same = Children(top ? null : g.transform.parent.gameObject).Where(c => c.name == g.name).ToList();
        string name = g.name + (same.IndexOf(g) > 0 ? "#" + (same.IndexOf(g) + 1) : string.Empty);
        return top ? name : PathOf(g.transform.parent.gameObject) + "/" + name;
    }

    /// <summary>The visible screen: a line for each active object that shows something.</summary>
    public static void Show(TextWriter output)
    {
        // One line for each shown component of each active object, in the engine's object order,
        // for example: CdeCanvas/tError: Text "".
        output.WriteLine("Scene " + Engine.sceneName);
        foreach (GameObject g in Engine.AllGameObjects().Where(o => o.activeInHierarchy).ToList())
        {
            foreach (Component c in g.GetComponents<Component>())
            {
                string shown = Shown(c);
                if (shown != null) { output.WriteLine(PathOf(g) + ": " + c.GetType().Name + " " + shown); }
            }
        }
    }

    /// <summary>
    /// Null means the component is not listed. The first matching case wins, so a disabled Image
    /// and a silent AudioSource are left out.
    /// </summary>
    static string Shown(Component c)
    {
        switch (c)
        {
            case Text t: return "\"" + t.text + "\"";
            case InputField f: return "\"" + f.text + "\"" + (f.interactable ? string.Empty : " locked");
            case Toggle t: return t.isOn ? "on" : "off";
            // A value past the end of the option list is shown as the number alone.
            case Dropdown d: return d.value + (d.value < d.options.Count ? " \"" + d.options[d.value].text + "\"" : string.Empty);
            case Slider s: return s.value.ToString(CultureInfo.InvariantCulture);
            case ScrollRect r: return r.horizontalNormalizedPosition.ToString(CultureInfo.InvariantCulture);
            case Image i: return i.enabled ? (i.sprite != null ? i.sprite.name : "none") + " " + i.color : null;
            case RawImage r: return r.texture != null ? r.texture.name : "none";
            case Button b: return b.interactable ? "on" : "locked";
            case AudioSource a: return a.isPlaying ? "playing " + a.clip.name : null;
            case UniWebView w: return "\"" + w.FormAnswers + "\"";
            default: return null;
        }
    }
}
