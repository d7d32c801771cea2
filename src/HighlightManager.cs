using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// Static members for the picked chain; the component sits on GameField, whose "appear" clip
// (LevelManager.AnimateField) ends with the event EndAnimGamField.
public class HighlightManager : MonoBehaviour
{
    // The chain's last piece shows the lines its striped pieces will clear.
    public static void SelectItem(Item item) {
        LevelManager.THIS.CheckHighlightExtraItem(item);
    }
    public static void DeselectItem(Item removed, Item newLast) {
        LevelManager.THIS.CheckHighlightExtraItem(newLast);
    }
    public static void StopAndClearAll() {
        LevelManager.THIS.ClearHighlight(true);
    }
    // The board has slid in: the goal banner (PrePlay) plays next.
    void EndAnimGamField() {
        LevelManager.THIS.gameStatus = GameState.PlayFastAnimation;
    }
}
