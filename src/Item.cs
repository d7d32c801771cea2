using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// A piece on the board: its colour and type, picking, removal with its score, and its fall.
public class Item : MonoBehaviour
{
    public Sprite[] Sprite_items;        // indexed by color
    public SpriteRenderer sprRenderer;
    public Animator anim;
    public Square square;
    public int color;                                // 0..colorLimit-1, ingredients 1000+i
    public ItemsTypes currentType;
    public ItemsTypes nextType;
    public bool destroying;
    public bool falling;
    public bool animationFinished;
    public int bombTimer;
    public int PlusScore;
    private float fallSpeed = 20f;                    // units a second
    private float destroyTime = 0.2f;                 // seconds the removal shows
    // A picked piece shows a little larger until it is released.
    public void AwakeItem() {
        transform.localScale = Vector3.one * 1.2f;
    }
    public void SleepItem() {
        transform.localScale = Vector3.one;
    }
    // The chain's sixth piece lights; it goes with the chain, and its removal sends a flower that
    // turns a random piece striped.
    public void SetLight() {
        if(currentType != ItemsTypes.NORMAL) return;
        anim.SetTrigger("light");
    }
    // Applies nextType; the piece then waits for no other change. A new bomb counts down from the
    // stage's timer (InitBombs may give it its old count first).
    public void ChangeType() {
        currentType = nextType;
        nextType = ItemsTypes.NORMAL;
        if(currentType == ItemsTypes.BOMB && bombTimer <= 0) bombTimer = SingletonMB<GameControl>.Instance.bombTimer;
        anim.SetInteger("type", (int)currentType);
    }
    // A colour past colorLimit wraps round (RegenMatches passes colour + place in the group).
    public void GenColor(int color) {
        SetColor(color % SingletonMB<GameControl>.Instance.colorLimit);
    }
    public void SetColor(int color) {
        this.color = color;
        sprRenderer.sprite = Sprite_items[color];
    }
    // Lights the squares of the line that a striped piece in the chain will clear from this one.
    public void SetHighlight(ItemsTypes type) {
        foreach(Square sq in type == ItemsTypes.HORIZONTAL_STRIPPED ? LevelManager.THIS.GetRowSquare(square.row) : LevelManager.THIS.GetColumnSquare(square.col)) {
            sq.HighLight(true);
        }
    }
    /// <summary>
    /// Frees the square at once, scores scoreForItem + PlusScore when showScore, counts toward the
    /// goals, shows a pooled explosion when explEffect, and is gone after destroyTime (directly: at
    /// the end of this frame). A caged piece only hits its cage until the cage breaks. The removal takes a
    /// layer off a block beneath and off the solid and thriving blocks around; a striped piece removed
    /// outside the chain clears its line.
    /// </summary>
    public void DestroyItem(bool showScore = false, string anim_name = "", bool explEffect = false, bool directly = false) {
        if(destroying) return;
        if(square != null && !square.IsCageGoingToBroke()) return;
        destroying = true;
        animationFinished = false;
        if(square != null && square.item == this) square.item = null;
        if(showScore) LevelManager.THIS.PopupScore(LevelManager.THIS.scoreForItem + PlusScore, transform.position, color);
        LevelManager.THIS.CheckCollectedTarget(gameObject);
        if(explEffect) {
            GameObject expl = LevelManager.THIS.GetExplFromPool();
            if(expl != null) {
                expl.transform.position = transform.position;
                if(expl.GetComponent<Animator>()) expl.GetComponent<Animator>().SetInteger("color", color);
            }
        }
        SoundBase.Instance.PlaySoundsRandom(SoundBase.Instance.SE_Destroy);
        if(square != null && currentType != ItemsTypes.INGREDIENT) {
            if(square.type == SquareTypes.BLOCK) square.DestroyBlock();
            foreach(Square sq in new HashSet<Square>(LevelManager.THIS.GetHexagonAround(square))) {
                if(sq.IsHaveDestroybleObstacle()) sq.DestroyBlock();
            }
        }
        if(!LevelManager.THIS.destroyAnyway.Contains(this)) {
            if(currentType == ItemsTypes.HORIZONTAL_STRIPPED) DestroyHorizontal(false);
            else if(currentType == ItemsTypes.VERTICAL_STRIPPED) DestroyVertical(false);
        }
        if(directly) {
            animationFinished = true;
            Destroy(gameObject);
        } else {
            StartCoroutine(DestroyCor());
        }
    }
    // Clears this piece's row (DestroyVertical: its column): its pieces but ingredients, and a layer of
    // each solid or thriving block in it.
    public void DestroyHorizontal(bool flag) {
        LevelManager.THIS.StrippedShow(gameObject, true);
        DestroyLine(LevelManager.THIS.GetRow(square.row), LevelManager.THIS.GetRowSquaresObstacles(square.row));
    }
    public void DestroyVertical(bool flag) {
        LevelManager.THIS.StrippedShow(gameObject, false);
        DestroyLine(LevelManager.THIS.GetColumn(square.col), LevelManager.THIS.GetColumnSquaresObstacles(square.col));
    }
    private void DestroyLine(List<Item> items, List<Square> obstacles) {
        SoundBase.Instance.PlaySound(SoundBase.Instance.SE_special_item);
        foreach(Square sq in new HashSet<Square>(obstacles)) {
            if(sq.IsHaveDestroybleObstacle()) sq.DestroyBlock();
        }
        foreach(Item item in items) {
            if(item != null && item != this && item.currentType != ItemsTypes.INGREDIENT) item.DestroyItem(true, string.Empty, true);
        }
    }
    // Removed quietly, without score or effect (the board is being made anew).
    public void SmoothDestroy() {
        if(square != null && square.item == this) square.item = null;
        destroying = true;
        StartCoroutine(DestroyCor());
    }
    private IEnumerator DestroyCor() {
        yield return new WaitForSeconds(destroyTime);
        animationFinished = true;
        Destroy(gameObject);
    }
    // Moves to its square's place at fallSpeed; falling stays set until it is there.
    public void StartFalling() {
        if(!falling) StartCoroutine(FallingCor());
    }
    private IEnumerator FallingCor() {
        falling = true;
        while(square != null && transform.position != square.transform.position) {
            transform.position = Vector3.MoveTowards(transform.position, square.transform.position, fallSpeed * Time.deltaTime);
            yield return null;
        }
        falling = false;
    }
    // True while an empty square below (NONE squares passed over) could still take this piece.
    public bool GetNearEmptySquares() {
        for(int r = square.row + 1; LevelManager.THIS.GetSquare(square.col, r) != null; r++) {
            Square sq = LevelManager.THIS.GetSquare(square.col, r);
            if(!sq.IsNone()) return sq.item == null && sq.CanFallInto();
        }
        return false;
    }
    public void StartIdleAnim() {
        anim.SetTrigger("idle");
    }
    // GameField.BroadcastMessage("BombTick") after every move: a bomb counts down and loses the stage at 0.
    void BombTick() {
        if(currentType != ItemsTypes.BOMB || destroying || LevelManager.THIS.gameStatus != GameState.Playing) return;
        bombTimer--;
        if(bombTimer <= 0) StartCoroutine(BombFailCor());
    }
    private IEnumerator BombFailCor() {
        LevelManager.THIS.gameStatus = GameState.PreFailedBomb;
        anim.SetTrigger("explode");
        yield return new WaitForSeconds(1.0f);
        LevelManager.THIS.gameStatus = GameState.GameOver;
    }
}
