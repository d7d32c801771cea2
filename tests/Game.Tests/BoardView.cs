using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// The player's `board` output: the header's numbers and each square's cell, column C from the left and row R from the
/// top; and chains that can be dragged on it.
/// </summary>
public sealed class BoardView
{
    public int Cols, Rows, Left, Score, Stars;
    public int[] StarScores;
    public string Limit, State;
    public string[,] Cells;

    public static BoardView Read(PlayerSession p)
    {
        var lines = p.Do("board").Split('\n').Select(l => l.TrimEnd('\r')).ToList();
        int at = lines.FindIndex(l => l.StartsWith("board "));
        if (at < 0) return new BoardView { State = "none" };
        var m = Regex.Match(lines[at], @"^board (\d+)x(\d+), (\w+) left (-?\d+), score (\d+), stars (\d+) \((\d+)/(\d+)/(\d+)\), state (\w+)");
        Assert.True(m.Success, lines[at]);
        int G(int i) => int.Parse(m.Groups[i].Value);
        var b = new BoardView { Cols = G(1), Rows = G(2), Limit = m.Groups[3].Value, Left = G(4), Score = G(5), Stars = G(6),
            StarScores = new[] { G(7), G(8), G(9) }, State = m.Groups[10].Value };
        b.Cells = new string[b.Cols, b.Rows];
        for (int r = 0; r < b.Rows; r++)
        {
            var cells = lines[at + 2 + r].Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            for (int c = 0; c < b.Cols; c++) b.Cells[c, r] = cells[c + 1];
        }
        return b;
    }

    public string this[(int c, int r) s] => Cells[s.c, s.r];
    public IEnumerable<(int c, int r)> All => Enumerable.Range(0, Cols).SelectMany(c => Enumerable.Range(0, Rows).Select(r => (c, r)));
    public string Pieces => string.Join(" ", Cells.Cast<string>());

    /// <summary>The piece's colour, or -1 for no piece.</summary>
    public int Colour((int c, int r) s) =>
        s.c < 0 || s.r < 0 || s.c >= Cols || s.r >= Rows || !char.IsDigit(this[s][0]) ? -1 : int.Parse(Regex.Match(this[s], @"^\d+").Value);

    /// <summary>The squares that touch (c, r) on the hex layout: odd columns sit half a square lower.</summary>
    public static IEnumerable<(int c, int r)> Around(int c, int r)
    {
        int d = c % 2 == 1 ? 1 : -1;
        return new[] { (c, r - 1), (c, r + 1), (c - 1, r), (c + 1, r), (c - 1, r + d), (c + 1, r + d) };
    }

    /// <summary>
    /// A path of touching pieces of one colour, min to max long, of the highest value (then the longest); a negative value
    /// rules a path out; null if none.
    /// </summary>
    public List<(int c, int r)> Chain(int min, int max, Func<List<(int c, int r)>, int> value = null)
    {
        List<(int c, int r)> best = null;
        int bestValue = -1;
        void Walk(List<(int c, int r)> path)
        {
            int v = value?.Invoke(path) ?? 0;
            if (path.Count >= min && v >= 0 && (v > bestValue || v == bestValue && path.Count > best.Count)) { best = path.ToList(); bestValue = v; }
            if (path.Count == max) return;
            foreach (var n in Around(path.Last().c, path.Last().r))
                if (Colour(n) == Colour(path[0]) && !path.Contains(n)) { path.Add(n); Walk(path); path.RemoveAt(path.Count - 1); }
        }
        foreach (var s in All.Where(s => Colour(s) >= 0)) Walk(new List<(int c, int r)> { s });
        return best;
    }

    public static string Drag(IEnumerable<(int c, int r)> path) => "drag " + string.Join(" ", path.Select(s => s.c + "," + s.r));
}
