// Stand-in for the Unity player's host side: what the Unity runtime and the Android device would
// set or do around the app. The start (start/) and the tests set these and drive the frames.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static partial class EngineHost
    {
        // Settings for a run (the start fills them from the command line or the environment).
        public static string PersistentDataPath;          // Application.persistentDataPath
        public static string ResourcesPath;               // root of Resources.Load (default src/Assets/Resources)
        public static SystemLanguage Language = SystemLanguage.English;
        public static bool Online = true;                 // Application.internetReachability
        public static int AndroidApiLevel = 28;           // SystemInfo.operatingSystem "API-NN"
        public static int SystemMemoryMB = 3000;          // SystemInfo.systemMemorySize
        public static string ServerAddress = "127.0.0.1:5080"; // every WWW URL's host maps here
        public static HashSet<string> InstalledPackages = new HashSet<string>();
        public static bool RefuseStoragePermission;       // PermissionManager refuses when set
        public static float FrameTime = 1f / 30f;         // fixed game-time step per frame
        public static int ScreenWidth = 720, ScreenHeight = 1280; // Screen.width/height (Screen.SetResolution sets them)
        public static float Dpi = 320f;                   // Screen.dpi
        public static string Identifier = "com.color.mandala"; // Application.identifier
        public static string ProductName = "Mandala";     // Application.productName
        /// <summary>
        /// Fixed, so every run repeats the same draws; Unity seeds Random differently on each
        /// launch.
        /// </summary>
        public static int RandomSeed = 1;                 // Random's seed at start and on Reset
        public static int WwwTimeoutMs = 10000;           // longest wait for a WWW at a frame
        public static bool Quiet;                         // silences Debug.Log/LogWarning (never errors)

        // What the app did that a user would see outside it.
        public static List<string> OpenedUrls = new List<string>();
        public static List<string> StartedIntents = new List<string>();
        public static bool QuitRequested;                 // Application.Quit
        public static Action<string> Output = Console.WriteLine; // printed log lines
        public static List<string> Errors = new List<string>();  // every Debug.LogError/LogException text
    }
}
