using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using static PlayerSession;

/// <summary>The story scenes (AdvScene) read from Resources/AdventureCsv, and the story list.</summary>
public class StoryTests
{
    const string D = "Canvas/Dialog_Manager/", Tap = "tap Canvas/TapButton", Skip = "tap Canvas/MessageBox/Skip";
    const string Message = "text Canvas/MessageBox/Message: ", Name = "text Canvas/MessageBox/NameBox/Name: ";

    /// <summary>The player on a save holding the given int prefs ("key=value"), from the title to the map.</summary>
    static PlayerSession Map(string dir = null, params string[] prefs) =>
        PlayerSession.ToMap("--seed 3", dir ?? PlayerSession.SaveWith(prefs.Concat(new[] { "ItemGet.FirstGame0001=1", "FastHelp.0001=1" }).ToArray()));

    /// <summary>Opens the stage's menu on the map (closing a dialog the stage opens first) and starts it.</summary>
    static string Start(PlayerSession p, int stage)
    {
        p.Do("click LevelsMap/Stage" + stage);
        p.Do("wait 1");
        if (p.Show().Contains("Dialog_SNS")) { p.Do("tap " + D + "Dialog_SNS(Clone)/Image/Btn_Close"); p.Do("wait 1"); }
        return p.Do("tap " + D + "Dialog_MenuPlay(Clone)/Image/Btn_Start") + p.Do("wait 4");
    }

    /// <summary>The speaker's name ("" when the name box is hidden) and the message as shown.</summary>
    static (string name, string text) Page(PlayerSession p)
    {
        var lines = Lines(p.Show());
        string Get(string prefix) => lines.FirstOrDefault(l => l.StartsWith(prefix))?.Substring(prefix.Length) ?? "";
        return (Get(Name), Get(Message));
    }

    static string Scene(PlayerSession p) => Regex.Match(p.Show(), @"scene: (\w+)").Groups[1].Value;

    [Fact]
    public void Stage1sFirstStartPlaysItsStoryPageByPageThenTheGame_TheSecondGoesStraightToTheGame()
    {
        string dir;
        using (var p = Map())
        {
            dir = p.DataDir;
            Assert.Contains("loaded scene AdvScene", Start(p, 1));
            Assert.Contains("int\tStory.st1_Start\t1", p.Prefs());
            // Rows from st1_Start's row to its TextEnd row; '#' splits a cell into pages, '@' is a new line.
            var pages = new[]
            {
                ("", @"ここはお菓子の国。\n今日もいい天気です。"),
                ("ミルク", @"こんにちは！\nわたしはミルク。"),
                ("ミルク", @"お菓子の国を守る\nパティシエ見習いです。"),
                ("ショコラ", @"ミルク！\n大変だよ！"),
                ("", @"お城のお菓子が\n消えてしまった……！"),
                ("", @"ふたりはお城へ\n急ぎました。"),
                ("ミルク", @"えええっ！？"),
                ("ミルク", @"パズルでお菓子を\n取りもどそう！"),
            };
            Assert.Equal(pages[0], Page(p));
            for (int i = 1; i < pages.Length; i++)
            {
                p.Do(Tap);
                if (i == 1)
                {
                    // The text types letter by letter; a tap shows the rest of the page at once.
                    var typing = Page(p).text;
                    Assert.True(typing.Length < pages[1].Item2.Length && pages[1].Item2.StartsWith(typing), typing);
                    p.Do(Tap);
                    Assert.Equal(pages[1], Page(p));
                    continue;
                }
                p.Do("wait 2");
                Assert.Equal(pages[i], Page(p));
            }
            // The TextEnd row ends the story (st2_Start's rows follow it in the sheet); the game comes next.
            var end = p.Do(Tap) + p.Do("wait 5");
            Assert.Contains("loaded scene GameScene", end);
        }
        using (var p = Map(dir))
        {
            var start = Start(p, 1);
            Assert.DoesNotContain("AdvScene", start);
            Assert.Contains("loaded scene GameScene", start);
        }
    }

    [Fact]
    public void TheSpeakersPortraitIsMadeAtItsPositionWithTheKeyOfItsFaceAndStandTypeAndTheOthersAreDimmed()
    {
        using var p = Map();
        Start(p, 1);
        p.Do(Tap);
        p.Do("wait 2");
        // ミルク 左 通常(0) 通常(0): key "000" at the left position of the character sheet.
        var one = Lines(p.Do("portraits"));
        Assert.Equal(new[] { "portrait Canvas/CharaPanel/Chara_Milk(Clone): sprite 000 at -220,-40 flip 1 brightness 255 order 3" }, one.Where(l => l != ""));
        p.Do(Tap);
        p.Do("wait 2");
        p.Do(Tap);
        p.Do("wait 2");
        // ショコラ 右 驚き(3), no stand type (0): "300" at the right (its own X and Y columns), flipped; ミルク is dimmed behind.
        var two = Lines(p.Do("portraits"));
        Assert.Contains("portrait Canvas/CharaPanel/Chara_Milk(Clone): sprite 000 at -220,-40 flip 1 brightness 150 order 1", two);
        Assert.Contains("portrait Canvas/CharaPanel/Chara_Chocolat(Clone): sprite 300 at 220,-30 flip -1 brightness 255 order 3", two);
    }

    [Fact]
    public void AMainTextSheetOfOneRowHasNoTagRowAndLoads() => InProcess.Run(() =>
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene("AdvScene");
        InProcess.Do("wait 1");
        AdventureData.Instance.C_Text.CsvData = new[,] { { "TextData", "" } };
        AdventureData.Instance.Get_C_TextTagIndex();
    });

    [Fact]
    public void SkipEndsTheStoryAtOnce()
    {
        using var p = Map();
        Start(p, 1);
        var skipped = p.Do(Skip) + p.Do("wait 5");
        Assert.Contains("loaded scene GameScene", skipped);
    }

    [Fact]
    public void TapsDoNothingWhileAnIllustrationComesIn()
    {
        using var p = Map();
        Start(p, 1);
        for (int i = 0; i < 3; i++) { p.Do(Tap); p.Do("wait 2"); }
        p.Do(Tap);
        // illust_01 comes in (its AdvEv_StartEf clip runs one second): taps are off until it ends.
        Assert.Contains("input is off", p.Do(Tap));
        Assert.StartsWith(Page(p).text, @"お城のお菓子が\n消えてしまった……！");
        p.Do("wait 2");
        p.Do(Tap);
        p.Do("wait 2");
        Assert.Equal(("", @"ふたりはお城へ\n急ぎました。"), Page(p));
    }

    [Fact]
    public void TheStoryListShowsOnlyTheStoriesSeenAndReplaysOneBackToTheMap()
    {
        using var p = Map(null, "Story.st1_Start=1", "Story.st3_Start=1");
        p.Do("tap Canvas/Btn_Story");
        p.Do("wait 1");
        var list = D + "Dialog_Story(Clone)/Image/";
        var lines = Lines(p.Show());
        var shown = Enumerable.Range(1, 6).Where(i => lines.Contains("button " + list + "Story" + i)).ToArray();
        Assert.Equal(new[] { 1, 3 }, shown);
        p.Do("tap " + list + "Story3");
        p.Do("wait 5");
        // The row found by the command st3_Start.
        Assert.Equal(("", @"森の奥に\nやってきました。"), Page(p));
        p.Do(Skip);
        p.Do("wait 5");
        Assert.Equal("MapScene", Scene(p));
    }

    [Fact]
    public void ClearingStage100PlaysTheLastStoryThenTheMap()
    {
        using var p = Map(null, PlayerSession.Cleared(99));
        Start(p, 100);
        for (int i = 0; i < 20 && !p.Do("board").Contains("state Playing"); i++) p.Do("wait 0.5");
        for (int i = 0; i < 30 && p.Do("board").Contains("state Playing"); i++)
        {
            p.Do(BoardView.Drag(BoardView.Read(p).Chain(1, 5)));
            p.Do("wait 3");
        }
        for (int i = 0; i < 30 && !p.Show().Contains("Dialog_Complete"); i++) p.Do("wait 1");
        p.Do("tap " + D + "Dialog_Complete(Clone)/Image/Btn_Next");
        p.Do("wait 5");
        var story = p.Do("tap Canvas/Button") + p.Do("wait 5");
        Assert.Contains("loaded scene AdvScene", story);
        Assert.Equal(("", @"お菓子の国に\n平和がもどりました。"), Page(p));
        Assert.Contains("int\tStory.st6_Start\t1", p.Prefs());
        p.Do(Skip);
        p.Do("wait 5");
        Assert.Equal("MapScene", Scene(p));
    }
}
