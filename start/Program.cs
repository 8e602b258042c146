// The host's part of Unity for the app: settings for the run, the scene, the frames and typed commands.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

static class Program
{
    static int Main(string[] args)
    {
        string script = Configure(args);
        // Help only: nothing is built and no command is read.
        if (script == "--help")
            return 0;
        UnityEngine.Random.InitState(Environment.TickCount);   // as Unity seeds it per run (a created mandala's name is random)
        Scene.Build();
        TextReader input = script != null ? File.OpenText(script) : Console.In;
        // Commands are echoed when they come from a file or a pipe, so the output shows each
        // command before its result.
        bool echo = script != null || Console.IsInputRedirected;
        return Commands.Run(input, echo);
    }

    // The run's settings from the command line or the environment; gives the script file, if any.
    public static string Configure(string[] args)
    {
        string Opt(string name)
        {
            // A bare --name, or one followed by another option, counts as 1, so flags work without
            // a value.
            int i = Array.IndexOf(args, "--" + name);
            if (i >= 0)
                return i + 1 < args.Length && !args[i + 1].StartsWith("--") ? args[i + 1] : "1";
            // Fallback to the environment: refuse-permission reads MANDALA_REFUSE_PERMISSION.
            string env = Environment.GetEnvironmentVariable("MANDALA_" + name.ToUpperInvariant().Replace('-', '_'));
            return string.IsNullOrEmpty(env) ? null : env;
        }
        // Off when absent, 0 or false in any letter case; any other value turns it on.
        bool Flag(string name) { string v = Opt(name); return v != null && v != "0" && v.ToLowerInvariant() != "false"; }

        if (Flag("help"))
        {
            Console.WriteLine("Start [--width 768] [--height 1024] [--lang English] [--offline] [--installed a,b] [--api 28] [--refuse-permission]\n" +
                "      [--memory 3000] [--data DIR (default: TEMP/mandala-data)] [--resources DIR] [--server HOST:PORT] [--script FILE] [--verbose]\n" +
                "Each also from MANDALA_WIDTH, MANDALA_LANG, ... Then commands, one a line: type help.");
            return "--help";
        }
        // Defaults to 768 × 1024; a value that is not a number throws before anything is built.
        int width = int.Parse(Opt("width") ?? "768"), height = int.Parse(Opt("height") ?? "1024");
        Screen.SetResolution(width, height, false);
        EngineHost.Language = (SystemLanguage)Enum.Parse(typeof(SystemLanguage), Opt("lang") ?? "English", true);
        EngineHost.Online = !Flag("offline");
        EngineHost.AndroidApiLevel = int.Parse(Opt("api") ?? "28");
        EngineHost.RefuseStoragePermission = Flag("refuse-permission");
        EngineHost.SystemMemoryMB = int.Parse(Opt("memory") ?? "3000");
        // Comma-separated package names, with empty entries and spaces dropped: a, ,b installs a
        // and b.
        foreach (string p in (Opt("installed") ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
            EngineHost.InstallPackage(p);
        // Made absolute and created up front, so the folder exists before the scene is built.
        EngineHost.PersistentDataPath = Path.GetFullPath(Opt("data") ?? Path.Combine(Path.GetTempPath(), "mandala-data"));
        Directory.CreateDirectory(EngineHost.PersistentDataPath);
        EngineHost.ResourcesPath = Opt("resources") ?? FindResources();
        if (Opt("server") != null)
            EngineHost.ServerAddress = Opt("server");
        EngineHost.Quiet = !Flag("verbose");
        return Opt("script");
    }

    // Resources of the source tree: above the working folder, else where the start was built from.
    static string FindResources()
    {
        // Walks up from the working folder to the root and returns the first src/Assets/Resources
        // it finds.
        for (DirectoryInfo d = new DirectoryInfo(Directory.GetCurrentDirectory()); d != null; d = d.Parent)
        {
            string p = Path.Combine(d.FullName, "src", "Assets", "Resources");
            if (Directory.Exists(p))
                return p;
        }
        // Otherwise uses the path stored in the assembly's metadata under ResourcesPath; null when
        // neither exists.
        return typeof(Program).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>()
            .Where(a => a.Key == "ResourcesPath").Select(a => Path.GetFullPath(a.Value)).FirstOrDefault();
    }
}
