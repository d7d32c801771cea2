/*
 * Stage-failed dialog: on start it logs a "GameOver" analytics event with the stage level, and on
 * open it shows GameControl.Score next to the stored best score for GlobalData.StageLevel.
 */
using UnityEngine;
using UnityEngine.UI;

public class Dialog_Failed : Dialog_Main
{
	public Dialog_Failed ()
	{
	}

	protected override void Vi_Awake ()
	{
	}

	protected override void Vi_Start ()
	{
		AppMainManager.Instance.UnityAnalytics_CustomEvent ("GameOver", "stage", GlobalData.StageLevel);
	}

	protected override void Vi_Dialog_Open ()
	{
		Text Score = transform.Find ("Image/Score").GetComponent <Text> ();
		Text BestScore = transform.Find ("Image/BestScore").GetComponent <Text> ();

		Score.text = "" + GameControl.Score;
		BestScore.text = "" + SingletonMB <PrefsManager>.Instance.Load_LevelHiScore (GlobalData.StageLevel);
	}

	protected override void Vi_Dialog_Cloas ()
	{
	}

	protected override void Vi_Dialog_OpenAmEnd ()
	{
	}

	protected override void Vi_Dialog_CloasAmEnd ()
	{
	}
}
