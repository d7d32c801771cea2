/*
 * Sets up the home screen on start: it stops the game mode, loads and plays the title music and
 * refreshes ads. Its button handler continues to the map only when NtpTimeManager reports all
 * checks passed, and shows an error dialog otherwise.
 */
using UnityEngine;

public class HomeManager : MonoBehaviour {
	
	
	void Awake () 
	{
	}
	void Start () 
	{
		GlobalData.GameMode = enGameMode.GameStop;
		AppMainManager.Instance.LoadAudio("",true);
		AppMainManager.Instance.PlayMainBGM("BGM_top",1.5f);

		AdsViewSeting.Instance.Ads_SceneRefresh();
	}

	//----------------------------------------------------------------------
	//Call_NextSceneMap
	//ハート回復が問題無しであれば、マップシーンに進むボタンから発火.
	//----------------------------------------------------------------------
	public void call_NextSceneMap()
	{
		// Failing the time check keeps the player on the home screen behind an error dialog.
		if (NtpTimeManager.Instance.ALLCheckOK) 
		{
			SingletonMB<AudioManager>.Instance._Play("SE_story");	
			SingletonMB<SceneLoadManager>.Instance.SceneLoad ("MapScene", true, true);
		}
		else 
		{
			SingletonMB<AudioManager>.Instance._Play("SE_button");	
			SingletonMB<Dialog_Manager>.Instance.OpenDialog("Dialog_Error", true);
		}
	}

}
