using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A booster's effect (Prefabs/BoostEf/*, Prefabs/Effects/colorful_mix): once it has shown, it acts on the board as
/// LevelManager.WaitingBoost's type says, clears WaitingBoost and lets the board resolve. Without a waiting booster
/// it is the colourful bomb picked on the menu, after which play begins.
/// </summary>
public class BoostAnimation : MonoBehaviour
{
    public Square square;
    private float showTime = 0.5f;

    IEnumerator Start() {
        LevelManager lm = LevelManager.THIS;
        GameItemType type = lm.WaitingBoost != null ? lm.WaitingBoost.type : GameItemType.Colorful_bomb;
        yield return new WaitForSeconds(showTime);
        switch(type) {
            case GameItemType.Bomb:
                // The pieces in the 3x3 around the square.
                SoundBase.Instance.PlaySound(SoundBase.Instance.SE_boost_bomb);
                foreach(Item item in lm.GetItemsAround(square)) {
                    if(item != null && item.currentType != ItemsTypes.INGREDIENT) item.DestroyItem(true, string.Empty, true);
                }
                lm.FindMatches();
                break;
            case GameItemType.Shovel:
                // The square's piece only.
                SoundBase.Instance.PlaySound(SoundBase.Instance.SE_boost_shovel);
                square.item.DestroyItem(true, string.Empty, true);
                lm.FindMatches();
                break;
            case GameItemType.Energy:
                // Every column, sweeping out both ways from the square's.
                SoundBase.Instance.PlaySound(SoundBase.Instance.SE_boost_energy);
                lm.DestroyDoubleBomb(square.col);
                break;
            case GameItemType.Shuffle:
                lm.Item_FieldRefresh();
                break;
            case GameItemType.Colorful_bomb:
                // Clears every piece of one colour, then turns a third of the pieces to one colour.
                lm.SetTypeByColor(UnityEngine.Random.Range(0, SingletonMB<GameControl>.Instance.colorLimit), ItemsTypes.NORMAL);
                lm.DragBlocked = true;
                lm.FindMatches();
                yield return new WaitUntil(() => !lm.DragBlocked);
                lm.SetColorToRandomItems();
                lm.gameStatus = GameState.Playing;
                break;
        }
        lm.WaitingBoost = null;
        Destroy(gameObject);
    }
}
