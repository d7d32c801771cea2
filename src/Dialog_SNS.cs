/*
 * Share prompt dialog that records the GetItem dialog event and saves prefs when the player
 * shares, then posts a message naming the last cleared stage. ItemGet is cleared in Vi_Start and
 * set on sharing. When the app resumes from a pause while it is set, the dialog closes instantly
 * with no animation, while cancelling records MenuPlay and closes normally.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// SNS促進ダイアログ
/// </summary>

public class Dialog_SNS : Dialog_Main
{
	/// <summary>
	/// True once Call_SNS has run; only OnApplicationPause reads it.
	/// </summary>
	bool ItemGet;

    public Dialog_SNS()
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
		ItemGet = false;
	}
	
	//ダイアログオープン時
	protected override void Vi_Dialog_Open()
	{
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
	
	#region -----公開関数-------------------------------------------
	
	//SNS
	public void Call_SNS ()
	{
		SingletonMB<AudioManager>.Instance._Play("SE_button");

		// Set before the prefs save and the share call, so a pause raised during sharing already
		// sees the flag.
		ItemGet = true;
		//表示したよフラグ
		SingletonMB<PrefsManager>.Instance.Save_DialogEvent(DialogEvent.GetItem);
		SingletonMB<PrefsManager>.Instance.SAVE();

		//SNS
		SocialManager.Instance.call_SNS(0,"アリスリンクでステージ" + (GlobalData.StageLevel -1 ).ToString() + "をクリアしたよ！！");
	}

	//ダイアログキャンセル
	public void Call_DialogCloas()
	{
		//表示したよフラグ
		SingletonMB<PrefsManager>.Instance.Save_DialogEvent(DialogEvent.MenuPlay);
		SingletonMB<PrefsManager>.Instance.SAVE();

		Dialog_Cloas();
	}

	void OnApplicationPause(bool pauseStatus) {
		// pauseStatus is false when the app is resuming, so the close happens on return, not on
		// leaving.
		if( ! pauseStatus) {
			// アプリケーション 復帰時

			if (ItemGet)
			{
				Dialog_Cloas_DontPlayAnimation();
			}
		}
	}

	#endregion
}
