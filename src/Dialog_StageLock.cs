/*
 * Locked-stage dialog that compares the player's star total with the count AppMainManager
 * requires. On open it computes UnLockFlg, fills in the stage number, target and current star
 * texts, and shows either the unlock button or the close button. Call_UnLockStage acts only while
 * UnLockFlg is set: it disables input, saves the stage as unlocked and moves on the map to that
 * stage, then closes.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ステージアンロックダイアログ
/// </summary>
public class Dialog_StageLock : Dialog_Main
{

	//--非公開変数-----------
	[SerializeField]
	Transform tfBtOpen,tfBtClose;
	/// <summary>
	/// Recomputed on every open; Call_UnLockStage does nothing while it is false.
	/// </summary>
	bool UnLockFlg;

	//------------------------

	public Dialog_StageLock()
	{
	}

	#region ---Vi_関数----------------------------------------------

	//生成直後
	protected override void Vi_Awake()
	{
	}
	
	//有効直後
	protected override void Vi_Start()
	{
	}
	
	//ダイアログオープン時
	protected override void Vi_Dialog_Open()
	{
		int TargetCount = AppMainManager.Instance.LockStageOpenStartCount;

		// Equal counts unlock: with a target of 30, 30 stars gives true and 29 gives false.
		UnLockFlg = ((GlobalData.MaxStarCount >= TargetCount)?true:false);

		//UI更新
		transform.Find("Image/Stage/StageLevel").GetComponent<Text>().text = AppMainManager.Instance.LockStagelevel.ToString();
		// The target is shown with an "x" prefix, e.g. "x30".
		transform.Find("Image/Target/Count").GetComponent<Text>().text = "x" + TargetCount.ToString();
		transform.Find("Image/NowStar/Count").GetComponent<Text>().text = GlobalData.MaxStarCount.ToString();

		//ボタン
		tfBtOpen.gameObject.SetActive(UnLockFlg);
		// Exactly one of the two buttons is visible at a time.
		tfBtClose.gameObject.SetActive(!UnLockFlg);
	}
	
	//ダイアログクローズ時
	protected override void Vi_Dialog_Cloas()
	{
	}
	
	//ダイアログオープンアニメ終了
	protected override void Vi_Dialog_OpenAmEnd()
	{
	}

	//ダイアログクローズアニメ終了
	protected override void Vi_Dialog_CloasAmEnd()
	{
	}

	#endregion



	//ステージ解除
	public void Call_UnLockStage ()
	{
		if (UnLockFlg)
		{
			//入力を遮断
			SingletonMB<MainEventSystem>.Instance.EventSystemSetEnabled(false);
			
			SingletonMB<AudioManager>.Instance._Play("SE_button");
			
			//解除
			SingletonMB<PrefsManager>.Instance.Save_StageRock(AppMainManager.Instance.LockStagelevel,1);
			// The unlock is saved before the map moves, so it is stored even though the dialog is
			// then closed.
			SingletonMB<PrefsManager>.Instance.SAVE();
			
			//ワープアニメ実行
			if ((1 + SingletonMB<PrefsManager>.Instance.Load_StageLevel()) == AppMainManager.Instance.LockStagelevel)
			{
				// When the locked stage comes right after the saved stage level (saved 9, locked
				// 10) the map goes to it directly; otherwise it teleports.
				LevelsMap.GoToLevel(AppMainManager.Instance.LockStagelevel);
			}
			else
			{
				LevelsMap.GoToLevel_Teleportation(AppMainManager.Instance.LockStagelevel, false);
			}

			//ダイアログを閉じる
			Dialog_Cloas();
		}
	}

}
