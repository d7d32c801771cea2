using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// GetComponent<Item>(), if(item), item.gameObject -> MonoBehaviour (tagged "Item", layer "Item").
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
    public void AwakeItem() { }
    public void SleepItem() { }
    public void SetLight() { }
    public void ChangeType() { }                     // applies nextType
    public void GenColor(int color) { }
    public void SetColor(int color) { }
    public void SetHighlight(ItemsTypes type) { }
    // called as (false) and (bool, string.Empty, bool, bool): trailing parameters optional; names guessed
    public void DestroyItem(bool showScore = false, string anim_name = "", bool explEffect = false, bool directly = false) { }
    public void DestroyHorizontal(bool flag) { }
    public void DestroyVertical(bool flag) { }
    public void SmoothDestroy() { }
    public void StartFalling() { }
    public bool GetNearEmptySquares() => throw null;
    public void StartIdleAnim() { }
    // NOT referenced directly, but targeted by GameField.BroadcastMessage("BombTick") (LevelManager.cs:1602):
    // public void BombTick() { }
}
