// Stand-in for Unity's services and small components: Time, Input, Screen, Application, Debug,
// PlayerPrefs, Resources and its assets, Renderer/Material, colliders, audio, WWW and attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class Time
    {
        static float s_deltaTime, s_savedDelta;
        static bool s_inFixed;
        public static float timeScale = 1;
        public static float fixedDeltaTime = 0.02f;
        /// <summary>Scaled; inside FixedUpdate it is the fixed step.</summary>
        public static float deltaTime => s_inFixed ? fixedDeltaTime * timeScale : s_deltaTime;
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        /// <summary>
        /// Advances only when the host calls Advance and returns to zero on Reset, unlike Unity,
        /// where it is real wall-clock time since startup.
        /// </summary>
        public static float realtimeSinceStartup => unscaledTime;
        public static int frameCount { get; private set; }
        internal static void Reset() { s_deltaTime = 0; time = 0; unscaledTime = 0; unscaledDeltaTime = 0; frameCount = 0; timeScale = 1; s_inFixed = false; }
        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt; unscaledTime += dt;
            s_deltaTime = dt * timeScale; time += s_deltaTime;
        }
        internal static void BeginFixed() { s_inFixed = true; }
        internal static void EndFixed() { s_inFixed = false; }
    }

    public enum KeyCode { None, Backspace, Tab, Return, Escape, Space, Menu, Home, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, UpArrow, DownArrow, LeftArrow, RightArrow }

    /// <summary>Set by the host for one frame at a time.</summary>
    public static class Input
    {
        static readonly bool[] s_down = new bool[3], s_held = new bool[3], s_up = new bool[3];
        static readonly HashSet<KeyCode> s_keys = new HashSet<KeyCode>();
        public static Vector3 mousePosition;
        /// <summary>
        /// Always 0 in this stub, unlike Unity, which counts the fingers on the screen.
        /// </summary>
        public static int touchCount => 0;
        /// <summary>
        /// Held keys are not tracked here, because s_keys holds only keys pressed this frame and
        /// EndFrame clears it; Unity's anyKey stays true while a key is held.
        /// </summary>
        public static bool anyKey => s_held.Any(b => b) || s_keys.Count > 0;
        public static bool GetMouseButtonDown(int button) => s_down[button];
        public static bool GetMouseButton(int button) => s_held[button];
        public static bool GetMouseButtonUp(int button) => s_up[button];
        public static bool GetKeyDown(KeyCode key) => s_keys.Contains(key);

        public static void PressMouse(Vector3 at) { mousePosition = at; s_down[0] = true; s_held[0] = true; }
        public static void HoldMouse(Vector3 at) { mousePosition = at; s_held[0] = true; }
        public static void ReleaseMouse(Vector3 at) { mousePosition = at; s_up[0] = true; s_held[0] = false; }
        public static void PressKey(KeyCode key) { s_keys.Add(key); }
        internal static void EndFrame()
        {
            for (int i = 0; i < 3; i++) { s_down[i] = false; s_up[i] = false; }
            s_keys.Clear();
        }
        internal static void Clear() { EndFrame(); for (int i = 0; i < 3; i++) s_held[i] = false; mousePosition = Vector3.zero; }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 720 by 1280 in this stub, unlike Unity, which reports the real window or
        /// display size.
        /// </summary>
        public static int width => 720;
        public static int height => 1280;
    }

    public enum RuntimePlatform { WindowsEditor, OSXEditor, LinuxEditor, WindowsPlayer, Android, IPhonePlayer }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        /// <summary>A phone game: the platform is Android.</summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;
        /// <summary>
        /// A settable field that stays NotReachable unless a caller changes it, while Unity's is
        /// read-only and reflects the device.
        /// </summary>
        public static NetworkReachability internetReachability = NetworkReachability.NotReachable;
        public static int targetFrameRate;
        public static string version = "1.0";
        public static string dataPath => AppContext.BaseDirectory.TrimEnd('/');
        /// <summary>
        /// Only prints and raises Engine.QuitRequested for the host, whereas Unity closes the
        /// player itself.
        /// </summary>
        public static void Quit() { Engine.Print("[app] Quit"); Engine.QuitRequested = true; }
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.Print(message?.ToString() ?? "Null");
        public static void LogWarning(object message) => Engine.Print("Warning: " + message);
        public static void LogError(object message) => Engine.Print("Error: " + message);
        public static void LogException(Exception e) => Engine.LogException(e);
    }

    /// <summary>Kept in a text file (PLAYERPREFS, else PlayerPrefs.txt), written on each change.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> s_values = new Dictionary<string, string>();
        internal static string FilePath { get; private set; }

        internal static void Open(string path)
        {
            FilePath = Path.GetFullPath(path);
            s_values = new Dictionary<string, string>();
            if (File.Exists(FilePath))
                foreach (string line in File.ReadAllLines(FilePath, Encoding.UTF8))
                {
                    int tab = line.IndexOf('\t');
                    if (tab > 0) s_values[Unescape(line.Substring(0, tab))] = Unescape(line.Substring(tab + 1));
                }
        }

        static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n");
        static string Unescape(string s) => s.Replace("\\n", "\n").Replace("\\t", "\t").Replace("\\\\", "\\");

        static void Set(string key, string value)
        {
            s_values[key] = value;
            // Rewrites the whole file on every change, while Unity keeps changes in memory until
            // Save or quit.
            Save();
        }

        /// <summary>
        /// Values are all stored as strings, so a value set by SetString that parses as a number is
        /// returned here; Unity keeps int and string values apart.
        /// </summary>
        public static int GetInt(string key, int defaultValue = 0) => s_values.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : defaultValue;
        public static void SetInt(string key, int value) => Set(key, value.ToString());
        public static string GetString(string key, string defaultValue = "") => s_values.TryGetValue(key, out string v) ? v : defaultValue;
        public static void SetString(string key, string value) => Set(key, value ?? "");
        public static bool HasKey(string key) => s_values.ContainsKey(key);
        public static void DeleteKey(string key) { s_values.Remove(key); Save(); }
        public static void Save() => File.WriteAllLines(FilePath, s_values.Select(p => Escape(p.Key) + "\t" + Escape(p.Value)), Encoding.UTF8);
    }

    /// <summary>Loads from the Resources folder beside the program, and prefabs the host registers.</summary>
    public static class Resources
    {
        internal static readonly Dictionary<string, GameObject> Prefabs = new Dictionary<string, GameObject>();
        internal static readonly Dictionary<string, Object> Cache = new Dictionary<string, Object>();
        public static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

        public static void RegisterPrefab(string path, GameObject prefab) => Prefabs[path] = prefab;

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        public static Object Load(string path, Type type)
        {
            if (Prefabs.TryGetValue(path, out GameObject prefab) && type.IsAssignableFrom(typeof(GameObject))) return prefab;
            string dir = Path.Combine(Root, Path.GetDirectoryName(path) ?? "");
            if (!Directory.Exists(dir)) return null;
            string file = Directory.GetFiles(dir).OrderBy(f => f).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(path) && Asset(f, type, true) != null);
            return file == null ? null : Asset(file, type, false);
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            string dir = Path.Combine(Root, path);
            if (!Directory.Exists(dir)) return new T[0];
            return Directory.GetFiles(dir).OrderBy(f => f).Select(f => Asset(f, typeof(T), false) as T).Where(a => a != null).ToArray();
        }

        static Object Asset(string file, Type type, bool probe)
        {
            string ext = Path.GetExtension(file).ToLowerInvariant(), name = Path.GetFileNameWithoutExtension(file);
            Type kind = ext == ".csv" || ext == ".txt" || ext == ".json" || ext == ".bytes" ? typeof(TextAsset)
                : ext == ".png" || ext == ".jpg" ? (type == typeof(Texture2D) ? typeof(Texture2D) : typeof(Sprite))
                : ext == ".wav" || ext == ".ogg" || ext == ".mp3" ? typeof(AudioClip) : null;
            if (kind == null || !type.IsAssignableFrom(kind)) return null;
            if (probe) return new Object();
            string key = file + "|" + kind.Name;
            if (Cache.TryGetValue(key, out Object cached)) return cached;
            Object asset;
            if (kind == typeof(TextAsset)) asset = new TextAsset(File.ReadAllText(file, Encoding.UTF8));
            else if (kind == typeof(AudioClip)) asset = new AudioClip();
            else
            {
                Texture2D tex = new Texture2D(2, 2);
                tex.LoadImage(File.ReadAllBytes(file));
                tex.name = name;
                asset = kind == typeof(Texture2D) ? tex : Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
            }
            asset.name = name;
            return Cache[key] = asset;
        }
    }

    public class TextAsset : Object
    {
        public string text { get; }
        public TextAsset(string text) { this.text = text; }
        public override string ToString() => text;
    }

    public class Texture2D : Object
    {
        public int width { get; private set; }
        public int height { get; private set; }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        /// <summary>Takes the size from a PNG's header.</summary>
        public bool LoadImage(byte[] data)
        {
            // Reads only the width and height from the PNG header and keeps no pixels; a JPG
            // returns false and leaves the size unchanged, whereas Unity decodes both.
            if (data == null || data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
            width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
            height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
            return true;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) =>
            new Sprite { texture = texture, rect = rect, name = texture?.name };
    }

    public class AudioClip : Object
    {
        /// <summary>
        /// Always 0 in this stub; Unity gives the clip's duration in seconds.
        /// </summary>
        public float length => 0;
    }

    public class Material : Object
    {
        readonly Dictionary<string, Color> m_colors = new Dictionary<string, Color>();
        public Material() { name = "Default-Material"; }
        public Material(Material source) { if (source != null) { name = source.name; foreach (var p in source.m_colors) m_colors[p.Key] = p.Value; } }
        public void SetColor(string property, Color c) => m_colors[property] = c;
        public Color GetColor(string property) => m_colors.TryGetValue(property, out Color c) ? c : Color.white;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial = new Material();
        [NonSerialized] Material m_instance;
        /// <summary>The renderer's own copy, made on first use as in Unity.</summary>
        public Material material
        {
            get => m_instance ??= new Material(sharedMaterial);
            set => m_instance = value;
        }
    }

    public class ParticleSystem : Component
    {
        public float startSize = 1;
    }

    public class Animation : Behaviour
    {
    }

    public class Rigidbody : Component
    {
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody rb = t.GetComponent<Rigidbody>();
                    if (rb != null) return rb;
                }
                return null;
            }
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        internal Vector3 WorldCenter => transform.TransformPoint(center);
        internal float WorldRadius { get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        internal Vector3 WorldCenter => transform.TransformPoint(center);
        internal Vector3 WorldHalfSize { get { Vector3 s = transform.lossyScale; return new Vector3(Math.Abs(s.x * size.x), Math.Abs(s.y * size.y), Math.Abs(s.z * size.z)) / 2; } }
    }

    /// <summary>The phone's speaker: it prints what it plays and at which volume.</summary>
    public class AudioSource : Behaviour
    {
        public float volume = 1;
        public bool loop;
        public bool playOnAwake;
        public void PlayOneShot(AudioClip c, float volumeScale = 1) { if (c != null) Engine.Print($"[audio] play {c.name} at volume {volume * volumeScale}"); }
    }

    /// <summary>Fetches file:// and http:// URLs in the background; a coroutine may yield it.</summary>
    public class WWW
    {
        readonly Task<byte[]> m_task;
        public string url { get; }
        public WWW(string url)
        {
            this.url = url;
            m_task = url.StartsWith("file://") ? Task.Run(() => File.ReadAllBytes(new Uri(url).LocalPath))
                : Task.Run(async () => { using var client = new HttpClient(); return await client.GetByteArrayAsync(url); });
        }
        public bool isDone => m_task.IsCompleted;
        public byte[] bytes => m_task.IsCompletedSuccessfully ? m_task.Result : new byte[0];
        public string text => Encoding.UTF8.GetString(bytes);
        public Texture2D texture { get { var t = new Texture2D(8, 8); t.LoadImage(bytes); return t; } }
    }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1, m_Type2;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
    }
}
