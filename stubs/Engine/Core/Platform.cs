// Stand-in for Unity's device and player services: Screen, Application, SystemInfo, PlayerPrefs, Debug,
// LayerMask, Animator, the 2D colliders and their enums (and UnityEngine.SceneManagement, with nothing
// public in it, for a `using`). Values come from EngineHost.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer, LinuxEditor, WebGLPlayer, WP8Player, WSAPlayerX86, WSAPlayerX64, WSAPlayerARM, tvOS }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese,
        Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian,
        Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish,
        Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown, Hungarian = 18
    }

    public static class Screen
    {
        public static int width => EngineHost.ScreenWidth;
        public static int height => EngineHost.ScreenHeight;
        public static float dpi => EngineHost.Dpi;
        public static bool fullScreen { get; set; } = true;
        public static void SetResolution(int width, int height, bool fullscreen) { EngineHost.ScreenWidth = width; EngineHost.ScreenHeight = height; fullScreen = fullscreen; }
    }

    public static class Application
    {
        public static string persistentDataPath
        {
            get
            {
                string p = EngineHost.PersistentDataPath ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".mandala", "files");
                p = Path.GetFullPath(p).TrimEnd('/');
                Directory.CreateDirectory(p);
                return p;
            }
        }
        /// <summary>
        /// Always Android in this stub, whatever the host runs on, unlike Unity, which reports the
        /// platform the player is actually running on.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static SystemLanguage systemLanguage => EngineHost.Language;
        /// <summary>
        /// Only two answers are possible here, local network when EngineHost.Online is set and
        /// unreachable otherwise; the carrier-data case that Unity can report never comes back.
        /// </summary>
        public static NetworkReachability internetReachability => EngineHost.Online ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
        public static string identifier => EngineHost.Identifier;
        public static string productName => EngineHost.ProductName;
        /// <summary>
        /// No browser is opened: the address is only recorded in EngineHost.OpenedUrls and printed,
        /// whereas Unity hands it to the system to open.
        /// </summary>
        public static void OpenURL(string url) { EngineHost.OpenedUrls.Add(url); EngineHost.Output("open url: " + url); }
        /// <summary>
        /// The process keeps running; the call only sets EngineHost.QuitRequested and prints a
        /// line, unlike a Unity player, which shuts down.
        /// </summary>
        public static void Quit() { EngineHost.QuitRequested = true; EngineHost.Output("application quit"); }
    }

    public static class SystemInfo
    {
        public static int systemMemorySize => EngineHost.SystemMemoryMB;
        /// <summary>
        /// A fixed Android description in which only the API level comes from the host, unlike
        /// Unity, which describes the system the player is running on.
        /// </summary>
        public static string operatingSystem => "Android OS 9 / API-" + EngineHost.AndroidApiLevel + " (PPR1.180610.011/G960FXXU2CRLI)";
    }

    // Kept in persistentDataPath/playerprefs.txt, one "type<TAB>key<TAB>value" line each, written on each change.
    public static class PlayerPrefs
    {
        static Dictionary<string, object> prefs;
        static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.txt");
        static Dictionary<string, object> P
        {
            get
            {
                if (prefs != null) return prefs;
                prefs = new Dictionary<string, object>();
                if (File.Exists(FilePath))
                    foreach (string line in File.ReadAllLines(FilePath))
                    {
                        string[] f = line.Split('\t');
                        if (f.Length != 3) continue;
                        string k = Unesc(f[1]), v = Unesc(f[2]);
                        CultureInfo ci = CultureInfo.InvariantCulture;
                        prefs[k] = f[0] == "i" ? int.Parse(v, ci) : f[0] == "f" ? float.Parse(v, ci) : (object)v;
                    }
                return prefs;
            }
        }
        static string Esc(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        static string Unesc(string s)
        {
            var b = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 == s.Length) { b.Append(s[i]); continue; }
                char c = s[++i]; b.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
            }
            return b.ToString();
        }
        internal static void Unload() { prefs = null; }
        static void Set(string key, object v) { P[key] = v; Save(); }
        public static void Save()
        {
            var b = new StringBuilder();
            foreach (var kv in P)
            {
                string t = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
                string v = kv.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
                b.Append(t).Append('\t').Append(Esc(kv.Key)).Append('\t').Append(Esc(v)).Append('\n');
            }
            File.WriteAllText(FilePath, b.ToString());
        }
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value ?? "");
        public static int GetInt(string key, int defaultValue = 0) => P.TryGetValue(key, out object o) && o is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => P.TryGetValue(key, out object o) && o is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => P.TryGetValue(key, out object o) && o is string s ? s : defaultValue;
        public static bool HasKey(string key) => P.ContainsKey(key);
        public static void DeleteKey(string key) { if (P.Remove(key)) Save(); }
        public static void DeleteAll() { P.Clear(); Save(); }
    }

    public static class Debug
    {
        static string S(object m) => m == null ? "Null" : m.ToString();
        public static void Log(object message) { if (!EngineHost.Quiet) EngineHost.Output("[Log] " + S(message)); }
        /// <summary>
        /// The context object is ignored and the message is logged as by the one-argument overload;
        /// Unity would also link the entry to that object in the editor.
        /// </summary>
        public static void Log(object message, Object context) => Log(message);
        public static void LogWarning(object message) { if (!EngineHost.Quiet) EngineHost.Output("[Warning] " + S(message)); }
        public static void LogError(object message) { EngineHost.Errors.Add(S(message)); EngineHost.Output("[Error] " + S(message)); }
        public static void LogException(Exception exception) => LogError(exception.ToString());
    }

    public struct LayerMask
    {
        static readonly string[] builtin = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };
        static string[] table = Names(null);
        static string[] Names(string[] n) { var t = new string[32]; Array.Copy(n ?? builtin, t, Math.Min(32, (n ?? builtin).Length)); return t; }
        internal static void SetNames(string[] n) { table = Names(n); }
        int mask;
        public int value { get => mask; set => mask = value; }
        public static implicit operator int(LayerMask m) => m.mask;
        public static implicit operator LayerMask(int i) { return new LayerMask { mask = i }; }
        public static int NameToLayer(string layerName) => Array.IndexOf(table, layerName);
    }

    // Keeps its parameters; no state machine runs.
    public class Animator : Behaviour
    {
        [NonSerialized] readonly Dictionary<string, object> p = new Dictionary<string, object>();
        public float speed = 1f;
        public void SetBool(string name, bool value) { p[name] = value; }
        public bool GetBool(string name) => p.TryGetValue(name, out object o) && o is bool b && b;
        public void SetTrigger(string name) { p[name] = true; }
        public void ResetTrigger(string name) { p[name] = false; }
        public void SetFloat(string name, float value) { p[name] = value; }
        public float GetFloat(string name) => p.TryGetValue(name, out object o) && o is float f ? f : 0f;
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        /// <summary>
        /// This comes from the Renderer's bounds, or is a zero-size box at the transform's position
        /// when there is no Renderer, not from a collider shape as in Unity.
        /// </summary>
        public Bounds bounds => Collider2D.RendererBounds(this);
    }
    public class Collider2D : Behaviour
    {
        public Vector2 offset;
        internal static Bounds RendererBounds(Component c)
        {
            Renderer r = c.GetComponent<Renderer>();
            return r != null ? r.bounds : new Bounds(c.transform.position, Vector3.zero);
        }
        /// <summary>
        /// This also falls back to the Renderer's box, so OverlapPoint below tests that
        /// axis-aligned box rather than a collider shape as Unity would.
        /// </summary>
        public virtual Bounds bounds => RendererBounds(this);
        public virtual bool OverlapPoint(Vector2 point) { Bounds b = bounds; return point.x >= b.min.x && point.x <= b.max.x && point.y >= b.min.y && point.y <= b.max.y; }
    }
    // size (local units, scaled by the transform) when set; zero = the Renderer's bounds.
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size;
        public override Bounds bounds
        {
            get
            {
                if (size == Vector2.zero) return base.bounds;
                var b = new Bounds(transform.TransformPoint(offset), Vector3.zero);
                for (int i = 0; i < 4; i++) b.Encapsulate(transform.TransformPoint(offset + new Vector2((i & 1) == 0 ? -size.x / 2 : size.x / 2, i < 2 ? -size.y / 2 : size.y / 2)));
                return b;
            }
        }
        public override bool OverlapPoint(Vector2 point)
        {
            if (size == Vector2.zero) return base.OverlapPoint(point);
            Vector2 q = (Vector2)transform.InverseTransformPoint(point) - offset;
            return Math.Abs(q.x) <= size.x / 2 && Math.Abs(q.y) <= size.y / 2;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    internal static class SceneManager { }   // only so that the namespace exists for a `using`
}
