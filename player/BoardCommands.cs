using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// The player's commands on the game board. Squares are addressed C,R: column C from the left, row R from the top, both
/// from 0, as LevelManager.GetSquare(col, row). Odd columns sit half a square lower, so (C,R) touches (C,R-1), (C,R+1),
/// (C-1,R), (C+1,R) and, on an odd column, (C-1,R+1), (C+1,R+1), on an even one (C-1,R-1), (C+1,R-1).
/// </summary>
public static class BoardCommands
{
    public static void Register()
    {
        // Presses the mouse on the first square's screen point, moves through the others two frames each, releases.
        Program.Commands["drag"] = a =>
        {
            var lm = Board();
            var p = Vector3.zero;
            foreach (var s in a)
            {
                var c = s.Split(',').Select(int.Parse).ToArray();
                var sq = lm.GetSquare(c[0], c[1]) ?? throw new ArgumentException("no square at " + s);
                p = Camera.main.WorldToScreenPoint(sq.transform.position);
                Input.SetMouse(true, p);
                Program.Step(2);
            }
            Input.SetMouse(false, p);
            Program.Step();
        };
        Program.Commands["board"] = a => Print(Board());
    }

    static LevelManager Board() =>
        LevelManager.THIS != null && SingletonMB<GameControl>.Instance.squaresArray != null ? LevelManager.THIS : throw new ArgumentException("no board");

    /// <summary>
    /// A header (limit, score, stars, state, goal), then one line a row: a piece is its colour number, with a mark for a
    /// special type (v, h stripes; p package; c colour bomb; b bomb), i+n an ingredient of goal n; "." an empty square,
    /// "#" no square, "x" a square a block fills; "*" after a piece in the picked chain, "?" in the hint on show.
    /// </summary>
    static void Print(LevelManager lm)
    {
        var gc = SingletonMB<GameControl>.Instance;
        Console.WriteLine("board " + gc.maxCols + "x" + gc.maxRows + ", " + lm.limitType + " left " + gc.Limit + ", score " + GameControl.Score
            + ", stars " + GameControl.Stars + " (" + gc.star1 + "/" + gc.star2 + "/" + gc.star3 + "), state " + lm.gameStatus
            + (lm.DragBlocked ? " (input blocked)" : "") + ", target " + gc.target + " " + lm.GetScoresOfTargetStars());
        Console.WriteLine("    " + string.Concat(Enumerable.Range(0, gc.maxCols).Select(c => c.ToString().PadLeft(4))));
        for (int r = 0; r < gc.maxRows; r++)
            Console.WriteLine(r.ToString().PadLeft(4) + string.Concat(Enumerable.Range(0, gc.maxCols).Select(c => Cell(lm, lm.GetSquare(c, r)).PadLeft(4))));
    }

    static string Cell(LevelManager lm, Square sq)
    {
        if (sq == null || sq.IsNone()) return "#";
        var it = sq.item;
        if (it == null) return sq.CanGoInto() ? "." : "x";
        var s = it.currentType == ItemsTypes.INGREDIENT ? "i" + (it.color - 1000) : it.color + " vhpcib"[(int)it.currentType].ToString().Trim();
        if (lm.destroyAnyway.Contains(it)) s += "*";
        else if (TipsManager.THIS != null && TipsManager.THIS.tipItems.Contains(it)) s += "?";
        return s;
    }
}
