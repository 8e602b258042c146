// Stand-in for the UnifiedIO file plug-in (UnifiedIO.File, UnifiedIO.Directory, UnifiedIO.SystemIO.Path):
// real file IO with every path relative to Application.persistentDataPath.
using System.IO;
using System.Linq;
using UnityEngine;
using IO = System.IO;

namespace UnifiedIO
{
    public static class File
    {
        public static bool Exists(string path) { return IO.File.Exists(SystemIO.Path.GetFullPath(path)); }
        public static void Delete(string path) { IO.File.Delete(SystemIO.Path.GetFullPath(path)); }
        public static byte[] ReadBytes(string path) { return IO.File.ReadAllBytes(SystemIO.Path.GetFullPath(path)); }
        public static void WriteBytes(string path, byte[] bytes) { IO.File.WriteAllBytes(SystemIO.Path.GetFullPath(path), bytes); }
        public static void CreateEmpty(string path) { IO.File.WriteAllBytes(SystemIO.Path.GetFullPath(path), new byte[0]); }
        public static Stream GetWriteStream(string path) { return new FileStream(SystemIO.Path.GetFullPath(path), FileMode.Create, FileAccess.Write); }
        public static Stream GetReadStream(string path) { return IO.File.OpenRead(SystemIO.Path.GetFullPath(path)); }
    }

    public static class Directory
    {
        public static bool Exists(string path) { return IO.Directory.Exists(SystemIO.Path.GetFullPath(path)); }
        public static void Create(string path) { IO.Directory.CreateDirectory(SystemIO.Path.GetFullPath(path)); }

        // The names of the files in the folder (no folders), sorted.
        public static string[] EnumerateFiles(string path)
        {
            var full = SystemIO.Path.GetFullPath(path);
            if (!IO.Directory.Exists(full)) return new string[0];
            return IO.Directory.GetFiles(full).Select(IO.Path.GetFileName).OrderBy(n => n, System.StringComparer.Ordinal).ToArray();
        }
    }
}

namespace UnifiedIO.SystemIO
{
    public static class Path
    {
        public static string GetFullPath(string path)
        {
            return IO.Path.GetFullPath(IO.Path.Combine(Application.persistentDataPath, (path ?? "").TrimStart('/')));
        }
    }
}
