using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>Board play: chains, scoring, moves and time, winning and losing, on seeded boards reached from the title.</summary>
public class BoardTests
{
    const string D = "Canvas/Dialog_Manager/";

    /// <summary>The first stage the map opens straight to its menu (not 1, a tenth, 15, a lock or a story stage) whose level file fits.</summary>
    static int Stage(Func<Func<string, string>, bool> fits) =>
        Enumerable.Range(2, 98).Where(n => n % 10 != 0 && n != 15 && n % 20 != 1).First(n => fits(key => Value(n, key)));

    static string[] Level(int n) => File.ReadAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources/Levels/" + n + ".txt"));
    static string Value(int n, string key) => Level(n).FirstOrDefault(l => l.StartsWith(key))?.Substring(key.Length).Trim() ?? "";

    static int ScoreStage(string limit) => Stage(v => v("MODE") == "0" && v("LIMIT").StartsWith(limit + "/"));
    static int TimeStage() => Stage(v => v("LIMIT").StartsWith("1/"));

    /// <summary>From the title through the map and the stage's menu into play, on a save holding the given int prefs.</summary>
    static PlayerSession Play(int stage, params string[] prefs)
    {
        var dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        File.WriteAllLines(Path.Combine(dir, "PlayerPrefs.txt"), prefs.Concat(new[] { "ItemGet.FirstGame0001=1" }).Select(p => "int\t" + p.Replace("=", "\t")));
        var p = new PlayerSession("--seed 3", dir);
        p.Do("wait 2");
        p.Do("tap Canvas/Start");
        p.Do("wait 5");
        p.Do("click LevelsMap/Stage" + stage);
        p.Do("wait 1");
        p.Do("tap " + D + "Dialog_MenuPlay(Clone)/Image/Btn_Start");
        for (int i = 0; i < 20 && Board.Read(p).State != "Playing"; i++) p.Do("wait 0.5");
        return p;
    }

    /// <summary>The `board` command's output: the header's numbers and each square's cell.</summary>
    sealed class Board
    {
        public int Cols, Rows, Left, Score, Stars;
        public int[] StarScores;
        public string Limit, State;
        public string[,] Cells;

        public static Board Read(PlayerSession p)
        {
            var lines = p.Do("board").Split('\n').Select(l => l.TrimEnd('\r')).ToList();
            int at = lines.FindIndex(l => l.StartsWith("board "));
            if (at < 0) return new Board { State = "none" };
            var m = Regex.Match(lines[at], @"^board (\d+)x(\d+), (\w+) left (-?\d+), score (\d+), stars (\d+) \((\d+)/(\d+)/(\d+)\), state (\w+)");
            Assert.True(m.Success, lines[at]);
            int G(int i) => int.Parse(m.Groups[i].Value);
            var b = new Board { Cols = G(1), Rows = G(2), Limit = m.Groups[3].Value, Left = G(4), Score = G(5), Stars = G(6),
                StarScores = new[] { G(7), G(8), G(9) }, State = m.Groups[10].Value };
            b.Cells = new string[b.Cols, b.Rows];
            for (int r = 0; r < b.Rows; r++)
            {
                var cells = lines[at + 2 + r].Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                for (int c = 0; c < b.Cols; c++) b.Cells[c, r] = cells[c + 1];
            }
            return b;
        }

        /// <summary>The piece's colour, or -1 for no piece.</summary>
        public int Colour(int c, int r) =>
            c < 0 || r < 0 || c >= Cols || r >= Rows || !char.IsDigit(Cells[c, r][0]) ? -1 : int.Parse(Regex.Match(Cells[c, r], @"^\d+").Value);

        /// <summary>The squares that touch (c, r) on the hex layout: odd columns sit half a square lower.</summary>
        public static IEnumerable<(int c, int r)> Around(int c, int r)
        {
            int d = c % 2 == 1 ? 1 : -1;
            return new[] { (c, r - 1), (c, r + 1), (c - 1, r), (c + 1, r), (c - 1, r + d), (c + 1, r + d) };
        }

        /// <summary>A path of touching pieces of one colour on squares that fit, the longest up to max squares, at least min; null if none.</summary>
        public List<(int c, int r)> Chain(int min, int max, Func<int, int, bool> fits = null)
        {
            List<(int c, int r)> best = null;
            void Walk(List<(int c, int r)> path)
            {
                if (best == null && path.Count >= min || best != null && path.Count > best.Count) best = path.ToList();
                if (path.Count == max) return;
                var (c, r) = path.Last();
                foreach (var n in Around(c, r))
                    if (Colour(n.c, n.r) == Colour(c, r) && !path.Contains(n) && (fits == null || fits(n.c, n.r))) { path.Add(n); Walk(path); path.RemoveAt(path.Count - 1); }
            }
            for (int c = 0; c < Cols; c++)
                for (int r = 0; r < Rows; r++)
                    if (Colour(c, r) >= 0 && (fits == null || fits(c, r))) Walk(new List<(int c, int r)> { (c, r) });
            return best;
        }

        public string Pieces => string.Join(" ", Cells.Cast<string>());
    }

    static string Drag(IEnumerable<(int c, int r)> path) => "drag " + string.Join(" ", path.Select(s => s.c + "," + s.r));

    static string Prefs(PlayerSession p) => File.ReadAllText(Path.Combine(p.DataDir, "PlayerPrefs.txt"));

    [Fact]
    public void AChainOfThreeTouchingPiecesOfOneColourIsRemovedScoresAndSpendsOneMove()
    {
        using var p = Play(ScoreStage("0"));
        var before = Board.Read(p);
        p.Do(Drag(before.Chain(3, 3)));
        p.Do("wait 2");
        var after = Board.Read(p);
        Assert.Equal(300, after.Score);
        Assert.Equal(before.Left - 1, after.Left);
        Assert.Equal("Playing", after.State);
        Assert.NotEqual(before.Pieces, after.Pieces);
    }

    [Fact]
    public void AChainOfTwoOrOfTwoColoursDoesNothing()
    {
        using var p = Play(ScoreStage("0"));
        var before = Board.Read(p);
        var two = before.Chain(2, 2);
        var other = Board.Around(two[1].c, two[1].r).First(n => before.Colour(n.c, n.r) >= 0 && before.Colour(n.c, n.r) != before.Colour(two[1].c, two[1].r));
        p.Do(Drag(two));
        p.Do("wait 2");
        p.Do(Drag(two.Concat(new[] { other })));
        p.Do("wait 2");
        var after = Board.Read(p);
        Assert.Equal((0, before.Left, before.Pieces), (after.Score, after.Left, after.Pieces));
    }

    [Fact]
    public void ATimeStageLosesASecondASecondOnlyWhilePlaying()
    {
        int stage = TimeStage();
        using var p = Play(stage);
        // The seconds of the board's slide and the goal banner are not counted.
        var start = Board.Read(p);
        Assert.InRange(int.Parse(Value(stage, "LIMIT").Split('/')[1]) - start.Left, 0, 1);
        p.Do("wait 5");
        var later = Board.Read(p);
        Assert.InRange(start.Left - later.Left, 4, 5);
        // While a chain is resolved the clock stands.
        p.Do(Drag(later.Chain(3, 3)));
        var resolving = Board.Read(p);
        p.Do("wait 0.5");
        Assert.Equal(resolving.Left, Board.Read(p).Left);
    }

    [Fact]
    public void PauseStopsTheClockAndEscapeOpensIt()
    {
        using var p = Play(TimeStage());
        p.Do("tap Canvas/Pause");
        var paused = Board.Read(p);
        Assert.Equal("Pause", paused.State);
        Assert.Contains("dialogs: Dialog_Pause(Clone)", p.Show());
        p.Do("wait 5");
        Assert.Equal(paused.Left, Board.Read(p).Left);
        p.Do("tap " + D + "Dialog_Pause(Clone)/Image/Btn_Resume");
        p.Do("wait 3");
        var resumed = Board.Read(p);
        Assert.Equal("Playing", resumed.State);
        Assert.True(resumed.Left < paused.Left);
        p.Do("key Escape");
        p.Do("wait 1");
        Assert.Contains("dialogs: Dialog_Pause(Clone)", p.Show());
    }

    [Fact]
    public void AScoreStagePlayedToItsGoalSavesStarsAndBestAndItsCompleteDialogGoesOnToTheMap()
    {
        int stage = ScoreStage("0");
        using var p = Play(stage);
        var b = Board.Read(p);
        for (int i = 0; i < 40 && b.State == "Playing"; i++)
        {
            p.Do(Drag(b.Chain(3, 5)));
            p.Do("wait 3");
            b = Board.Read(p);
            // Stars only go up, one for each star score reached.
            Assert.Equal(b.StarScores.Count(s => b.Score >= s), b.Stars);
        }
        Assert.Equal("PreWinAnimations", b.State);
        for (int i = 0; i < 30 && !p.Show().Contains("Dialog_Complete"); i++) p.Do("wait 1");
        p.Do("wait 2");
        b = Board.Read(p);
        Assert.Equal("Win", b.State);
        var lines = p.Show().Split('\n').Select(l => l.TrimEnd('\r')).ToList();
        var done = D + "Dialog_Complete(Clone)/Image/";
        Assert.Contains("text " + done + "Stage/StageLevel: " + stage, lines);
        Assert.Contains("text " + done + "BestScore: " + b.Score, lines);
        Assert.Contains("text " + done + "Score: " + b.Score, lines);
        p.Do("tap " + done + "Btn_Next");
        p.Do("wait 5");
        Assert.Contains("scene: SaveScene", p.Show());
        p.Do("tap Canvas/Button");
        p.Do("wait 5");
        Assert.Contains("scene: MapScene", p.Show());
        var prefs = Prefs(p);
        Assert.Contains(string.Format("int\tLevel.{0:000}.StarsCount\t{1}", stage, b.Stars), prefs);
        Assert.Contains(string.Format("int\tLevel.{0:000}.Complete\t1", stage), prefs);
        Assert.Contains(string.Format("int\tLevel.{0:000}.HiScore\t{1}", stage, b.Score), prefs);
    }

    [Fact]
    public void RunningOutOfMovesOpensRetryWhereFiveMovesForCoinsResumeAndDecliningOpensFailed()
    {
        // A BLOCKS stage played with chains that never touch a block square never reaches its goal.
        int stage = Stage(v => v("MODE") == "3" && v("LIMIT").StartsWith("0/"));
        var grid = Level(stage).Where(l => char.IsDigit(l[0])).Select(l => l.Split(' ')).ToArray();
        using var p = Play(stage, "Index.000.GameCoin=20");
        var retry = D + "Dialog_Retry(Clone)/Image/";
        void PlayOut()
        {
            for (var (b, i) = (Board.Read(p), 0); i < 40 && b.State == "Playing"; b = Board.Read(p), i++)
            {
                p.Do(Drag(b.Chain(3, 3, (c, r) => grid[r][c][0] == '1') ?? b.Chain(3, 3)));
                p.Do("wait 2");
            }
            Assert.Equal((0, "GameOver"), (Board.Read(p).Left, Board.Read(p).State));
            p.Do("wait 1");
            Assert.Contains("button " + retry + "ExItemShop/Button", p.Show());
        }
        PlayOut();
        p.Do("tap " + retry + "ExItemShop/Button");
        Assert.Contains("int\tIndex.000.GameCoin\t11", Prefs(p));
        p.Do("tap " + retry + "GetItem/Btn_Restart");
        p.Do("wait 1");
        Assert.Equal((5, "Playing"), (Board.Read(p).Left, Board.Read(p).State));
        int before = p.Log.Length;
        PlayOut();
        Assert.Contains("[Ads] interstitial", p.Log.ToString(before, p.Log.Length - before));    // the ad list's row for OnLose
        p.Do("tap " + retry + "ExItemShop/Btn_No");
        p.Do("wait 2");
        var score = Board.Read(p).Score;
        var lines = p.Show().Split('\n').Select(l => l.TrimEnd('\r')).ToList();
        Assert.Contains("dialogs: Dialog_Failed(Clone)", lines);
        Assert.Contains("text " + D + "Dialog_Failed(Clone)/Image/Score: " + score, lines);
        Assert.Contains("text " + D + "Dialog_Failed(Clone)/Image/BestScore: 0", lines);
    }

    [Fact]
    public void AfterAPauseWithoutAMoveAHintShowsTouchingPiecesOfOneColour()
    {
        using var p = Play(ScoreStage("0"));
        Assert.DoesNotContain("?", Board.Read(p).Pieces);
        p.Do("wait 6");
        var b = Board.Read(p);
        var hint = Enumerable.Range(0, b.Cols).SelectMany(c => Enumerable.Range(0, b.Rows).Select(r => (c, r))).Where(s => b.Cells[s.c, s.r].EndsWith("?")).ToList();
        Assert.True(hint.Count >= 3);
        Assert.Single(hint.Select(s => b.Colour(s.c, s.r)).Distinct());
        Assert.All(hint, s => Assert.Contains(Board.Around(s.c, s.r), hint.Contains));
    }

    [Fact]
    public void LongerChainsEarnTheComboBonusOnEachPiece()
    {
        using var p = Play(ScoreStage("0"));
        var b = Board.Read(p);
        var chain = b.Chain(4, 5);
        p.Do(Drag(chain));
        p.Do("wait 3");
        // scoreForItem 100, plus scoreForCombo 10 for each piece past three, on every piece.
        Assert.Equal(chain.Count * (100 + 10 * (chain.Count - 3)), Board.Read(p).Score);
    }
}
