using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The start: does the engine player's part. It registers the scenes and prefabs, starts the
/// stand-in servers, runs the frames and takes the player's input as typed commands.
/// </summary>
public static class Program
{
    /// <summary>Command-line options: --name value pairs, a lone flag is "true".</summary>
    public static readonly Dictionary<string, string> Options = new Dictionary<string, string>();
    /// <summary>Typed commands by name; each part of the player may add its own.</summary>
    public static readonly Dictionary<string, Action<string[]>> Commands = new Dictionary<string, Action<string[]>>();
    /// <summary>Run before scene 0 loads (servers, settings).</summary>
    public static readonly List<Action> OnStart = new List<Action>();
    /// <summary>Run when the player ends.</summary>
    public static readonly List<Action> OnExit = new List<Action>();

    public static bool Flag(string name) => Options.ContainsKey(name);
    public static string Option(string name, string fallback) => Options.TryGetValue(name, out var v) ? v : fallback;

    public static int Main(string[] args)
    {
        Boot(args);
        Console.WriteLine(">");
        string line;
        while (!Application.QuitRequested && (line = Console.ReadLine()) != null)
        {
            var parts = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0) continue;
            if (Commands.TryGetValue(parts[0], out var cmd))
            {
                try { cmd(parts.Skip(1).ToArray()); }
                catch (Exception e) { Console.WriteLine("error: " + e.Message); }
            }
            else Console.WriteLine("unknown command: " + parts[0] + " (" + string.Join(", ", Commands.Keys) + ")");
            if (!Application.QuitRequested) Console.WriteLine(">");
        }
        Engine.Broadcast("OnApplicationQuit");   // after the quit command, Application.Quit or the end of input
        foreach (var a in OnExit) a();
        Console.WriteLine("bye");
        Environment.Exit(0);   // the application ends with its threads (a time request may still be waiting)
        return 0;
    }

    /// <summary>Reads the options, registers scenes and prefabs, starts the servers and loads scene 0.</summary>
    public static void Boot(string[] args)
    {
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        System.Threading.Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
        for (int i = 0; i < args.Length; i++)
            if (args[i].StartsWith("--"))
                Options[args[i].Substring(2)] = i + 1 < args.Length && !args[i + 1].StartsWith("--") ? args[++i] : "true";

        Application.persistentDataPath = Path.GetFullPath(Option("data", "save"));
        Application.temporaryCachePath = Path.Combine(Application.persistentDataPath, "cache");
        UnityEngine.Random.InitState(int.Parse(Option("seed", Environment.TickCount.ToString())));

        AddCommands();
        foreach (var t in typeof(Program).Assembly.GetTypes().OrderBy(t => t.FullName))
            t.GetMethod("Register", BindingFlags.Public | BindingFlags.Static, null, Type.EmptyTypes, null)?.Invoke(null, null);
        foreach (var a in OnStart) a();

        UnityEngine.SceneManagement.SceneManager.sceneLoaded += (scene, mode) => Console.WriteLine("loaded scene " + scene.name);
        Engine.LoadFirstScene();
        Engine.Frame();
    }

    /// <summary>Runs one frame so that an input takes effect.</summary>
    public static void Step(int frames = 1) { for (int i = 0; i < frames; i++) Engine.Frame(); }

    public static string PathOf(Transform t) => t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;

    /// <summary>The active object at a full path from its root.</summary>
    public static GameObject Find(string path) =>
        Engine.AllObjects().FirstOrDefault(g => g && g.activeInHierarchy && PathOf(g.transform) == path)
        ?? throw new ArgumentException("no active object at " + path);

    static bool InputOn()
    {
        return !Engine.AllObjects().Any(g => g && g.activeInHierarchy && g.GetComponent<EventSystem>() is EventSystem e && !e.enabled);
    }

    /// <summary>
    /// While a dialog is open, Dialog_Manager's full-screen Background takes the touches meant for what lies behind it
    /// (for a world point, t is null: the pointer is then over that UI object).
    /// </summary>
    static bool BehindDialog(Transform t)
    {
        var dm = UnityEngine.Object.FindObjectOfType<Dialog_Manager>();
        if (dm == null || !dm.DialogView) return false;
        for (; t != null; t = t.parent) if (t == dm.transform) return false;
        return true;
    }

    static void AddCommands()
    {
        Commands["show"] = a => Show();
        Commands["wait"] = a => Engine.Run(float.Parse(a[0], CultureInfo.InvariantCulture));
        Commands["tap"] = a =>
        {
            var path = string.Join(" ", a);
            if (!InputOn()) { Console.WriteLine("input is off (EventSystem disabled): tap ignored"); return; }
            var b = Find(path).GetComponent<Button>() ?? throw new ArgumentException("no button at " + path);
            if (!b.enabled || !b.interactable) { Console.WriteLine("button is not interactable"); return; }
            if (BehindDialog(b.transform)) { Console.WriteLine("behind the open dialog's background: tap ignored"); return; }
            b.onClick.Invoke();
            Step();
        };
        Commands["click"] = a =>
        {
            var g = Find(string.Join(" ", a));
            EventSystem.PointerOverGameObject = BehindDialog(g.transform);
            g.SendMessage("OnMouseUpAsButton", null, SendMessageOptions.DontRequireReceiver);
            Step();
            EventSystem.PointerOverGameObject = false;
        };
        Commands["swipe"] = a =>
        {
            var pts = a.Select(ParsePoint).ToList();
            EventSystem.PointerOverGameObject = BehindDialog(null);
            for (int i = 0; i < pts.Count; i++)
            {
                var phase = i == 0 ? TouchPhase.Began : i == pts.Count - 1 ? TouchPhase.Ended : TouchPhase.Moved;
                var delta = i == 0 ? Vector2.zero : pts[i] - pts[i - 1];
                Input.SetTouches(new Touch { fingerId = 0, phase = phase, position = pts[i], deltaPosition = delta });
                Input.SetMouse(i < pts.Count - 1, pts[i]);
                Step();
            }
            Input.SetTouches();
            Step();
            EventSystem.PointerOverGameObject = false;
        };
        Commands["key"] = a =>
        {
            Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), a[0], true));
            Step();
        };
        Commands["pause"] = a => { Engine.Broadcast("OnApplicationPause", true); Step(); };
        Commands["resume"] = a => { Engine.Broadcast("OnApplicationPause", false); Step(); };
        Commands["quit"] = a => Application.QuitRequested = true;
    }

    public static Vector2 ParsePoint(string s)
    {
        var p = s.Split(',');
        return new Vector2(float.Parse(p[0], CultureInfo.InvariantCulture), float.Parse(p[1], CultureInfo.InvariantCulture));
    }

    static void Show()
    {
        Console.WriteLine("scene: " + Engine.ActiveSceneName);
        var all = Engine.AllObjects().Where(g => g && g.activeInHierarchy).ToList();
        var dialogs = all.Where(g => g.GetComponent<Dialog_Main>() != null).Select(g => g.name).ToList();
        Console.WriteLine("dialogs: " + (dialogs.Count == 0 ? "none" : string.Join(", ", dialogs)));
        if (!InputOn()) Console.WriteLine("input: off");
        foreach (var g in all)
        {
            var t = g.GetComponent<Text>();
            if (t != null && t.enabled && !string.IsNullOrEmpty(t.text))
                Console.WriteLine("text " + PathOf(g.transform) + ": " + t.text.Replace("\n", "\\n"));
        }
        foreach (var g in all)
        {
            var b = g.GetComponent<Button>();
            if (b != null && b.enabled && b.interactable && !BehindDialog(g.transform)) Console.WriteLine("button " + PathOf(g.transform));
        }
        // Sounds playing now, with their volume.
        foreach (var a in all.SelectMany(g => g.GetComponents<AudioSource>()).Where(a => a.isPlaying))
            Console.WriteLine("sound " + (a.clip != null ? a.clip.name : "(one-shot)") + ": volume " + a.volume.ToString("F2") + (a.mute ? ", muted" : ""));
        // World objects to click (map stages): those in the camera's view, with their shown marks (stars, clear, marker).
        var cam = Camera.main;
        if (cam != null) Console.WriteLine("camera: " + cam.transform.position.x.ToString("F2") + "," + cam.transform.position.y.ToString("F2") + " size " + cam.orthographicSize.ToString("F2"));
        foreach (var g in all)
        {
            var p = cam == null ? Vector3.zero : cam.WorldToScreenPoint(g.transform.position);
            if (g.GetComponent<DemoButton>() != null && p.x >= 0 && p.x <= Screen.width && p.y >= 0 && p.y <= Screen.height)
                Console.WriteLine("clickable " + PathOf(g.transform) + string.Concat(g.transform.Cast<Transform>().Where(c => c.gameObject.activeSelf).Select(c => " " + c.name)));
        }
    }
}
