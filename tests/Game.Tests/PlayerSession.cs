using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Runs the player in its own process and types commands into it, as a user does.</summary>
public sealed class PlayerSession : IDisposable
{
    readonly Process process;
    readonly BlockingCollection<string> lines = new BlockingCollection<string>();
    public string DataDir { get; }
    /// <summary>Everything the player printed so far.</summary>
    public readonly StringBuilder Log = new StringBuilder();

    public PlayerSession(string args = "", string dataDir = null)
    {
        DataDir = dataDir ?? Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(DataDir);
        var exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Player.exe");
        bool mono = Type.GetType("Mono.Runtime") != null;
        var psi = new ProcessStartInfo(mono ? "mono" : exe, (mono ? "\"" + exe + "\" " : "") + "--data \"" + DataDir + "\" " + args)
        {
            UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true,
            WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory,
        };
        process = Process.Start(psi);
        new System.Threading.Thread(() =>
        {
            string line;
            while ((line = process.StandardOutput.ReadLine()) != null) lines.Add(line);
            lines.CompleteAdding();
        }) { IsBackground = true }.Start();
        Read();
    }

    /// <summary>A new save folder holding the given prefs, "key=value": a whole number is kept as an int, else as a string.</summary>
    public static string SaveWith(params string[] prefs)
    {
        var dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        File.WriteAllLines(Path.Combine(dir, "PlayerPrefs.txt"), prefs.Select(p => p.Split('=')).Select(kv =>
            (int.TryParse(kv[1], out _) ? "int\t" : "string\t") + kv[0] + "\t" + kv[1]));
        return dir;
    }

    /// <summary>The prefs a clear writes ("key=value") for stages 1 to last: 1 to 3 stars each, the first stages the most, stars in all.</summary>
    public static string[] Cleared(int last, int stars = 300) => Enumerable.Range(1, last).SelectMany(i => new[]
        { $"Level.{i:000}.StarsCount={1 + Math.Min(2, Math.Max(0, stars - last - 2 * (i - 1)))}", $"Level.{i:000}.Complete=1" }).ToArray();

    /// <summary>Boots the player on the save folder and goes from the title to the map, typing onTitle on the title first.</summary>
    public static PlayerSession ToMap(string args, string dataDir, string onTitle = "wait 2")
    {
        var s = new PlayerSession(args, dataDir);
        s.Do(onTitle);
        s.Do("tap Canvas/Start");
        s.Do("wait 5");
        return s;
    }

    /// <summary>Types one command and returns what the player printed for it.</summary>
    public string Do(string command)
    {
        Log.AppendLine("> " + command);
        process.StandardInput.WriteLine(command);
        process.StandardInput.Flush();
        return Read();
    }

    public string Show() => Do("show");

    /// <summary>The saved prefs file as it stands.</summary>
    public string Prefs() => File.ReadAllText(Path.Combine(DataDir, "PlayerPrefs.txt"));

    public static string[] Lines(string output) => output.Split('\n').Select(l => l.TrimEnd('\r')).ToArray();

    string Read()
    {
        var sb = new StringBuilder();
        while (true)
        {
            if (!lines.TryTake(out var line, TimeSpan.FromSeconds(120)))
            {
                if (lines.IsCompleted) break;
                process.Kill();
                throw new TimeoutException("the player gave no prompt within 120 s:\n" + Log + sb);
            }
            if (line == ">" || line == "bye") break;
            sb.AppendLine(line);
        }
        Log.Append(sb);
        return sb.ToString();
    }

    /// <summary>Whether the player's process ended within the given seconds.</summary>
    public bool Exited(int seconds) => process.WaitForExit(seconds * 1000);

    public void Dispose()
    {
        try
        {
            if (!process.HasExited)
            {
                process.StandardInput.WriteLine("quit");
                process.StandardInput.Close();
                if (!process.WaitForExit(10000)) process.Kill();
            }
        }
        catch (InvalidOperationException) { }
    }
}
