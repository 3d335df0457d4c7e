// Stand-in of the Unity engine's runtime services and built-in components: time, screen, input,
// application settings, PlayerPrefs, Resources, WWW for file URLs, JsonUtility, audio, camera and
// physics as plain data. Nothing is rendered or simulated beyond what the scripts read back.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float time;
    }

    public static class Screen
    {
        public static int sleepTimeout;
        static bool Portrait => Input.deviceOrientation != DeviceOrientation.LandscapeLeft && Input.deviceOrientation != DeviceOrientation.LandscapeRight;
        /// <summary>
        /// The size is fixed at 1200 by 1920 and only swapped in landscape. Unity reports the real
        /// display resolution.
        /// </summary>
        public static int width => Portrait ? 1200 : 1920;
        public static int height => Portrait ? 1920 : 1200;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public enum DeviceOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, FaceUp, FaceDown }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    /// <summary>One pointer that is both the mouse and touch 0; the host sets it each frame.</summary>
    public static class Input
    {
        public static Vector3 mousePosition;
        public static DeviceOrientation deviceOrientation = DeviceOrientation.Portrait;
        public static Vector3 acceleration;

        public static Touch[] touches => Engine.touches.ToArray();
        public static int touchCount => Engine.touches.Count;

        public static Touch GetTouch(int index)
        {
            return Engine.touches[index];
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && Engine.touches.Any(t => t.phase == TouchPhase.Began);
        }
    }

    public enum RuntimePlatform { WindowsEditor, OSXEditor, LinuxPlayer, IPhonePlayer, Android }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English,
        Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian,
        Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian,
        Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified,
        ChineseTraditional, Unknown
    }

    public static class Application
    {
        /// <summary>
        /// This is always Android, whatever system the host runs on.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static bool isEditor => false;
        public static bool isPlaying => true;
        public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");

        /// <summary>The folder named by PERSISTENT_DATA_PATH, else one under the user's data folder.</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                {
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "asd-assessment");
                }
                Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>From LANG: es_* Spanish, en_* and C English, any other its language.</summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                string lang = Environment.GetEnvironmentVariable("LANG") ?? "C";
                string code = lang.Split('_', '.', '@')[0];
                if (code == "C" || code == "POSIX" || code == string.Empty) { return SystemLanguage.English; }
                try
                {
                    string english = CultureInfo.GetCultureInfo(code).EnglishName.Split(' ')[0];
                    return Enum.TryParse(english, out SystemLanguage l) ? l : SystemLanguage.Unknown;
                }
                catch (CultureNotFoundException)
                {
                    return SystemLanguage.Unknown;
                }
            }
        }
    }

    /// <summary>Kept as JSON in a file in the persistent data folder.</summary>
    public static class PlayerPrefs
    {
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        static Dictionary<string, object> Values => File.Exists(FilePath)
            ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(FilePath))
            : new Dictionary<string, object>();

        static void Set(string key, object value)
        {
            Dictionary<string, object> values = Values;
            values[key] = value;
            // Each set rewrites the file at once, and each get reads it again. Unity keeps values
            // in memory until Save or quit.
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(values));
        }

        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static int GetInt(string key) => Values.TryGetValue(key, out object v) ? Convert.ToInt32(v) : 0;
        public static string GetString(string key) => Values.TryGetValue(key, out object v) ? v.ToString() : string.Empty;
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value);
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
        public void UnloadAudioData()
        {
        }

        /// <summary>A clip from a file's bytes, or null when they are no known audio format.</summary>
        internal static AudioClip FromBytes(string name, byte[] bytes)
        {
            string head = Encoding.ASCII.GetString(bytes.Take(12).ToArray());
            bool audio = head.StartsWith("RIFF") && head.EndsWith("WAVE") || head.StartsWith("OggS") || head.StartsWith("ID3")
                || head.StartsWith("fLaC") || bytes.Length > 1 && bytes[0] == 0xFF && (bytes[1] & 0xE0) == 0xE0;
            return audio ? new AudioClip { name = name } : null;
        }
    }

    /// <summary>Loads from the Resources folder beside the build by base name.</summary>
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources");
            // Only files directly in the folder are matched by base name, so a path with '/' never
            // loads, unlike Unity's subfolder paths.
            string file = Directory.Exists(dir) ? Directory.GetFiles(dir).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == path) : null;
            if (file == null) { return null; }
            string ext = Path.GetExtension(file).ToLowerInvariant();
            Object asset = null;
            if (ext == ".json" || ext == ".txt") { asset = new TextAsset { text = File.ReadAllText(file) }; }
            else if (ext == ".png" || ext == ".jpg") { asset = typeof(T) == typeof(Sprite) ? new Sprite() : (Object)new Texture2D(); }
            else { asset = AudioClip.FromBytes(path, File.ReadAllBytes(file)); }
            if (asset != null) { asset.name = path; }
            return asset as T;
        }
    }

    /// <summary>Reads file:// URLs at once; error is set when the file cannot be read.</summary>
    public class WWW : IDisposable
    {
        readonly byte[] bytes;
        readonly string file;
        public string error;
        /// <summary>
        /// The file is read in the constructor, so the request is finished at once. In Unity, WWW
        /// loads asynchronously.
        /// </summary>
        public bool isDone => true;

        public WWW(string url)
        {
            file = url.StartsWith("file://") ? url.Substring(7) : url;
            try
            {
                bytes = File.ReadAllBytes(file);
            }
            catch (Exception e)
            {
                error = e.Message;
                bytes = new byte[0];
            }
        }

        public Texture2D texture => new Texture2D { name = Path.GetFileNameWithoutExtension(file) };

        public AudioClip GetAudioClip(bool threeD = false)
        {
            return AudioClip.FromBytes(Path.GetFileNameWithoutExtension(file), bytes);
        }

        public void Dispose()
        {
        }
    }

    public static class JsonUtility
    {
        public static string ToJson(object obj, bool prettyPrint = false)
        {
            // This is Newtonsoft.Json, which also writes public properties and dictionaries.
            // Unity's JsonUtility handles only serializable fields.
            return JsonConvert.SerializeObject(obj, prettyPrint ? Formatting.Indented : Formatting.None);
        }

        public static T FromJson<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool isPlaying;

        public void Play()
        {
            // No sound plays, so isPlaying stays true until Pause or Stop. In Unity it turns false
            // when the clip ends.
            isPlaying = clip != null;
        }

        public void Pause()
        {
            isPlaying = false;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public class Animator : Behaviour
    {
        public string state = string.Empty;

        public void Play(string stateName)
        {
            state = stateName;
        }
    }

    public class Canvas : Behaviour
    {
    }

    public class SpriteRenderer : Component
    {
    }

    /// <summary>An orthographic camera looking along z.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        /// <summary>
        /// Only the first camera found is checked for the tag. Unity returns the first enabled
        /// camera tagged MainCamera.
        /// </summary>
        public static Camera main => Object.FindObjectOfType<Camera>() is Camera c && c.tag == "MainCamera" ? c : null;

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float unit = orthographicSize / (Screen.height / 2f);
            return new Vector3(transform.position.x + (p.x - Screen.width / 2f) * unit, transform.position.y + (p.y - Screen.height / 2f) * unit, transform.position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            float unit = orthographicSize / (Screen.height / 2f);
            return new Vector3((w.x - transform.position.x) / unit + Screen.width / 2f, (w.y - transform.position.y) / unit + Screen.height / 2f, 0);
        }

        public Ray ScreenPointToRay(Vector3 p)
        {
            return new Ray(ScreenToWorldPoint(p), new Vector3(0, 0, 1));
        }
    }

    /// <summary>Hits the object the current tap is on.</summary>
    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hit)
        {
            hit = new RaycastHit();
            // The ray is ignored, and the hit point is the target's position rather than a surface
            // point.
            if (Engine.pointerTarget == null || !Engine.pointerTarget.activeInHierarchy) { return false; }
            hit.transform = Engine.pointerTarget.transform;
            hit.point = hit.transform.position;
            return true;
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;

        public void AddForce(float x, float y, float z)
        {
            // Mass is taken as 1 and there is no ForceMode. The velocity change is force times the
            // fixed frame time.
            velocity += new Vector3(x, y, z) * Engine.frameTime;
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    public class Collision
    {
        public GameObject gameObject;
    }

    public class Collision2D
    {
        public GameObject gameObject;
    }
}
