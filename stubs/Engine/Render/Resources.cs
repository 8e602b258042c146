// Stand-in for Unity's Resources: assets read from files under EngineHost.ResourcesPath (default: the
// nearest src/Assets/Resources above the working or program folder). Paths ignore letter case as Unity's.
// .bytes/.txt/.xml -> TextAsset; .png/.jpg -> Texture2D, or Sprite (whole image, pivot centre, 100 ppu);
// a sprite sheet is a folder of its sprites.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static partial class Resources
    {
        static readonly string[] Images = { ".png", ".jpg", ".jpeg" };
        static readonly string[] Texts = { ".bytes", ".txt", ".xml" };
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        static string found;

        static string Root
        {
            get
            {
                if (!string.IsNullOrEmpty(EngineHost.ResourcesPath)) return EngineHost.ResourcesPath;
                return found ?? (found = Search(Directory.GetCurrentDirectory()) ?? Search(AppContext.BaseDirectory));
            }
        }

        static string Search(string dir)
        {
            for (var d = new DirectoryInfo(dir); d != null; d = d.Parent)
            {
                string p = Path.Combine(d.FullName, "src", "Assets", "Resources");
                if (Directory.Exists(p)) return p;
            }
            return null;
        }

        static bool Known(string file)
        {
            string e = Path.GetExtension(file).ToLowerInvariant();
            return Images.Contains(e) || Texts.Contains(e);
        }

        // The folder of path's parent segments (case-insensitive), and the last segment.
        static string Parent(string path, out string last)
        {
            string[] parts = (path ?? "").Replace('\\', '/').Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            last = parts.Length == 0 ? "" : parts[parts.Length - 1];
            string dir = Root;
            if (dir == null || !Directory.Exists(dir)) return null;
            for (int i = 0; i < parts.Length - 1 && dir != null; i++)
                dir = Directory.GetDirectories(dir).FirstOrDefault(d => string.Equals(Path.GetFileName(d), parts[i], StringComparison.OrdinalIgnoreCase));
            return dir;
        }

        static string FindDir(string path)
        {
            string last, dir = Parent(path, out last);
            if (dir == null || last == "") return dir;
            return Directory.GetDirectories(dir).FirstOrDefault(d => string.Equals(Path.GetFileName(d), last, StringComparison.OrdinalIgnoreCase));
        }

        static string FindFile(string path)
        {
            string last, dir = Parent(path, out last);
            if (dir == null || last == "") return null;
            return Directory.GetFiles(dir).Where(Known).OrderBy(f => f, StringComparer.Ordinal)
                .FirstOrDefault(f => string.Equals(Path.GetFileNameWithoutExtension(f), last, StringComparison.OrdinalIgnoreCase));
        }

        static Object Cached(string key, Func<Object> make)
        {
            Object o;
            if (cache.TryGetValue(key, out o) && o != null) return o;
            return cache[key] = make();
        }

        static Texture2D Tex(string file)
        {
            return (Texture2D)Cached("T|" + file, () =>
            {
                var t = new Texture2D(2, 2);
                t.LoadImage(File.ReadAllBytes(file));
                t.name = Path.GetFileNameWithoutExtension(file);
                return t;
            });
        }

        static Sprite SpriteOf(string file)
        {
            return (Sprite)Cached("S|" + file, () =>
            {
                Texture2D t = Tex(file);
                Sprite s = Sprite.Create(t, new Rect(0, 0, t.width, t.height), new Vector2(0.5f, 0.5f), 100f);
                s.name = t.name;
                return s;
            });
        }

        // The asset of a file as type asks; an image asked as Object gives a Sprite when sprite is set.
        static Object Asset(string file, Type type, bool sprite)
        {
            string e = Path.GetExtension(file).ToLowerInvariant();
            if (Images.Contains(e))
            {
                if (type == typeof(Sprite) || (sprite && type.IsAssignableFrom(typeof(Sprite)))) return SpriteOf(file);
                return type.IsAssignableFrom(typeof(Texture2D)) ? Tex(file) : null;
            }
            if (!type.IsAssignableFrom(typeof(TextAsset))) return null;
            return Cached("A|" + file, () => new TextAsset(File.ReadAllBytes(file), Path.GetFileNameWithoutExtension(file)));
        }

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        public static Object Load(string path, Type systemTypeInstance)
        {
            string f = FindFile(path);
            return f == null ? null : Asset(f, systemTypeInstance ?? typeof(Object), false);
        }

        public static Object[] LoadAll(string path) { return LoadAll(path, typeof(Object)); }
        public static T[] LoadAll<T>(string path) where T : Object { return LoadAll(path, typeof(T)).OfType<T>().ToArray(); }

        // A folder gives an asset per file inside (sorted by name); a single file its one asset.
        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            Type type = systemTypeInstance ?? typeof(Object);
            string dir = FindDir(path);
            IEnumerable<string> files;
            if (dir != null)
                files = Directory.GetFiles(dir, "*", SearchOption.AllDirectories).Where(Known)
                    .OrderBy(f => Path.GetFileNameWithoutExtension(f), StringComparer.Ordinal).ThenBy(f => f, StringComparer.Ordinal);
            else
            {
                string f = FindFile(path);
                files = f == null ? new string[0] : new[] { f };
            }
            return files.Select(f => Asset(f, type, true)).Where(o => o != null).ToArray();
        }

        public static Object GetBuiltinResource(Type type, string path)
        {
            // Only Font is answered here: any other type gives null. A Font is made for whatever
            // path is named, and it is named after the file name without its extension
            // ("x/Name.ttf" gives "Name"). Unity instead looks the name up among its built-in
            // resources.
            if (type != typeof(Font)) return null;
            return Cached("F|" + path, () => new Font(Path.GetFileNameWithoutExtension(path)));
        }

        public static T GetBuiltinResource<T>(string path) where T : Object { return GetBuiltinResource(typeof(T), path) as T; }

        // Nothing is held that a collector could free.
        public static void UnloadUnusedAssets() { }
    }
}
