/*
 * Checks the rules of play by driving the game through a PlayerSession with typed commands (click,
 * tap, wait, drag, key) and reading the board back with BoardView. Stage scans stage numbers 2 to
 * 99 with a predicate over a level file's keyed lines. Play builds a save in which the stages
 * before the chosen one are cleared, then walks from the map into play. Each test drags chains and
 * compares board readings taken before and after. One clock test instead runs inside its own
 * application domain through InProcess, so it can call RestartTimer directly.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>Board play: chains, scoring, moves and time, winning and losing, on seeded boards reached from the title.</summary>
public class BoardTests
{
    /// <summary>
    /// Path prefix of the dialogs that the tests tap, or look for in the session's Show output.
    /// </summary>
    const string D = "Canvas/Dialog_Manager/";

    /// <summary>The first stage the map opens straight to its menu (not 1, a tenth, 15, a lock or a story stage) whose level file fits.</summary>
    static int Stage(Func<Func<string, string>, bool> fits) =>
        Enumerable.Range(2, 98).Where(n => n % 10 != 0 && n != 15 && n % 20 != 1).First(n => fits(key => Value(n, key)));

    /// <summary>
    /// Reads the file anew on every call, so each Value lookup reads the file again. A stage with
    /// no file throws here rather than being skipped.
    /// </summary>
    static string[] Level(int n) => File.ReadAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources/Levels/" + n + ".txt"));
    /// <summary>
    /// Takes the first line that starts with the key, drops the key and trims the rest: a line
    /// "LIMIT 0/25" with key "LIMIT" gives "0/25". A missing key gives the empty string, so a
    /// predicate comparing it simply fails.
    /// </summary>
    static string Value(int n, string key) => Level(n).FirstOrDefault(l => l.StartsWith(key))?.Substring(key.Length).Trim() ?? "";

    /// <summary>
    /// Limit kind "0" is the one these tests treat as moves: each chain takes one from Left.
    /// </summary>
    static int ScoreStage(string limit) => Stage(v => v("MODE") == "0" && v("LIMIT").StartsWith(limit + "/"));
    /// <summary>
    /// Limit kind "1" is the clock: the number after the slash is the seconds a time stage starts
    /// with, whatever its MODE.
    /// </summary>
    static int TimeStage() => Stage(v => v("LIMIT").StartsWith("1/"));

    /// <summary>From the title through the map and the stage's menu into play, on a save holding the stages before it cleared and the given int prefs.</summary>
    static PlayerSession Play(int stage, params string[] prefs)
    {
        // The earlier stages are saved as cleared so the map lets this stage be clicked, and the
        // extra prefs come after them. The first-gift flag is set as taken, as InProcess.InMap
        // also does before reaching the map.
        var p = PlayerSession.ToMap("--seed 3", PlayerSession.SaveWith(PlayerSession.Cleared(stage - 1).Concat(prefs).Concat(new[] { "ItemGet.FirstGame0001=1" }).ToArray()));
        p.Do("click LevelsMap/Stage" + stage);
        // Gives the stage's menu dialog time to open before its start button is tapped.
        p.Do("wait 1");
        p.Do("tap " + D + "Dialog_MenuPlay(Clone)/Image/Btn_Start");
        // Polls for Playing at most 20 times, half a second apart (about ten seconds). If play
        // never starts, the session is still returned and the test's own asserts fail on the
        // state.
        for (int i = 0; i < 20 && BoardView.Read(p).State != "Playing"; i++) p.Do("wait 0.5");
        return p;
    }

    /// <summary>
    /// Three pieces score 300, which is 100 each with no combo bonus, because the bonus only counts
    /// pieces past three.
    /// </summary>
    [Fact]
    public void AChainOfThreeTouchingPiecesOfOneColourIsRemovedScoresAndSpendsOneMove()
    {
        using var p = Play(ScoreStage("0"));
        var before = BoardView.Read(p);
        // With no value function every path is worth 0, so the first three-long path found is
        // kept; a tie only replaces it with a longer path, and none can be longer than three.
        p.Do(BoardView.Drag(before.Chain(3, 3)));
        // Lets the removal and the refill finish before the board is read again.
        p.Do("wait 2");
        var after = BoardView.Read(p);
        Assert.Equal(300, after.Score);
        Assert.Equal(before.Left - 1, after.Left);
        Assert.Equal("Playing", after.State);
        // Pieces joins every cell's text, so a change anywhere on the board makes the two strings
        // differ.
        Assert.NotEqual(before.Pieces, after.Pieces);
    }

    [Fact]
    public void AChainOfTwoOrOfTwoColoursDoesNothing()
    {
        using var p = Play(ScoreStage("0"));
        var before = BoardView.Read(p);
        // The first path of exactly two touching pieces of one colour, which is one piece short of
        // a chain.
        var two = before.Chain(2, 2);
        // A neighbour of the second piece that holds a piece (colour 0 or more) of a different
        // colour. The three-long path still touches throughout but mixes colours. First throws if
        // no such neighbour exists.
        var other = BoardView.Around(two[1].c, two[1].r).First(n => before.Colour(n) >= 0 && before.Colour(n) != before.Colour(two[1]));
        p.Do(BoardView.Drag(two));
        p.Do("wait 2");
        p.Do(BoardView.Drag(two.Concat(new[] { other })));
        p.Do("wait 2");
        var after = BoardView.Read(p);
        // One tuple assert covers score, moves and cells together. The score is 0 because nothing
        // has been removed on this fresh stage.
        Assert.Equal((0, before.Left, before.Pieces), (after.Score, after.Left, after.Pieces));
    }

    [Fact]
    public void ATimeStageLosesASecondASecondOnlyWhilePlaying()
    {
        // The stage is kept so that its LIMIT can be read back below.
        int stage = TimeStage();
        using var p = Play(stage);
        // The seconds of the board's slide and the goal banner are not counted.
        var start = BoardView.Read(p);
        // With a limit of "1/60", for example, the clock must read 60 or 59 when play starts.
        Assert.InRange(int.Parse(Value(stage, "LIMIT").Split('/')[1]) - start.Left, 0, 1);
        p.Do("wait 5");
        var later = BoardView.Read(p);
        // Five seconds waited; 4 or 5 are allowed because a tick can fall on either side of the
        // wait.
        Assert.InRange(start.Left - later.Left, 4, 5);
        // While a chain is resolved the clock stands.
        p.Do(BoardView.Drag(later.Chain(3, 3)));
        // Read with no wait, so the board is caught while the chain is still being resolved.
        var resolving = BoardView.Read(p);
        p.Do("wait 0.5");
        Assert.Equal(resolving.Left, BoardView.Read(p).Left);
    }

    /// <summary>The clock restarted while it runs (as the retry dialog's extra seconds may) still takes a second a second.</summary>
    [Fact]
    public void ATimeStagesClockRestartedWhileRunningTakesASecondASecond() => InProcess.Run(() =>
    {
        // Nothing here passes through the title or the map, so the stage number goes into the
        // thisStageLevel pref before GameScene loads.
        UnityEngine.PlayerPrefs.SetInt("thisStageLevel", TimeStage());
        UnityEngine.SceneManagement.SceneManager.LoadScene("GameScene");
        // Eight seconds puts the test past the start of play, so the clock is already running when
        // it is restarted.
        InProcess.Do("wait 8");
        LevelManager.THIS.RestartTimer();
        // Limit is read right after the restart. A clock falling faster than a second a second
        // would leave the five-second drop outside 4 to 5.
        int left = SingletonMB<GameControl>.Instance.Limit;
        InProcess.Do("wait 5");
        Assert.InRange(left - SingletonMB<GameControl>.Instance.Limit, 4, 5);
    });

    [Fact]
    public void PauseStopsTheClockAndEscapeOpensIt()
    {
        using var p = Play(TimeStage());
        p.Do("tap Canvas/Pause");
        var paused = BoardView.Read(p);
        // Pausing changes the board's state as well as opening the dialog.
        Assert.Equal("Pause", paused.State);
        Assert.Contains("dialogs: Dialog_Pause(Clone)", p.Show());
        // Five seconds in pause must not move the clock at all.
        p.Do("wait 5");
        Assert.Equal(paused.Left, BoardView.Read(p).Left);
        p.Do("tap " + D + "Dialog_Pause(Clone)/Image/Btn_Resume");
        p.Do("wait 3");
        var resumed = BoardView.Read(p);
        Assert.Equal("Playing", resumed.State);
        // Three seconds after resuming, the clock must have moved again.
        Assert.True(resumed.Left < paused.Left);
        // Escape with the game running opens the same pause dialog that the button does.
        p.Do("key Escape");
        p.Do("wait 1");
        Assert.Contains("dialogs: Dialog_Pause(Clone)", p.Show());
    }

    [Fact]
    public void AScoreStagePlayedToItsGoalSavesStarsAndBestAndItsCompleteDialogGoesOnToTheMap()
    {
        int stage = ScoreStage("0");
        using var p = Play(stage);
        var b = BoardView.Read(p);
        // Capped at 40 moves. The loop ends as soon as the state leaves Playing, whether by
        // reaching the goal or not.
        for (int i = 0; i < 40 && b.State == "Playing"; i++)
        {
            // Up to five pieces. Ties go to the longer path, so a five-long chain is taken
            // whenever one exists, which speeds the climb to the goal.
            p.Do(BoardView.Drag(b.Chain(3, 5)));
            p.Do("wait 3");
            b = BoardView.Read(p);
            // Stars only go up, one for each star score reached.
            Assert.Equal(b.StarScores.Count(s => b.Score >= s), b.Stars);
        }
        // Reaching the goal first shows PreWinAnimations; Win comes only once the complete dialog
        // is up.
        Assert.Equal("PreWinAnimations", b.State);
        // Waits up to 30 seconds for the complete dialog, then two more so the state can settle on
        // Win.
        for (int i = 0; i < 30 && !p.Show().Contains("Dialog_Complete"); i++) p.Do("wait 1");
        p.Do("wait 2");
        b = BoardView.Read(p);
        Assert.Equal("Win", b.State);
        // Lines are split and stripped of '\r', so Contains compares whole lines.
        var lines = p.Show().Split('\n').Select(l => l.TrimEnd('\r')).ToList();
        var done = D + "Dialog_Complete(Clone)/Image/";
        Assert.Contains("text " + done + "Stage/StageLevel: " + stage, lines);
        // Best equals this score because the save holds no earlier score for the stage.
        Assert.Contains("text " + done + "BestScore: " + b.Score, lines);
        Assert.Contains("text " + done + "Score: " + b.Score, lines);
        // Next leads to SaveScene first; its button then goes on to the map.
        p.Do("tap " + done + "Btn_Next");
        p.Do("wait 5");
        Assert.Contains("scene: SaveScene", p.Show());
        p.Do("tap Canvas/Button");
        p.Do("wait 5");
        Assert.Contains("scene: MapScene", p.Show());
        var prefs = p.Prefs();
        // Prefs lines are type, key and value separated by tabs, with the stage padded to three
        // digits: stage 7 gives Level.007.StarsCount.
        Assert.Contains(string.Format("int\tLevel.{0:000}.StarsCount\t{1}", stage, b.Stars), prefs);
        Assert.Contains(string.Format("int\tLevel.{0:000}.Complete\t1", stage), prefs);
        Assert.Contains(string.Format("int\tLevel.{0:000}.HiScore\t{1}", stage, b.Score), prefs);
    }

    [Fact]
    public void RunningOutOfMovesOpensRetryWhereFiveMovesForCoinsResumeAndDecliningOpensFailed()
    {
        // A BLOCKS stage played with chains that never touch a block square never reaches its goal.
        int stage = Stage(v => v("MODE") == "3" && v("LIMIT").StartsWith("0/"));
        // Digit-led lines of the level file, split on spaces, so grid[r][c] is the cell text at
        // column c and row r, as BoardView numbers squares.
        var grid = Level(stage).Where(l => char.IsDigit(l[0])).Select(l => l.Split(' ')).ToArray();
        // Twenty coins, enough for one purchase of moves on the retry dialog.
        using var p = Play(stage, "Index.000.GameCoin=20");
        var retry = D + "Dialog_Retry(Clone)/Image/";
        void PlayOut()
        {
            // The board is read again after each move, for at most 40 moves, until play stops.
            for (var (b, i) = (BoardView.Read(p), 0); i < 40 && b.State == "Playing"; b = BoardView.Read(p), i++)
            {
                // A path worth 0 stays wholly on squares whose cell starts with '1'; any other
                // path is worth -1 and ruled out. If no such path exists, Chain gives null and any
                // three-chain is played instead.
                p.Do(BoardView.Drag(b.Chain(3, 3, path => path.All(x => grid[x.r][x.c][0] == '1') ? 0 : -1) ?? b.Chain(3, 3)));
                p.Do("wait 2");
            }
            // Losing on moves means zero moves left and GameOver, with the retry dialog's buy
            // button shown a second later.
            Assert.Equal((0, "GameOver"), (BoardView.Read(p).Left, BoardView.Read(p).State));
            p.Do("wait 1");
            Assert.Contains("button " + retry + "ExItemShop/Button", p.Show());
        }
        PlayOut();
        p.Do("tap " + retry + "ExItemShop/Button");
        // Buying the moves takes 9 coins: 20 goes to 11.
        Assert.Contains("int\tIndex.000.GameCoin\t11", p.Prefs());
        p.Do("tap " + retry + "GetItem/Btn_Restart");
        p.Do("wait 1");
        // Restarting from the retry dialog adds exactly five moves and resumes play.
        Assert.Equal((5, "Playing"), (BoardView.Read(p).Left, BoardView.Read(p).State));
        // Marks the log's length, so that only what the second loss logs is searched below.
        int before = p.Log.Length;
        PlayOut();
        Assert.Contains("[Ads] interstitial", p.Log.ToString(before, p.Log.Length - before));    // the ad list's row for OnLose
        // Declining the offer opens the failed dialog in place of retry.
        p.Do("tap " + retry + "ExItemShop/Btn_No");
        p.Do("wait 2");
        var score = BoardView.Read(p).Score;
        var lines = p.Show().Split('\n').Select(l => l.TrimEnd('\r')).ToList();
        Assert.Contains("dialogs: Dialog_Failed(Clone)", lines);
        Assert.Contains("text " + D + "Dialog_Failed(Clone)/Image/Score: " + score, lines);
        // Best is 0 because this stage was never won on the save.
        Assert.Contains("text " + D + "Dialog_Failed(Clone)/Image/BestScore: 0", lines);
    }

    [Fact]
    public void AfterAPauseWithoutAMoveAHintShowsTouchingPiecesOfOneColour()
    {
        using var p = Play(ScoreStage("0"));
        // No hint is shown as play starts.
        Assert.DoesNotContain("?", BoardView.Read(p).Pieces);
        // Six seconds without a move lets the hint appear.
        p.Do("wait 6");
        var b = BoardView.Read(p);
        // A hinted cell is marked by a trailing '?'. Colour reads only the leading digits, so the
        // mark leaves the colour readable.
        var hint = b.All.Where(s => b[s].EndsWith("?")).ToList();
        Assert.True(hint.Count >= 3);
        Assert.Single(hint.Select(s => b.Colour(s)).Distinct());
        // Each hinted square touches at least one other hinted square.
        Assert.All(hint, s => Assert.Contains(BoardView.Around(s.c, s.r), hint.Contains));
    }

    [Fact]
    public void LongerChainsEarnTheComboBonusOnEachPiece()
    {
        using var p = Play(ScoreStage("0"));
        var b = BoardView.Read(p);
        // Takes a five-long chain if one exists, otherwise a four-long one; null would fail at
        // Drag.
        var chain = b.Chain(4, 5);
        p.Do(BoardView.Drag(chain));
        p.Do("wait 3");
        // scoreForItem 100, plus scoreForCombo 10 for each piece past three, on every piece.
        Assert.Equal(chain.Count * (100 + 10 * (chain.Count - 3)), BoardView.Read(p).Score);
    }
}
