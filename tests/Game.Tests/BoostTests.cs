/*
 * Plays fixed stages (4, 7, 8, 9, 13, 22, 29, 34 and 54) through a PlayerSession and checks
 * obstacles, goal counters, special pieces and boosters. Play walks from the map into the stage,
 * tapping any menu buttons before Start, and then waits eight seconds. Cells reads squares out of
 * a stage's level file, and Text pulls a label's text from Show. Most tests keep their own tally
 * of what should be left, such as block layers or cage hits, taken from the level file and from
 * the chains played. They compare that tally with the goal counter or the board after each Move.
 * Chains are steered by Chain's value function, where a negative value rules a path out.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>Board obstacles, goals, special pieces and boosters, on seeded stages reached from the title.</summary>
public class BoostTests
{
    /// <summary>
    /// Menu is the path of the stage menu's buttons, which Play taps.
    /// </summary>
    const string D = "Canvas/Dialog_Manager/", Menu = D + "Dialog_MenuPlay(Clone)/Image/";

    /// <summary>From the title through the map and the stage's menu (tapping the given buttons there) into play, on a save holding the stages before it cleared and the given int prefs.</summary>
    static PlayerSession Play(int stage, string[] menu, params string[] prefs)
    {
        // The save is built as in BoardTests: earlier stages cleared, the extra prefs added, the
        // first gift taken.
        var s = PlayerSession.ToMap("--seed 3", PlayerSession.SaveWith(PlayerSession.Cleared(stage - 1).Concat(prefs).Concat(new[] { "ItemGet.FirstGame0001=1" }).ToArray()));
        // Click the stage, wait for its menu, then tap each requested menu button in order.
        foreach (var c in new[] { "click LevelsMap/Stage" + stage, "wait 1" }.Concat(menu.Select(b => "tap " + Menu + b)))
            s.Do(c);
        s.Do("tap " + Menu + "Btn_Start");
        // A fixed wait, not a poll for Playing, so every test starts after the start-of-play
        // sequence.
        s.Do("wait 8");
        return s;
    }

    /// <summary>The squares whose cell in the stage's level file fits.</summary>
    static List<(int c, int r)> Cells(int stage, Func<string, bool> fits) =>
        File.ReadAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources/Levels/" + stage + ".txt")).Where(l => char.IsDigit(l[0]))
            .SelectMany((l, r) => l.Split(' ').Select((cell, c) => (cell, c, r))).Where(x => fits(x.cell)).Select(x => (x.c, x.r)).ToList();

    /// <summary>
    /// Regex.Escape makes the "(Clone)" and dots of a path literal. A label missing from Show gives
    /// the empty string, because a failed match's group is empty. Trim drops a trailing '\r'.
    /// </summary>
    static string Text(PlayerSession p, string path) => Regex.Match(p.Show(), "text " + Regex.Escape(path) + ": (.*)").Groups[1].Value.Trim();

    /// <summary>
    /// Three seconds by default lets removal and refill finish before the next read.
    /// </summary>
    static void Move(PlayerSession p, IEnumerable<(int c, int r)> path, double wait = 3)
    {
        p.Do(BoardView.Drag(path));
        p.Do("wait " + wait);
    }

    [Fact]
    public void BlocksLoseALayerForEachPieceRemovedOnThemAndClearingThemWinsTheStage()
    {
        // Stage 29: single (2) and double (6) blocks under pieces.
        var layers = Cells(29, c => c[0] == '2' || c[0] == '6').ToDictionary(s => s, s => Cells(29, c => c[0] == '6').Contains(s) ? 2 : 1);
        // No menu buttons, so the board starts with no boosters applied.
        using var p = Play(29, new string[0]);
        var b = BoardView.Read(p);
        for (int i = 0; i < 25 && b.State == "Playing"; i++)
        {
            // The counter is "x" and the layers left: three single and two double blocks give
            // "x7".
            Assert.Equal("x" + layers.Values.Sum(), Text(p, "Canvas/Target/TargetBlocks/TargetBlocksCount"));
            // Worth the number of squares on the path that still have a layer, so the chain over
            // the most standing blocks is played.
            var chain = b.Chain(3, 5, path => path.Count(s => layers.TryGetValue(s, out int n) && n > 0));
            Move(p, chain);
            // Each chain square on a block loses one layer, down to 0 and no further.
            foreach (var s in chain.Where(layers.ContainsKey)) layers[s] = Math.Max(0, layers[s] - 1);
            b = BoardView.Read(p);
        }
        // Every layer gone coincides with the win sequence starting.
        Assert.Equal((0, "PreWinAnimations"), (layers.Values.Sum(), b.State));
    }

    [Fact]
    public void ACageHoldsItsPieceForItsHitsThenBreaksAndThePieceGoes()
    {
        // Stage 54: eight cages of CAGE 2 hits.
        var hits = Cells(54, c => c == "13").ToDictionary(s => s, s => 0);
        using var p = Play(54, new string[0]);
        // Stops as soon as any cage has taken its second hit.
        for (int i = 0; i < 20 && !hits.ContainsValue(2); i++)
        {
            var b = BoardView.Read(p);
            // Worth the number of unbroken cages on the path.
            var chain = b.Chain(3, 5, path => path.Count(s => hits.TryGetValue(s, out int h) && h < 2));
            Move(p, chain);
            var a = BoardView.Read(p);
            foreach (var s in chain.Where(s => hits.TryGetValue(s, out int h) && h < 2))
                if (++hits[s] == 1) Assert.Equal(b.Colour(s), a.Colour(s));
            // The counter's object name is used as it stands; it counts the cages with fewer than
            // two hits.
            Assert.Equal("x" + hits.Values.Count(h => h < 2), Text(p, "Canvas/Target/TargetCages/TargetCagessCount"));
        }
        Assert.Contains(2, hits.Values);
    }

    [Fact]
    public void ADoubleSolidBlockLosesALayerForEachPieceRemovedBesideItAndBreaksAtTheSecond()
    {
        // Stage 22: two double solid blocks (15) in the bottom row; a shovel takes the piece at (1,7), beside the first.
        var layers = Cells(22, c => c == "15").ToDictionary(s => s, s => 2);
        // One shovel held, which is enough for the single dig below.
        using var p = Play(22, new string[0], "GameItem.Shovel=1");
        p.Do("tap Canvas/Boosts/Shovel");
        // A tapped shovel is used by dragging onto a single square.
        Move(p, new[] { (1, 7) });
        // The dug piece counts as one piece removed beside the block at (2,7).
        layers[(2, 7)] = 1;
        for (int i = 0; i < 10 && !layers.ContainsValue(0); i++)
        {
            var b = BoardView.Read(p);
            // While the loop runs, both blocks still stand, and each reads "x" on the board.
            Assert.All(layers.Keys, k => Assert.Equal("x", b[k]));
            // Pieces beside the blocks first, then pieces low down.
            var chain = b.Chain(3, 5, path => path.Sum(s => 100 * layers.Keys.Count(k => BoardView.Around(s.c, s.r).Contains(k)) + s.r));
            Move(p, chain);
            // Each block loses one layer for every chain piece that touches it, down to 0.
            foreach (var k in layers.Keys.ToList()) layers[k] = Math.Max(0, layers[k] - chain.Count(s => BoardView.Around(s.c, s.r).Contains(k)));
        }
        var a = BoardView.Read(p);
        // A square reads "x" exactly while its tally is above zero.
        Assert.All(layers.Keys, k => Assert.Equal(layers[k] > 0, a[k] == "x"));
        Assert.Contains(0, layers.Values);
    }

    [Fact]
    public void AThrivingBlockSpreadsOverPiecesWhenNoneBesideItIsRemoved()
    {
        using var p = Play(34, new string[0]);
        var b = BoardView.Read(p);
        // At the start there is exactly one "x" square.
        Assert.Equal(1, b.All.Count(s => b[s] == "x"));
        for (int i = 0; i < 5; i++)
        {
            var x = b.All.Where(s => b[s] == "x").ToList();
            // Any path with a piece touching an "x" square is ruled out, so nothing beside the
            // spreading block is removed.
            Move(p, b.Chain(3, 3, path => path.Any(s => BoardView.Around(s.c, s.r).Any(x.Contains)) ? -1 : 0));
            b = BoardView.Read(p);
            // The count of "x" squares never drops.
            Assert.True(b.All.Count(s => b[s] == "x") >= x.Count);
        }
        Assert.True(b.All.Count(s => b[s] == "x") > 1);
    }

    [Fact]
    public void AnIngredientFallsToTheLowestSquareOfItsColumnAndIsCollectedThere()
    {
        // Stage 9: ingredients come in columns 1 and 5, whose bottom squares are none; the pieces under one are dug out.
        using var p = Play(9, new string[0], "GameItem.Shovel=9");
        var count = "Canvas/Target/TargetIngr/Ingr0/CountIngr";
        // Two ingredients are to be collected.
        Assert.Equal("x2", Text(p, count));
        // Digs column 1 one row lower each time, from row 1 down to row 6.
        for (int row = 1; row <= 6; row++)
        {
            var b = BoardView.Read(p);
            // The ingredient sits just above the square about to be dug, and (1,7) reads "#"
            // throughout.
            Assert.Equal(("i0", "#"), (b[(1, row - 1)], b[(1, 7)]));
            Assert.Equal("x2", Text(p, count));
            p.Do("tap Canvas/Boosts/Shovel");
            // Dropping the piece under it lets the ingredient fall one row.
            Move(p, new[] { (1, row) });
        }
        // After the sixth dig one ingredient has been collected, so the counter reads "x1".
        Assert.Equal("x1", Text(p, count));
    }

    [Fact]
    public void ABombRemovedCountsTowardTheGoalAndOneLeftLosesTheStageAfterItsTwelveMoves()
    {
        // Stage 7: two bombs with 12 moves each.
        using var p = Play(7, new string[0]);
        var b = BoardView.Read(p);
        // Worth the bombs on the path minus one. A path with no bomb scores -1 and is ruled out,
        // so the move removes at least one bomb.
        Move(p, b.Chain(3, 5, path => path.Count(s => b[s].EndsWith("b")) - 1));
        Assert.Equal("x1", Text(p, "Canvas/Target/TargetBombs/TargetBombssCount"));
        // Moves 2 to 12 avoid the bombs, so the bomb left goes unremoved.
        for (int move = 2; move <= 12; move++)
        {
            b = BoardView.Read(p);
            Assert.Equal("Playing", b.State);
            Move(p, b.Chain(3, 5, path => path.Any(s => b[s].EndsWith("b")) ? -1 : 0));
        }
        // After the twelfth move the stage is lost.
        Assert.Equal("GameOver", BoardView.Read(p).State);
        Assert.Contains("dialogs: Dialog_Retry(Clone)", p.Show());
    }

    [Fact]
    public void OutOfTimeWithOneStarButABombLeftLosesTheStage()
    {
        // Stage 13: three bombs in 90 seconds, one star at 1200.
        using var p = Play(13, new string[0]);
        // Unbounded: moves are played, away from bombs, until the score reaches 1200.
        for (var b = BoardView.Read(p); b.Score < 1200; b = BoardView.Read(p))
            Move(p, b.Chain(3, 5, path => path.Any(s => b[s].EndsWith("b")) ? -1 : 0));
        // Ninety seconds more runs out the clock whatever is left of it.
        p.Do("wait 90");
        Assert.Equal("GameOver", BoardView.Read(p).State);
    }

    [Fact]
    public void TheSixthPieceOfAChainGoesWithItAndItsFlowerStripesAPieceWhoseChainClearsTheLineOfItsLastPiece()
    {
        using var p = Play(4, new string[0]);
        var b = BoardView.Read(p);
        // Plays up to ten three-to-five chains until a six-long chain appears.
        for (int i = 0; i < 10 && b.Chain(6, 6) == null; i++)
        {
            Move(p, b.Chain(3, 5));
            b = BoardView.Read(p);
        }
        int score = b.Score;
        Move(p, b.Chain(6, 6));
        b = BoardView.Read(p);
        // All six go, with the combo bonus; the sixth's flower turns another piece striped.
        Assert.Equal(score + 6 * 130, b.Score);
        // Single throws unless exactly one piece is striped ("h" or "v").
        var striped = b.All.Single(s => b[s].EndsWith("h") || b[s].EndsWith("v"));
        for (int i = 0; i < 10 && b.Chain(3, 5, path => path.Contains(striped) ? 0 : -1) == null; i++)
        {
            // Avoids the striped piece and prefers pieces within one column of it, until a chain
            // through it exists.
            Move(p, b.Chain(3, 3, path => path.Contains(striped) ? -1 : path.Count(s => Math.Abs(s.c - striped.c) < 2)));
            b = BoardView.Read(p);
            striped = b.All.Single(s => b[s].EndsWith("h") || b[s].EndsWith("v"));
        }
        var chain = b.Chain(3, 5, path => path.Contains(striped) ? 0 : -1);
        // The row of the chain's last piece for "h", or its column for "v".
        var line = b.All.Where(s => b[striped].EndsWith("h") ? s.r == chain.Last().r : s.c == chain.Last().c);
        score = b.Score;
        Move(p, chain);
        // Each piece of the chain scores with its bonus, each other piece of the line 100.
        Assert.Equal(score + chain.Count * (70 + 10 * chain.Count) + 100 * line.Except(chain).Count(), BoardView.Read(p).Score);
    }

    [Fact]
    public void EachBoosterIsUsedOnASquareFromTheCountHeldAndWithNoneHeldOpensTheShop()
    {
        // One of each booster is held.
        using var p = Play(4, new string[0], "GameItem.Bomb=1", "GameItem.Shovel=1", "GameItem.Energy=1", "GameItem.Shuffle=1");
        var b = BoardView.Read(p);
        // Each use needs a count of 1 before and 0 after. The booster is tapped and then dragged
        // onto (3,3), with a four-second wait.
        BoardView Use(string booster)
        {
            Assert.Equal("1", Text(p, "Canvas/Boosts/" + booster + "/Count"));
            p.Do("tap Canvas/Boosts/" + booster);
            Move(p, new[] { (3, 3) }, 4);
            Assert.Equal("0", Text(p, "Canvas/Boosts/" + booster + "/Count"));
            return BoardView.Read(p);
        }
        // The shovel takes the square's piece, the bomb the 3x3 around it.
        Assert.Equal(b.Score + 100, (b = Use("Shovel")).Score);
        // The bomb adds 900, nine pieces at 100.
        Assert.Equal(b.Score + 900, (b = Use("Bomb")).Score);
        var a = Use("Shuffle");
        Assert.Equal(b.Score, a.Score);
        Assert.NotEqual(b.Pieces, a.Pieces);
        // Bomb is now at 0, so tapping it opens the shop and pauses play.
        p.Do("tap Canvas/Boosts/Bomb");
        Assert.Equal("Pause", BoardView.Read(p).State);
        Assert.Contains("dialogs: Dialog_ItemShop(Clone)", p.Show());
        p.Do("tap " + D + "Dialog_ItemShop(Clone)/Image/Shop/Close");
        p.Do("wait 1");
        // The energy takes every piece, column by column.
        Assert.True(Use("Energy").Score >= a.Score + 5600);
        // The spent energy is written to PlayerPrefs.txt in the session's data folder.
        Assert.Contains("int\tGameItem.Energy\t0", File.ReadAllText(Path.Combine(p.DataDir, "PlayerPrefs.txt")));
    }

    [Fact]
    public void TheStripesOrTheColourfulBombPickedOnTheMenuActAtTheStart()
    {
        // Tapping Boost/Stripes on the menu picks the one Stripes held.
        using (var p = Play(8, new[] { "Boost/Stripes" }, "GameItem.Stripes=1"))
        {
            var b = BoardView.Read(p);
            Assert.Equal((0, "Playing"), (b.Score, b.State));
            // Exactly one striped piece is on the board, with no score yet.
            Assert.Single(b.All, s => b[s].EndsWith("h") || b[s].EndsWith("v"));
            Assert.Contains("int\tGameItem.Stripes\t0", File.ReadAllText(Path.Combine(p.DataDir, "PlayerPrefs.txt")));
        }
        using (var p = Play(8, new[] { "Boost/Colorful_bomb" }, "GameItem.Colorful_bomb=1"))
        {
            // Every piece of one colour has gone, then a third of the pieces turned to one colour.
            p.Do("wait 3");
            var b = BoardView.Read(p);
            Assert.Equal("Playing", b.State);
            // Integer arithmetic: 56 / 8 * 100 is 700.
            Assert.True(b.Score >= 56 / 8 * 100);
            // 56 / 3 is 18, checked against the largest group of one colour.
            Assert.True(b.All.GroupBy(b.Colour).Max(g => g.Count()) >= 56 / 3);
            Assert.Contains("int\tGameItem.Colorful_bomb\t0", File.ReadAllText(Path.Combine(p.DataDir, "PlayerPrefs.txt")));
        }
    }
}
