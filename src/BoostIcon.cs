using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A booster's icon: its child "Count" shows how many are held. In play (one of LevelManager.InGameBoosts) a held
/// booster becomes the active one, to be released on a square; on the menu a held one is picked for the stage's
/// start (child "Check"). With none held, the item shop opens for it.
/// </summary>
public class BoostIcon : MonoBehaviour
{
    public GameItemType type;
    private bool chosen;

    void Update() {
        transform.Find("Count").GetComponent<Text>().text = "" + SingletonMB<PrefsManager>.Instance.Load_GameItem(type);
    }
    // The menu's boosters start unpicked.
    public void InitBoost() {
        Choose(false);
    }
    public void ActivateBoost() {
        bool inGame = LevelManager.THIS != null && Array.IndexOf(LevelManager.THIS.InGameBoosts, this) >= 0;
        if(SingletonMB<PrefsManager>.Instance.Load_GameItem(type) <= 0) {
            // Play waits while the shop is open; closing it sets Playing again.
            if(inGame) {
                if(LevelManager.THIS.gameStatus != GameState.Playing) return;
                LevelManager.THIS.gameStatus = GameState.Pause;
            }
            SingletonMB<ItemManager>.Instance.Call_OpenGameItemShop(type);
        } else if(inGame) {
            SingletonMB<AudioManager>.Instance._Play("SE_button");
            LevelManager.THIS.ActivatedBoost = this;
        } else {
            SingletonMB<AudioManager>.Instance._Play("SE_button");
            Choose(!chosen);
        }
    }
    // Picked on the menu: SetPreBoosts uses one at the start.
    private void Choose(bool on) {
        chosen = on;
        transform.Find("Check").gameObject.SetActive(on);
        if(type == GameItemType.Stripes) ItemManager.BoostStriped = on ? 1 : 0;
        else if(type == GameItemType.Colorful_bomb) ItemManager.BoostColorfullBomb = on ? 1 : 0;
    }
    // While another booster is active this one shows dimmed.
    public void LockBoost() {
        GetComponent<Image>().color = new Color(0.5f, 0.5f, 0.5f);
    }
    public void UnLockBoost() {
        GetComponent<Image>().color = Color.white;
    }
}
