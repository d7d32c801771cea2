/*
 * Checks the boot into the title, the scene flow with its fades and the loading screen, title
 * music fading out, and the error dialog when the time server does not answer. Each test starts
 * its own PlayerSession and reads the log, command output and Show dump at timed waits. Several
 * assertions rely on fades of 1.5 seconds, sampled just before and just after they end.
 */
using System.Globalization;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>The start: boot, title, the scene flow with fades and the loading screen, sound, the NTP time check.</summary>
public class StartTests
{
    /// <summary>
    /// The title's start button.
    /// </summary>
    const string Start = "tap Canvas/Start";

    /// <summary>
    /// Returns -1 when no line for the sound appears; the fade test uses this to see that the sound
    /// has stopped.
    /// </summary>
    static float Volume(string show, string sound)
    {
        var m = Regex.Match(show, "sound " + sound + ": volume ([0-9.]+)");
        return m.Success ? float.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture) : -1f;
    }

    [Fact]
    public void BootReachesTheTitleWithoutFadeOrLoadingScreen_InputComesOnWhenItsFadeInEnds()
    {
        using var p = new PlayerSession();
        // Log holds all output since launch; the regex needs the two loads on consecutive lines.
        Assert.Matches(@"loaded scene _InitScene\r?\nloaded scene TitleScene", p.Log.ToString());
        var show = p.Show();
        Assert.Contains("scene: TitleScene", show);
        Assert.Contains("input: off", show);
        p.Do("wait 1.6");
        show = p.Show();
        Assert.DoesNotContain("input: off", show);
        Assert.Contains("button Canvas/Start", show);
        Assert.Equal(1f, Volume(show, "BGM_top"));
    }

    [Fact]
    public void StartGoesThroughTheLoadingScreenToTheMapWithInputOn()
    {
        using var p = new PlayerSession();
        p.Do("wait 2");
        var log = p.Do(Start) + p.Do("wait 4");
        Assert.Matches(@"loaded scene LoadScene\r?\nloaded scene MapScene", log);
        var show = p.Show();
        Assert.Contains("scene: MapScene", show);
        Assert.DoesNotContain("input: off", show);
    }

    [Fact]
    public void WithoutTheTimeServerStartOpensTheErrorDialog_RetryWithTheServerBackOpensTheMap()
    {
        const string Retry = "tap Canvas/Dialog_Manager/Dialog_Error(Clone)/Image/Btn_Retry";
        using var p = new PlayerSession("--no-ntp");
        p.Do("wait 2");
        p.Do(Start);
        p.Do("wait 1");
        Assert.Contains("dialogs: Dialog_Error(Clone)", p.Show());
        p.Do(Retry);                    // still no answer: the start fails again
        p.Do("wait 1");
        Assert.Contains("dialogs: none", p.Show());
        p.Do(Start);
        p.Do("wait 1");
        Assert.Contains("dialogs: Dialog_Error(Clone)", p.Show());

        p.Do("ntp on");
        int before = p.Log.Length;
        p.Do(Retry);
        // Reads only the log after the retry, polling up to 20 × 0.5 s = 10 s for the NTP answer.
        // If it never comes, Start still runs and the map assertion decides.
        for (int i = 0; i < 20 && !p.Log.ToString(before, p.Log.Length - before).Contains("Fast NTPDateTime"); i++) p.Do("wait 0.5");
        p.Do(Start);
        p.Do("wait 4");
        Assert.Contains("scene: MapScene", p.Show());
    }

    [Fact]
    public void StopEffectFadesTheTitleMusicToSilenceOverItsSeconds()
    {
        using var p = new PlayerSession();
        p.Do("wait 2");
        Assert.Equal(1f, Volume(p.Show(), "BGM_top"));
        p.Do(Start);                    // StopMainBGM(1.5f): _StopEffect("BGM_top", 1.5f)
        p.Do("wait 0.7");
        // 0.7 s into a 1.5 s fade leaves 1 − 0.7/1.5 ≈ 0.53 if the fade is linear; the range
        // allows for frame timing.
        var half = Volume(p.Show(), "BGM_top");
        Assert.InRange(half, 0.4f, 0.6f);
        p.Do("wait 0.6");
        var show = p.Show();
        // At 1.3 s the 1.5 s fade-out has not ended, so the title is still loaded and the volume
        // is near zero.
        Assert.Contains("scene: TitleScene", show);
        Assert.InRange(Volume(show, "BGM_top"), 0f, 0.15f);
        p.Do("wait 0.3");
        // 1.6 s after Start the sound is gone.
        Assert.Equal(-1f, Volume(p.Show(), "BGM_top"));
    }

    [Fact]
    public void HomeFromPlayFadesStraightToTheMapWithoutTheLoadingScreen()
    {
        // This save lacks the gift pref, so the gift dialog is closed by hand below.
        using var p = new PlayerSession("", PlayerSession.SaveWith(PlayerSession.Cleared(1)));
        p.Do("wait 2");
        p.Do(Start);
        p.Do("wait 4");
        p.Do("tap Canvas/Dialog_Manager/Dialog_ItemGet_FirstGame(Clone)/Image/Btn_Close");
        p.Do("wait 1");
        p.Do("click LevelsMap/Stage2");
        p.Do("wait 1");
        p.Do("tap Canvas/Dialog_Manager/Dialog_MenuPlay(Clone)/Image/Btn_Start");
        p.Do("wait 8");
        p.Do("tap Canvas/Pause");
        p.Do("wait 1");
        var log = p.Do("tap Canvas/Dialog_Manager/Dialog_Pause(Clone)/Image/Btn_Home") + p.Do("wait 1.3");
        Assert.DoesNotContain("loaded scene", log);          // SceneLoad("MapScene", true, false): fading out
        log = p.Do("wait 0.4");
        // By 1.7 s the map has loaded directly; LoadScene never appears.
        Assert.Contains("loaded scene MapScene", log);
        Assert.DoesNotContain("LoadScene", log);
    }

    [Fact]
    public void FadesCallBackOnlyWhenTheirSecondsAreOver()
    {
        using var p = new PlayerSession();
        p.Do("wait 2");
        var log = p.Do(Start) + p.Do("wait 1.3");
        Assert.DoesNotContain("loaded scene", log);          // FadeOut(…, "Move_LoadMainScene", 1.5f) still running
        Assert.Contains("input: off", p.Show());
        Assert.Contains("loaded scene MapScene", p.Do("wait 0.4"));
        // The map loads between 1.5 and 1.7 s, so 1.2 s later at most 1.4 s of the 1.5 s fade-in
        // has passed; another 0.4 s passes 1.5 and input comes back on.
        Assert.Contains("input: off", p.Do("wait 1.2") + p.Show());   // FadeIn(…, "MapStartMove", 1.5f) still running
        p.Do("wait 0.4");
        Assert.DoesNotContain("input: off", p.Show());
    }
}
