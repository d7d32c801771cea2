using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// GetComponent<Item>(), if(item), item.gameObject -> MonoBehaviour (tagged "Item", layer "Item").
// A piece on the board: its colour and type, picking, removal with its score, and its fall.
public class Item : UnityEngine.MonoBehaviour
{
    public UnityEngine.Sprite[] Sprite_items;        // indexed by color
    public UnityEngine.SpriteRenderer sprRenderer;
    public UnityEngine.Animator anim;                // StopPlayback(), SetTrigger("appear")
    public Square square;
    public int color;                                // 0..colorLimit-1, ingredients 1000+i
    public ItemsTypes currentType;
    public ItemsTypes nextType;
    public bool destroying;
    public bool falling;
    public bool animationFinished;
    public int bombTimer;
    public int PlusScore;
    public float fallSpeed = 20f;                    // units a second
    public float destroyTime = 0.2f;                 // seconds the removal shows
    // A picked piece shows a little larger until it is released.
    public void AwakeItem() {
        transform.localScale = Vector3.one * 1.2f;
    }
    public void SleepItem() {
        transform.localScale = Vector3.one;
    }
    public void SetLight() { }
    // Applies nextType; the piece then waits for no other change.
    public void ChangeType() {
        currentType = nextType;
        nextType = ItemsTypes.NORMAL;
    }
    // A colour past colorLimit wraps round (RegenMatches passes colour + place in the group).
    public void GenColor(int color) {
        SetColor(color % SingletonMB<GameControl>.Instance.colorLimit);
    }
    public void SetColor(int color) {
        this.color = color;
        sprRenderer.sprite = Sprite_items[color];
    }
    public void SetHighlight(ItemsTypes type) { }
    /// <summary>
    /// Frees the square at once, scores scoreForItem + PlusScore when showScore, counts toward the
    /// goals, shows a pooled explosion when explEffect, and is gone after destroyTime (directly: at
    /// the end of this frame).
    /// </summary>
    public void DestroyItem(bool showScore = false, string anim_name = "", bool explEffect = false, bool directly = false) {
        if(destroying) return;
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
        if(directly) {
            animationFinished = true;
            Destroy(gameObject);
        } else {
            StartCoroutine(DestroyCor());
        }
    }
    public void DestroyHorizontal(bool flag) { }
    public void DestroyVertical(bool flag) { }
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
    public void StartIdleAnim() { }
    // NOT referenced directly, but targeted by GameField.BroadcastMessage("BombTick") (LevelManager.cs:1602):
    // public void BombTick() { }
}
