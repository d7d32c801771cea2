using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// Looks for a chain to play after each move: none makes the board anew, one is shown after a pause.
public class TipsManager : MonoBehaviour
{
    public static TipsManager THIS;
    public bool gotTip;                              // set while the search runs
    private float tipDelay = 5f;                      // seconds without a move before the hint shows
    public List<Item> tipItems = new List<Item>();   // the hint on show
    void Awake() {
        THIS = this;
    }
    public IEnumerator CheckPossibleCombines() {
        gotTip = true;
        tipItems.Clear();
        int moveID = LevelManager.THIS.moveID;
        List<List<Item>> combines = LevelManager.THIS.GetMatches(FindSeparating.NONE, 3);
        gotTip = false;
        if(combines.Count == 0) {
            LevelManager.THIS.NoMatches();
            yield break;
        }
        yield return new WaitForSeconds(tipDelay);
        // A move, a pause or a chain being picked meanwhile drops this hint.
        if(moveID != LevelManager.THIS.moveID || LevelManager.THIS.gameStatus != GameState.Playing || LevelManager.THIS.destroyAnyway.Count > 0) yield break;
        tipItems = combines[UnityEngine.Random.Range(0, combines.Count)];
        foreach(Item item in tipItems) {
            if(item != null) item.anim.SetTrigger("tip");
        }
    }
}
