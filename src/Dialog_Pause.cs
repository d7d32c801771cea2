/*
 * Pauses the level while the dialog is open. Opening sets the game state to Pause and shows the
 * current stage number. The state returns to Playing only in the CloasAmEnd hook, not when closing
 * starts, so play does not resume while the dialog is still closing.
 */
using UnityEngine;
using UnityEngine.UI;

public class Dialog_Pause : Dialog_Main {

    protected override void Vi_Awake()
    {
    }

    protected override void Vi_Start()
    {
    }
    ///==================================================

    protected override void Vi_Dialog_Open()
    {

        LevelManager.THIS.gameStatus = GameState.Pause;

        Text Stagelevel = this.transform.Find("Image/Stage/StageLevel").GetComponent<Text>();

        Stagelevel.text = "" + GlobalData.StageLevel;
    }

    protected override void Vi_Dialog_Cloas()
    {
    }
    protected override void Vi_Dialog_OpenAmEnd() { }
    protected override void Vi_Dialog_CloasAmEnd() {
        LevelManager.THIS.gameStatus = GameState.Playing;
    }
    ///==================================================
}
