using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// GetComponent<Square>() on square/block prefabs, square.gameObject -> MonoBehaviour (collider on layer "Default").
// A cell of the hex board: the piece it holds, its neighbours and the fall of pieces into it.
public class Square : UnityEngine.MonoBehaviour
{
    public Item item;
    public int row;
    public int col;
    public SquareTypes type;
    public List<UnityEngine.GameObject> block = new List<UnityEngine.GameObject>();
    public int cageHP;
    public void SetCage(int cageHP) {
        this.cageHP = cageHP;
    }
    public void SetActiveCage(bool active) { }
    // Without a cage the piece is always removed.
    public bool IsCageGoingToBroke() {
        return cageHP <= 0;
    }
    public void HighLight(bool on) { }
    public bool IsNone() {
        return type == SquareTypes.NONE;
    }
    // Solid, undestroyable and thriving blocks fill the square, so no piece goes there.
    public bool CanGoInto() {
        return !IsNone() && type != SquareTypes.SOLIDBLOCK && type != SquareTypes.UNDESTROYABLE && type != SquareTypes.THRIVING;
    }
    public bool CanFallInto() {
        return CanGoInto();
    }
    public bool IsHaveSolidAbove() {
        return false;
    }
    public bool IsHaveDestroybleObstacle() {
        return false;
    }
    /// <summary>
    /// Makes a piece of a random colour below the stage's colorLimit: in place, or falling in from
    /// one square above the top of the column.
    /// </summary>
    public void GenItem(bool falling = true) {
        GameObject obj = Instantiate(LevelManager.THIS.itemPrefab, transform.position, Quaternion.identity) as GameObject;
        obj.transform.SetParent(transform.parent);
        item = obj.GetComponent<Item>();
        item.square = this;
        item.GenColor(UnityEngine.Random.Range(0, SingletonMB<GameControl>.Instance.colorLimit));
        if(falling) {
            obj.transform.position = new Vector3(transform.position.x, LevelManager.THIS.GetSquare(col, 0).transform.position.y + LevelManager.THIS.squareHeight, transform.position.z);
            item.StartFalling();
        }
    }
    /// <summary>
    /// An empty square takes the piece of the nearest square above it in its column (NONE squares
    /// are passed over). One step a call: LevelManager calls it 20 times a column, bottom to top.
    /// </summary>
    public void FallOut() {
        if(item != null || !CanFallInto()) return;
        for(int r = row - 1; r >= 0; r--) {
            Square sq = LevelManager.THIS.GetSquare(col, r);
            if(sq.IsNone()) continue;
            if(sq.item != null) {
                item = sq.item;
                item.square = this;
                sq.item = null;
            }
            return;
        }
    }
    /// <summary>
    /// The group of pieces of this piece's colour that touch it on the hex layout (VERTICAL: in its
    /// column only; HORIZONTAL: in its row only). Every piece counted is marked in countedSquares
    /// (square → piece), so that GetMatches puts each piece in one group only.
    /// </summary>
    public List<Item> FindMatchesAround(FindSeparating separating = FindSeparating.NONE, int matches = 3, Hashtable countedSquares = null) {
        List<Item> group = new List<Item>();
        if(countedSquares == null) countedSquares = new Hashtable();
        if(item == null || item.currentType == ItemsTypes.INGREDIENT) return group;
        Stack<Square> open = new Stack<Square>();
        open.Push(this);
        countedSquares[this] = item;
        while(open.Count > 0) {
            Square sq = open.Pop();
            group.Add(sq.item);
            foreach(Square next in LevelManager.THIS.GetHexagonAround(sq)) {
                if(next.item == null || next.item.color != item.color || next.item.currentType == ItemsTypes.INGREDIENT || countedSquares.ContainsKey(next)) continue;
                if(separating == FindSeparating.VERTICAL && next.col != sq.col || separating == FindSeparating.HORIZONTAL && next.row != sq.row) continue;
                countedSquares[next] = next.item;
                open.Push(next);
            }
        }
        return group;
    }
}
