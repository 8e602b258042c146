using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One run of the app in this process as the start runs it: a fresh engine, the app's statics as at
// load, the run's settings (a new data folder unless one is given), the scene, then typed commands.
sealed class App : IDisposable
{
    /// <summary>
    /// The folder the run keeps its prefs and saved files in. A new App given this folder starts as
    /// the same device would on its next start.
    /// </summary>
    public readonly string Data;
    readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;

    public App(params string[] args) : this(null, args) { }

    public App(string data, params string[] args)
    {
        if (data != null && data.StartsWith("--"))   // new App("--opt", ...) binds here: it is an option, not a folder
        {
            args = new[] { data }.Concat(args).ToArray();
            data = null;
        }
        // Each run gets a fresh temp folder unless one is given. Dispose leaves the folder in
        // place, so a later run can read what this one saved.
        Data = data ?? Directory.CreateTempSubdirectory("mandala-test").FullName;
        // Statics go back to their load-time values before Configure, so this run's options land
        // on a clean state and not on an earlier test's.
        EngineHost.Reset();
        ResetStatics();
        EngineHost.InstalledPackages.Clear();
        // Redirected before Configure and the scene build, so anything they print is part of
        // Output.
        Console.SetOut(output);
        // no settings server unless a test names one: the app keeps its own settings
        Program.Configure(new[] { "--data", Data }.Concat(args).Concat(new[] { "--server", "127.0.0.1:1" }).ToArray());
        Scene.Build();
        Frames(10);
    }

    // The start's commands, one a line; gives what they printed.
    public string Do(params string[] lines)
    {
        // Marks where this call's text starts, so earlier output is not returned again.
        int from = output.GetStringBuilder().Length;
        foreach (string line in lines)
            if (!Commands.Do(line))
                break;
        return output.ToString().Substring(from);
    }

    public string Output { get { return output.ToString(); } }

    public void Frames(int n)
    {
        // Stops early once the app asks to quit.
        for (int i = 0; i < n && !EngineHost.QuitRequested; i++)
            EngineHost.Step();
    }

    // The rendered screen (world only), as `screenshot` writes it.
    public Texture2D Screen()
    {
        string file = Path.Combine(Data, "shot.png");
        EngineHost.Screenshot(file);
        // The 2 x 2 size does not matter: Unity's LoadImage resizes the texture to the PNG.
        Texture2D t = new Texture2D(2, 2);
        t.LoadImage(File.ReadAllBytes(file));
        return t;
    }

    // The placeholder Resources with the first list page drawn as a page with lines: a frame around
    // four squares (512 x 512 pixels, lines 6 wide at the edges and through the middle).
    public const string LinedPage = "Olga_Markova_simple1-01";
    static string linedResources;

    public static string LinedResources()
    {
        // Built once per process and shared by every test, so no test may change files in it.
        if (linedResources != null)
            return linedResources;
        string source = typeof(App).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>().First(a => a.Key == "Resources").Value;
        string dir = Directory.CreateTempSubdirectory("mandala-resources").FullName;
        // Needs ColoringPages/1024 and ColoringPages/480 to exist in the source, because the page
        // written below goes into those folders.
        foreach (string f in Directory.GetFiles(source, "*", SearchOption.AllDirectories))
        {
            string to = Path.Combine(dir, Path.GetRelativePath(source, f));
            Directory.CreateDirectory(Path.GetDirectoryName(to));
            File.Copy(f, to);
        }
        Texture2D page = new Texture2D(512, 512, TextureFormat.ARGB32, false);
        Color32[] pixels = new Color32[512 * 512];
        for (int y = 0; y < 512; y++)
            for (int x = 0; x < 512; x++)
                if (x < 6 || y < 6 || x >= 506 || y >= 506 || Math.Abs(x - 256) < 3 || Math.Abs(y - 256) < 3)
                    pixels[y * 512 + x] = new Color32(0, 0, 0, 255);
        page.SetPixels32(pixels);
        byte[] png = page.EncodeToPNG();
        foreach (string size in new[] { "1024", "480" })
            File.WriteAllBytes(Path.Combine(dir, "ColoringPages", size, LinedPage + ".bytes"), png);
        return linedResources = dir;
    }

    public void Dispose()
    {
        Console.SetOut(console);
    }

    // Static fields back to what loading the assemblies gave them, as a new process would have.
    static readonly Dictionary<FieldInfo, object> statics = new Dictionary<FieldInfo, object>();

    static App()
    {
        foreach (Assembly assembly in new[] { typeof(SettingsIni).Assembly, typeof(Vectrosity.VectorLine).Assembly })
            foreach (Type t in assembly.GetTypes().Where(t => !t.ContainsGenericParameters))
            {
                // Runs each static constructor first, so the values kept are the ones
                // initialisation gave.
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(t.TypeHandle);
                foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                    if (!f.IsLiteral && !f.IsInitOnly)
                        statics[f] = f.GetValue(null);
            }
    }

    static void ResetStatics()
    {
        foreach (KeyValuePair<FieldInfo, object> s in statics)
        {
            object v = s.Value;
            // Arrays and collections are copied so a run that changes their contents leaves the
            // kept value as it was. Other objects are shared between runs. A collection type needs
            // a constructor that takes the collection.
            if (v is Array)
                v = ((Array)v).Clone();
            else if (v is System.Collections.ICollection)
                v = Activator.CreateInstance(v.GetType(), v);
            s.Key.SetValue(null, v);
        }
    }
}
