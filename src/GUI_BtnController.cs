/*
 * Button callbacks for the in-game UI. Each plays the "SE_button" sound, then opens a dialog
 * through Dialog_Manager, loads the title scene or calls a SocialManager action.
 */
using UnityEngine;

public class GUI_BtnController : MonoBehaviour {

    public void Call_GamePause(){
        // A pause request is ignored unless a game is in play and dragging isn't blocked; the
        // state switches to Pause before the pause dialog opens.
        if(LevelManager.THIS.gameStatus == GameState.Playing){

            if(!LevelManager.THIS.DragBlocked){
                AudioManager.Instance._Play("SE_button");
                LevelManager.THIS.gameStatus = GameState.Pause;
                Dialog_Manager.Instance.OpenDialog("Dialog_Pause");
            }
        }
    }

    public void Call_GameSetting(){
        AudioManager.Instance._Play("SE_button");
        Dialog_Manager.Instance.OpenDialog("Dialog_Setting");
    }

    public void Call_PaidShop(){
        AudioManager.Instance._Play("SE_button");
        Dialog_Manager.Instance.OpenDialog("Dialog_PaidShop");
    }

    /// <summary>
    /// Only the sound plays; no dialog or scene follows.
    /// </summary>
    public void Call_Ranking(){
        AudioManager.Instance._Play("SE_button");
    }

    public void Call_GameHelp(){
        AudioManager.Instance._Play("SE_button");
        Dialog_Manager.Instance.OpenDialog("Dialog_Help");
    }

    public void Call_ReturnTitle(){
        AudioManager.Instance._Play("SE_button");
        SceneLoadManager.Instance.SceneLoad("TitleScene", true, true);
    }

    public void Call_SNS(){
        AudioManager.Instance._Play("SE_button");
        SocialManager.Instance.call_SNS_Default();
    }

    public void Call_Review(){
        AudioManager.Instance._Play("SE_button");
        SocialManager.Instance.call_ReviewURL();
    }

    public void Call_Story(){
        // The next scene name is stored before the story dialog opens.
        GlobalData.AdvNextSceneName = "MapScene";
        AudioManager.Instance._Play("SE_button");
        Dialog_Manager.Instance.OpenDialog("Dialog_Story");
    }
}
