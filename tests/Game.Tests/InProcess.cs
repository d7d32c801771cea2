using System;
using System.Linq;
using Xunit;

/// <summary>
/// Runs a test body on a freshly booted game in an application domain of its own, for what a test
/// calls itself (a call nothing in the game's screens makes, or a billing approval only a test may give).
/// </summary>
public static class InProcess
{
    public static void Run(CrossAppDomainDelegate body, params string[] playerArgs)
    {
        var domain = AppDomain.CreateDomain("game-" + Guid.NewGuid().ToString("N"), null, AppDomain.CurrentDomain.SetupInformation);
        try
        {
            domain.SetData("args", playerArgs);
            domain.SetData("body", body);
            domain.DoCallBack(Inside);
            var error = (string)domain.GetData("error");
            Assert.True(error == null, error);
        }
        finally { AppDomain.Unload(domain); }
    }

    /// <summary>In the game's domain: what the action prints.</summary>
    public static string Out(Action a)
    {
        var o = Console.Out;
        var w = new System.IO.StringWriter();
        Console.SetOut(w);
        try { a(); } finally { Console.SetOut(o); }
        return w.ToString();
    }

    /// <summary>In the game's domain: a player command as typed, and what it prints.</summary>
    public static string Do(string line) => Out(() => Program.Commands[line.Split(' ')[0]](line.Split(' ').Skip(1).ToArray()));

    /// <summary>In the game's domain: straight to the map with its first gift taken (the title's start needs the SNTP stand-in).</summary>
    public static void InMap()
    {
        UnityEngine.PlayerPrefs.SetInt("ItemGet.FirstGame0001", 1);
        UnityEngine.SceneManagement.SceneManager.LoadScene("MapScene");
        Do("wait 2");
    }

    static void Inside()
    {
        var d = AppDomain.CurrentDomain;
        try
        {
            var dir = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
            var args = new System.Collections.Generic.List<string> { "--data", dir, "--no-ntp", "--no-ads-server" };
            args.AddRange((string[])d.GetData("args"));
            Program.Boot(args.ToArray());
            ((CrossAppDomainDelegate)d.GetData("body"))();
        }
        catch (Exception e) { d.SetData("error", e.ToString()); }
    }
}
