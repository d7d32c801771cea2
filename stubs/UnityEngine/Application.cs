// Part of the plain stand-in of the Unity engine: application paths and requests, screen, quality, Debug, Gizmos, GUI.
using System;
using System.IO;

namespace UnityEngine
{
    public class Application
    {
        static string persistent, cache;

        /// <summary>Default ./save under the current directory; the folder is created on get; settable by the player.</summary>
        public static string persistentDataPath
        {
            get { var p = persistent ?? Path.Combine(Environment.CurrentDirectory, "save"); Directory.CreateDirectory(p); return p; }
            set => persistent = value;
        }

        /// <summary>Default &lt;persistentDataPath&gt;/cache; the folder is created on get; settable by the player.</summary>
        public static string temporaryCachePath
        {
            get { var p = cache ?? Path.Combine(persistentDataPath, "cache"); Directory.CreateDirectory(p); return p; }
            set => cache = value;
        }

        public static string dataPath => AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/', '\\');
        public static string streamingAssetsPath => Path.Combine(dataPath, "StreamingAssets");
        public static string productName { get; set; } = "Game";
        public static string version { get; set; } = "1.0";
        public static bool isPlaying => true;
        public static int targetFrameRate { get; set; } = -1;

        // Not Unity's: the game's request to quit, kept for the player.
        public static bool QuitRequested;

        public static void OpenURL(string url) { Debug.Log("[OpenURL] " + url); }
        public static void Quit() { Debug.Log("[Quit]"); QuitRequested = true; }

        /// <summary>Writes a blank 1x1 transparent PNG at persistentDataPath/filename.</summary>
        public static void CaptureScreenshot(string filename, int superSize)
        {
            File.WriteAllBytes(Path.Combine(persistentDataPath, filename),
                Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAAC0lEQVR4nGNgAAIAAAUAAXpeqz8AAAAASUVORK5CYII="));
        }
    }

    public enum ScreenOrientation { Portrait = 1 }

    /// <summary>720x1280 portrait by default; width and height are settable by the player.</summary>
    public sealed class Screen
    {
        public static int width { get; set; } = 720;
        public static int height { get; set; } = 1280;
        public static bool fullScreen { get; set; } = true;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
    }

    public sealed class QualitySettings { public static int vSyncCount { get; set; } = 1; }

    /// <summary>Prints to Console.Out, errors and warnings with a prefix.</summary>
    public class Debug
    {
        static string Text(object message) => message == null ? "Null" : message.ToString();
        public static void Log(object message) => Console.Out.WriteLine(Text(message));
        public static void LogWarning(object message) => Console.Out.WriteLine("[Warning] " + Text(message));
        public static void LogError(object message) => Console.Out.WriteLine("[Error] " + Text(message));
    }

    /// <summary>Editor drawing: nothing to draw headless.</summary>
    public sealed class Gizmos { public static void DrawWireCube(Vector3 center, Vector3 size) { } }

    /// <summary>Immediate-mode GUI: nothing to draw headless; the text is returned unchanged.</summary>
    public class GUI { public static string TextArea(Rect position, string text) => text; }
}
