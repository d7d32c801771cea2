/*
 * End-to-end checks of the stage map, run against a separate player process through PlayerSession,
 * plus one in-process check through InProcess. Each test builds a save folder from "key=value"
 * prefs and boots the player onto the map. It then types clicks, taps, waits and swipes, and
 * asserts on the text that "show" prints, on dialog names, and on the saved prefs file.
 * Cleared(last, stars) spreads a star total over stages 1 to last, so a test can set the exact
 * stars a lock compares against.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using static PlayerSession;

/// <summary>The map: stages with their stars, the dialogs a stage opens before play, stage locks, moving the map.</summary>
public class MapTests
{
    /// <summary>
    /// NoGift marks the first-visit coin gift as already given, so its dialog does not cover the
    /// map; HelpSeen skips stage 1's help dialog.
    /// </summary>
    const string NoGift = "ItemGet.FirstGame0001=1", HelpSeen = "FastHelp.0001=1";
    const string D = "Canvas/Dialog_Manager/";
    const string Menu = D + "Dialog_MenuPlay(Clone)/", Lock = D + "Dialog_StageLock(Clone)/Image/";

    /// <summary>Starts the player on a save holding the given int prefs ("key=value") and goes from the title to the map.</summary>
    static PlayerSession Map(params string[] prefs) => PlayerSession.ToMap("--seed 1", PlayerSession.SaveWith(prefs));

    static (float x, float y, float size) Camera(PlayerSession p)
    {
        // The number groups accept a sign and a decimal point, and the size group takes no sign.
        // Parsing with the invariant culture keeps '.' as the decimal separator whatever the
        // machine's locale is.
        var m = Regex.Match(p.Show(), @"camera: ([-\d.]+),([-\d.]+) size ([\d.]+)");
        Assert.True(m.Success);
        return (float.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture), float.Parse(m.Groups[2].Value, CultureInfo.InvariantCulture),
            float.Parse(m.Groups[3].Value, CultureInfo.InvariantCulture));
    }

    [Fact]
    public void MapShowsTheStarsAndClearMarkSavedForEachStage()
    {
        // Stage 2 is saved with two stars and a clear mark, while stage 3 has three stars but no
        // Complete pref. So the map draws the Clear mark only from Complete and the stars only
        // from StarsCount. The marker sits on stage 1 because no thisStageLevel is saved.
        using var p = Map(NoGift, "Level.002.StarsCount=2", "Level.002.Complete=1", "Level.003.StarsCount=3");
        var lines = Lines(p.Show());
        Assert.Contains("clickable LevelsMap/Stage1 Marker", lines);
        Assert.Contains("clickable LevelsMap/Stage2 Star1 Star2 Clear", lines);
        Assert.Contains("clickable LevelsMap/Stage3 Star1 Star2 Star3", lines);
        Assert.Contains("clickable LevelsMap/Stage4", lines);
    }

    [Fact]
    public void ClickingStage2OpensTheMenuWithItsGoalModeAndBestScore()
    {
        // Cleared(1) gives stage 1 three stars (300 - 1 = 299, capped at 2, plus 1), so stage 2 is
        // open with no lock.
        using var p = Map(PlayerSession.Cleared(1).Concat(new[] { NoGift, "Level.002.HiScore=1234" }).ToArray());
        p.Do("click LevelsMap/Stage2");
        p.Do("wait 1");
        var level = File.ReadAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources/Levels/2.txt"));
        // A LIMIT value that starts with "0" is taken as a move-limited stage; any other value is
        // taken as time-limited. The expected mode label follows from that.
        bool moves = level.First(l => l.StartsWith("LIMIT")).Substring(5).Trim().StartsWith("0");
        var lines = Lines(p.Show());
        Assert.Contains("dialogs: Dialog_MenuPlay(Clone)", lines);
        Assert.Contains("text " + Menu + "Image/Stage/StageLevel: 2", lines);
        Assert.Contains("text " + Menu + "Image/BestScore: 1234", lines);
        Assert.Contains("text " + Menu + (moves ? "Image/GameMode/Move: 手数制限" : "Image/GameMode/Time: 時間制限"), lines);
        Assert.DoesNotContain(lines, l => l.StartsWith("text " + Menu + (moves ? "Image/GameMode/Time" : "Image/GameMode/Move")));
        // The goal count must read "x" followed by digits under one of the numbered Ingr slots;
        // which slot it is does not matter.
        Assert.Contains(lines, l => Regex.IsMatch(l, "^text " + Regex.Escape(Menu) + @"Image/TargetIngr/TargetIngr/Ingr\d/MapTarget: x\d+$"));

        // The goal icon opens its description, named after the stage's goal.
        var mode = int.Parse(level.First(l => l.StartsWith("MODE")).Substring(4).Trim());
        // MODE from the level file indexes this label array directly, so a MODE outside 0 to 5
        // throws here rather than failing an assertion.
        var goal = new[] { "目標スコア：", "アイテムの数：", "お菓子の数：", "チョコパネルの数：", "アイスパネルの耐久値：", "ボムの数：" }[mode];
        // Substring(7) drops the "button " prefix from the show line, which leaves the path that
        // tap expects.
        p.Do("tap " + lines.First(l => l.StartsWith("button " + Menu + "Image/TargetIngr/TargetIngr/Ingr")).Substring(7));
        Assert.Contains(Lines(p.Show()), l => l.StartsWith("text " + Menu + "TargetDetails/Image/Text: " + goal));
        // Opening the menu already writes the stage into thisStageLevel, before any start is
        // tapped.
        Assert.Contains("int\tthisStageLevel\t2", p.Prefs());
    }

    [Fact]
    public void Stage1FirstOpensHelpThenTheMenu()
    {
        // Without the FastHelp pref, the first click on stage 1 opens help in place of the menu.
        using var p = Map(NoGift);
        p.Do("click LevelsMap/Stage1");
        p.Do("wait 1");
        var help = D + "Dialog_Help(Clone)/Image/";
        var s = p.Show();
        Assert.Contains("dialogs: Dialog_Help(Clone)", s);
        // The help dialog's first page has no Back button; Back only shows after Next.
        Assert.DoesNotContain(help + "Btn_Back", s);
        p.Do("tap " + help + "Btn_Next");
        p.Do("wait 1");
        Assert.Contains("button " + help + "Btn_Back", p.Show());
        p.Do("tap " + help + "Btn_Close");
        p.Do("wait 1");
        // Once help is closed, a second click on the same stage reaches the menu.
        p.Do("click LevelsMap/Stage1");
        p.Do("wait 1");
        var lines = Lines(p.Show());
        Assert.Contains("dialogs: Dialog_MenuPlay(Clone)", lines);
        Assert.Contains("text " + Menu + "Image/Stage/StageLevel: 1", lines);
    }

    /// <summary>A help dialog kept under the dialog manager (not destroyed on close), closed on its second page, opens again on the first.</summary>
    [Fact]
    public void AKeptHelpDialogReopensOnItsFirstPage() => InProcess.Run(() =>
    {
        // InProcess.InMap presumably brings this in-process player to the map before the help
        // button is tapped.
        InProcess.InMap();
        InProcess.Do("tap Canvas/Btn_Help");
        var help = UnityEngine.Object.FindObjectOfType<Dialog_Help>();
        // Renaming drops "(Clone)" so that the tap paths below can reach the dialog. Clearing
        // DialogDestroyFlg keeps the same object alive after Close, so the reopened dialog is the
        // very instance checked at the end.
        help.name = "Dialog_Help";
        help.DialogDestroyFlg = false;
        foreach (var c in new[] { "wait 1", "tap " + D + "Dialog_Help/Image/Btn_Next", "wait 1", "tap " + D + "Dialog_Help/Image/Btn_Close", "wait 1", "tap Canvas/Btn_Help", "wait 1" })
            InProcess.Do(c);
        // A local x of 0 on MoveObj means the page strip has been put back on the first page.
        Assert.Equal(0f, help.MoveObj.transform.localPosition.x);
    });

    [Fact]
    public void Stage21StaysLockedBelow30StarsAndOpensWhenUnlockedWith30()
    {
        // Cleared(20, 29) yields 29 stars: stages 1 to 4 get 3 each (29 - 20 = 9, then 7, 5, 3),
        // stage 5 gets 2 (from 1), and stages 6 to 20 get 1 each, so 12 + 2 + 15 = 29.
        using (var p = Map(PlayerSession.Cleared(20, 29).Concat(new[] { NoGift }).ToArray()))
        {
            p.Do("click LevelsMap/Stage21");
            p.Do("wait 1");
            var lines = Lines(p.Show());
            Assert.Contains("text " + Lock + "Target/Count: x30", lines);
            Assert.Contains("text " + Lock + "NowStar/Count: 29", lines);
            // One star short of the 30 target, the lock dialog shows no Open button, and closing
            // it writes no StageRock pref.
            Assert.DoesNotContain("button " + Lock + "Btn_Open", lines);
            p.Do("tap " + Lock + "Btn_Close");
            p.Do("wait 1");
            Assert.Contains("dialogs: none", p.Show());
            Assert.DoesNotContain("StageRock", p.Prefs());
        }
        // Cleared(20, 30) gives 30 stars (five stages of 3, fifteen of 1). thisStageLevel=20 puts
        // the marker on stage 20, so the marker can then be seen moving to 21.
        using (var p = Map(PlayerSession.Cleared(20, 30).Concat(new[] { NoGift, "thisStageLevel=20" }).ToArray()))
        {
            p.Do("click LevelsMap/Stage21");
            p.Do("wait 1");
            var lines = Lines(p.Show());
            Assert.Contains("text " + Lock + "NowStar/Count: 30", lines);
            // With enough stars the dialog offers only Open, so the unlock cannot be declined
            // here.
            Assert.DoesNotContain("button " + Lock + "Btn_Close", lines);
            p.Do("tap " + Lock + "Btn_Open");
            Assert.Contains("int\tLevel.021.StageRock\t1", p.Prefs());
            // StageRock is saved as soon as Open is tapped, and input stays off until the unlock
            // transition ends and the menu opens.
            Assert.Contains("input: off", p.Show());
            p.Do("wait 1");
            lines = Lines(p.Show());
            Assert.Contains("text " + Menu + "Image/Stage/StageLevel: 21", lines);
            Assert.Contains("clickable LevelsMap/Stage21 Marker", lines);
        }
    }

    [Fact]
    public void AStageBehindAStageNotYetClearedOpensNothing()
    {
        using var p = Map(PlayerSession.Cleared(20, 29).Concat(new[] { NoGift }).ToArray());
        // Stage 21 is not cleared, so a click on stage 22 opens no dialog. Stage 21 itself still
        // answers with its lock.
        p.Do("click LevelsMap/Stage22");
        p.Do("wait 1");
        Assert.Contains("dialogs: none", p.Show());
        p.Do("click LevelsMap/Stage21");
        p.Do("wait 1");
        Assert.Contains("dialogs: Dialog_StageLock(Clone)", p.Show());
    }

    [Fact]
    public void TheMenusStartLoadsTheGameSceneOrTheStoryBeforeStage1()
    {
        using (var p = Map(PlayerSession.Cleared(1).Concat(new[] { NoGift }).ToArray()))
        {
            p.Do("click LevelsMap/Stage2");
            p.Do("wait 1");
            p.Do("tap " + Menu + "Image/Btn_Start");
            p.Do("wait 6");
            Assert.Contains("scene: GameScene", p.Show());
            Assert.Contains("int\tthisStageLevel\t2", p.Prefs());
        }
        // With help seen but no Story.st1_Start pref, starting stage 1 first plays the story scene
        // and saves that the story has been shown.
        using (var p = Map(NoGift, HelpSeen))
        {
            p.Do("click LevelsMap/Stage1");
            p.Do("wait 1");
            p.Do("tap " + Menu + "Image/Btn_Start");
            p.Do("wait 6");
            Assert.Contains("scene: AdvScene", p.Show());
            Assert.Contains("int\tStory.st1_Start\t1", p.Prefs());
        }
    }

    /// <summary>Drags the longest chain of one colour that `board` shows (hex neighbours as the board command describes).</summary>
    static void DragLongestChain(PlayerSession p)
    {
        // When the board shows no chain, nothing is dragged, and the caller just waits and tries
        // again.
        var best = BoardView.Read(p).Chain(3, 8);
        if (best != null) p.Do(BoardView.Drag(best));
    }

    [Fact]
    public void AfterAClearedStageTheMarkerWalksToTheNextStageAndItsMenuOpens()
    {
        using var p = Map(PlayerSession.Cleared(1).Concat(new[] { NoGift }).ToArray());
        p.Do("click LevelsMap/Stage2");
        p.Do("wait 1");
        p.Do("tap " + Menu + "Image/Btn_Start");
        p.Do("wait 8");
        // The test plays at most 20 drags toward the stage-clear dialog. If the stage is never
        // cleared, the later Next tap and the asserts fail.
        for (int i = 0; i < 20 && !p.Show().Contains("dialogs: Dialog_Complete(Clone)"); i++)
        {
            DragLongestChain(p);
            p.Do("wait 1");
        }
        p.Do("tap " + D + "Dialog_Complete(Clone)/Image/Btn_Next");
        p.Do("wait 6");
        // Canvas/Button is the button on the screen shown between the clear and the map; tapping
        // it returns to MapScene.
        p.Do("tap Canvas/Button");
        p.Do("wait 2");
        var lines = Lines(p.Show());
        Assert.Contains("scene: MapScene", lines);
        // Right after returning, the marker is still on stage 2, which now shows at least one star
        // and the Clear mark. Three seconds later it has walked to stage 3 and opened that stage's
        // menu.
        Assert.Contains(lines, l => l.StartsWith("clickable LevelsMap/Stage2 Star1") && l.EndsWith(" Clear Marker"));
        p.Do("wait 3");
        lines = Lines(p.Show());
        Assert.Contains("clickable LevelsMap/Stage3 Marker", lines);
        Assert.Contains("text " + Menu + "Image/Stage/StageLevel: 3", lines);
    }

    [Fact]
    public void EscapeOpensOneQuitDialogOnly()
    {
        using var p = Map(NoGift);
        // Two Escapes in a row still leave a single quit dialog, so a second press does not stack
        // a second dialog.
        p.Do("key Escape");
        p.Do("key Escape");
        p.Do("wait 1");
        Assert.Contains("dialogs: Dialog_Quit(Clone)", Lines(p.Show()));
        p.Do("tap " + D + "Dialog_Quit(Clone)/Image/Btn_Close");
        p.Do("wait 1");
        Assert.Contains("dialogs: none", p.Show());
    }

    [Fact]
    public void ASwipeMovesTheCameraButNeverPastBounds()
    {
        using var p = Map(NoGift);
        var start = Camera(p);
        p.Do("swipe 360,700 360,650 360,600 360,600");
        p.Do("wait 2");
        var moved = Camera(p);
        // The upward drag raises the camera by more than one unit, far enough that stage 1 drops
        // out of the clickable list.
        Assert.True(moved.y > start.y + 1);
        Assert.DoesNotContain("clickable LevelsMap/Stage1 ", p.Show());

        // Bounds: x -4..4, y -4..152.5; the view is size high and size * 2 * 720 / 1280 wide.
        for (int i = 0; i < 3; i++)
        {
            // Each swipe covers the whole screen height; three of them overshoot the top so the
            // clamp can be checked. The final repeated point ends each swipe on a still finger.
            p.Do("swipe 360,1200 360,600 360,0 360,0");
            p.Do("wait 2");
        }
        var top = Camera(p);
        // At the top the camera centre stops size below 152.5. For example, a size of 10 would
        // leave y at 142.5.
        Assert.Equal(152.5f - top.size, top.y, 2);
        for (int i = 0; i < 3; i++)
        {
            p.Do("swipe 360,0 360,600 360,1200 360,1200");
            p.Do("wait 2");
        }
        // At the bottom the centre stops size above -4.
        Assert.Equal(-4f + start.size, Camera(p).y, 2);

        // Zoomed in, the view pans further sideways but stops at the side of Bounds.
        p.Do("pinch 200 600");
        var zoomed = Camera(p);
        Assert.True(zoomed.size < start.size);
        p.Do("swipe 700,600 400,600 0,600 0,600");
        p.Do("wait 2");
        // The half-width is size * 720 / 1280, so the centre stops that far inside x = 4. For
        // example, a size of 4 gives a half-width of 2.25 and stops x at 1.75. A size over about
        // 7.1 would leave no room to pan at all.
        Assert.Equal(4f - zoomed.size * 720 / 1280, Camera(p).x, 2);
    }

    [Fact]
    public void LockThresholdsAre30_70_115_155Stars()
    {
        // Cleared(80, 114): stages 1 to 17 get 3 stars (34 down to 2), and stages 18 to 80 get 1,
        // so 51 + 63 = 114. The StageRock pref unlocks stage 21 beforehand, so the 30-star lock
        // does not get in the way.
        using var p = Map(PlayerSession.Cleared(80, 114).Concat(new[] { NoGift, "Level.021.StageRock=1" }).ToArray());
        p.Do("click LevelsMap/Stage41");
        p.Do("wait 1");
        var lines = Lines(p.Show());
        Assert.Contains("text " + Lock + "Target/Count: x70", lines);
        p.Do("tap " + Lock + "Btn_Open");
        p.Do("wait 1");
        Assert.Contains("text " + Menu + "Image/Stage/StageLevel: 41", p.Show());
        p.Do("tap " + Menu + "Image/Btn_Close");
        p.Do("wait 1");
        // Stage 61 needs 115 stars, one more than held, and stage 81 needs 155. Both show their
        // target with no Open button.
        foreach (var (stage, need) in new[] { (61, 115), (81, 155) })
        {
            p.Do("click LevelsMap/Stage" + stage);
            p.Do("wait 1");
            lines = Lines(p.Show());
            Assert.Contains("text " + Lock + "Target/Count: x" + need, lines);
            Assert.DoesNotContain("button " + Lock + "Btn_Open", lines);
            p.Do("tap " + Lock + "Btn_Close");
            p.Do("wait 1");
        }
        // An unlocked stage opens straight to its menu.
        p.Do("click LevelsMap/Stage21");
        p.Do("wait 1");
        Assert.Contains("dialogs: Dialog_MenuPlay(Clone)", p.Show());
    }

    [Fact]
    public void Stage15AsksForAReviewAndEveryTenthStageForAShareOnce_ThenTheQueuedMenuOpens()
    {
        // Cleared(29) gives every stage 1 to 29 three stars, so stages 15, 20 and 30 are all open.
        using var p = Map(PlayerSession.Cleared(29).Concat(new[] { NoGift }).ToArray());
        p.Do("click LevelsMap/Stage15");
        p.Do("wait 1");
        Assert.Contains("dialogs: Dialog_Review(Clone)", p.Show());
        p.Do("tap " + D + "Dialog_Review(Clone)/Image/Btn_Close");
        p.Do("wait 1");
        Assert.Contains("text " + Menu + "Image/Stage/StageLevel: 15", p.Show());
        p.Do("tap " + Menu + "Image/Btn_Close");
        p.Do("wait 1");
        // A second visit to stage 15 goes straight to the menu, so the review request is made only
        // once.
        p.Do("click LevelsMap/Stage15");
        p.Do("wait 1");
        Assert.Contains("dialogs: Dialog_MenuPlay(Clone)", p.Show());
        p.Do("tap " + Menu + "Image/Btn_Close");
        p.Do("wait 1");

        foreach (var stage in new[] { 20, 30 })
        {
            p.Do("click LevelsMap/Stage" + stage);
            p.Do("wait 1");
            Assert.Contains("dialogs: Dialog_SNS(Clone)", p.Show());
            p.Do("tap " + D + "Dialog_SNS(Clone)/Image/Btn_Close");
            p.Do("wait 1");
            Assert.Contains("text " + Menu + "Image/Stage/StageLevel: " + stage, p.Show());
            p.Do("tap " + Menu + "Image/Btn_Close");
            p.Do("wait 1");
        }
        // PushSNS20 records that stage 20's share request has been made. That is why the last
        // click on stage 20 opens the menu directly.
        Assert.Contains("int\tPushSNS20\t1", p.Prefs());
        p.Do("click LevelsMap/Stage20");
        p.Do("wait 1");
        Assert.Contains("dialogs: Dialog_MenuPlay(Clone)", p.Show());
    }

    [Fact]
    public void TheFirstVisitGives10CoinsAndAShareQueuesOneMoreCoinBeforeTheMenu()
    {
        string dir;
        // An empty save means no gift pref, so the player shows the first-visit gift dialog, and
        // the coin counter already reads 10. --debug enables the DebugManager buttons that open
        // every stage.
        using (var p = PlayerSession.ToMap("--seed 1 --debug", PlayerSession.SaveWith()))
        {
            dir = p.DataDir;
            var lines = Lines(p.Show());
            Assert.Contains("dialogs: Dialog_ItemGet_FirstGame(Clone)", lines);
            Assert.Contains("text Canvas/GUI_Coin: 10", lines);
            p.Do("tap " + D + "Dialog_ItemGet_FirstGame(Clone)/Image/Btn_Close");
            p.Do("wait 1");
            Assert.Contains("dialogs: none", p.Show());

            p.Do("tap DebugManager/Btn_Debug");
            p.Do("tap DebugManager/DebugView/Debug_StageALLOpen");
            p.Do("wait 3");
            p.Do("click LevelsMap/Stage10");
            p.Do("wait 1");
            p.Do("tap " + D + "Dialog_SNS(Clone)/Image/Btn_SNS");
            // Tapping share saves DialogEvent=1 at once. The following pause and resume stand for
            // leaving for the share sheet and coming back, and coming back grants the extra coin.
            Assert.Contains("int\tDialogEvent\t1", p.Prefs());
            p.Do("pause");
            p.Do("resume");
            p.Do("wait 1");
            lines = Lines(p.Show());
            Assert.Contains("dialogs: Dialog_ItemGet(Clone)", lines);
            Assert.Contains("text Canvas/GUI_Coin: 11", lines);
            p.Do("tap " + D + "Dialog_ItemGet(Clone)/Image/Btn_Close");
            p.Do("wait 1");
            // The coin dialog is queued ahead of stage 10's menu, which only opens after that
            // dialog is closed.
            Assert.Contains("text " + Menu + "Image/Stage/StageLevel: 10", p.Show());
        }
        // The gift comes once: the next visit opens no dialog.
        using var again = PlayerSession.ToMap("--seed 1", dir);
        // Booting again on the same data folder shows that both the gift flag and the 11 coins
        // were saved.
        var after = Lines(again.Show());
        Assert.Contains("dialogs: none", after);
        Assert.Contains("text Canvas/GUI_Coin: 11", after);
    }
}
