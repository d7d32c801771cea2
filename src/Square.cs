using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// A cell of the hex board: the piece it holds, its neighbours and the fall of pieces into it.
public class Square : MonoBehaviour
{
    public Item item;
    public int row;
    public int col;
    public SquareTypes type;
    public List<GameObject> block = new List<GameObject>();
    public int cageHP;
    public void SetCage(int cageHP) {
        this.cageHP = cageHP;
    }
    private static readonly Color lit = new Color(1f, 1f, 0.5f);
    // The cage of a picked piece glows.
    public void SetActiveCage(bool active) {
        if(type == SquareTypes.WIREBLOCK) block[block.Count - 1].GetComponent<SpriteRenderer>().color = active ? lit : Color.white;
    }
    /// <summary>
    /// A hit on the piece here. Without a cage the piece is always removed. A cage loses one of cageHP
    /// (scoreForWireBlockDamage) and holds its piece; at 0 it breaks (scoreForWireBlock, one cage of
    /// TargetCages) and the piece goes.
    /// </summary>
    public bool IsCageGoingToBroke() {
        if(cageHP <= 0) return true;
        cageHP--;
        if(cageHP > 0) {
            SoundBase.Instance.PlaySound(SoundBase.Instance.SE_ice_cage);
            LevelManager.THIS.PopupScore(LevelManager.THIS.scoreForWireBlockDamage, transform.position, 0);
            return false;
        }
        SingletonMB<GameControl>.Instance.TargetCages--;
        LevelManager.THIS.PopupScore(LevelManager.THIS.scoreForWireBlock, transform.position, 0);
        DestroyBlock();
        return true;
    }
    /// <summary>
    /// Takes the top layer off: a block flies to the goal (scoreForBlock, one of TargetBlocks), a solid
    /// or thriving block scores, and a thriving one stops this move's spread. The square becomes the
    /// type of the layer left, or EMPTY.
    /// </summary>
    public void DestroyBlock() {
        GameObject layer = block[block.Count - 1];
        block.Remove(layer);
        switch(layer.GetComponent<Square>().type) {
            case SquareTypes.BLOCK:
                LevelManager.THIS.CheckCollectedTarget(layer);
                SingletonMB<GameControl>.Instance.TargetBlocks--;
                LevelManager.THIS.PopupScore(LevelManager.THIS.scoreForBlock, transform.position, 0);
                break;
            case SquareTypes.SOLIDBLOCK:
                LevelManager.THIS.PopupScore(LevelManager.THIS.scoreForSolidBlock, transform.position, 0);
                break;
            case SquareTypes.THRIVING:
                LevelManager.THIS.thrivingBlockDestroyed = true;
                LevelManager.THIS.PopupScore(LevelManager.THIS.scoreForThrivingBlock, transform.position, 0);
                break;
        }
        type = block.Count > 0 ? block[block.Count - 1].GetComponent<Square>().type : SquareTypes.EMPTY;
        Destroy(layer);
    }
    // While dragging, the squares of a line that a striped piece will clear are lit.
    public void HighLight(bool on) {
        GetComponent<SpriteRenderer>().color = on ? lit : Color.white;
    }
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
    // A solid, undestroyable or thriving block higher in the column keeps falling pieces from here.
    public bool IsHaveSolidAbove() {
        for(int r = row - 1; r >= 0; r--) {
            Square sq = LevelManager.THIS.GetSquare(col, r);
            if(!sq.IsNone() && !sq.CanGoInto()) return true;
        }
        return false;
    }
    // Solid and thriving blocks break when pieces beside them go; undestroyable ones never do.
    public bool IsHaveDestroybleObstacle() {
        return type == SquareTypes.SOLIDBLOCK || type == SquareTypes.THRIVING;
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
        // An ingredient square makes the ingredient (colour 1000 + goal) of a COLLECT goal that has fewer on
        // the board than are still wanted: A tries goal 0 first, B goal 1.
        GameControl gc = SingletonMB<GameControl>.Instance;
        if((type == SquareTypes.INGREDIENT_A || type == SquareTypes.INGREDIENT_B) && gc.target == Target.COLLECT) {
            for(int n = 0; n < gc.ingrTarget.Count; n++) {
                int i = (n + (type == SquareTypes.INGREDIENT_B ? 1 : 0)) % gc.ingrTarget.Count;
                if(LevelManager.THIS.GetIngredients(i).Count < gc.ingrTarget[i].count) {
                    item.color = 1000 + i;
                    item.currentType = ItemsTypes.INGREDIENT;
                    item.sprRenderer.sprite = null;
                    obj.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = gc.ingrTarget[i].sprite;
                    break;
                }
            }
        }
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
            if(sq.item != null && sq.cageHP <= 0) {   // a cage holds its piece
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
