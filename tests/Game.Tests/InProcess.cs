using System;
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
