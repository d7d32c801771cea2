/*
 * Review prompt dialog whose Dialog_Main hooks are all left empty. Both of its buttons record the
 * MenuPlay dialog event and save prefs, so the prompt counts as shown whether the player reviews
 * or cancels.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// レビュー促進ダイアログ
/// </summary>

public class Dialog_Review : Dialog_Main
{
    public Dialog_Review()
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
	
	//レビュー
	public void Call_Review ()
	{
		SingletonMB<AudioManager>.Instance._Play("SE_button");

		// レビューURL
		SocialManager.Instance.call_ReviewURL();

		// 表示したよフラグ
		SingletonMB<PrefsManager>.Instance.Save_DialogEvent(DialogEvent.MenuPlay);
		SingletonMB<PrefsManager>.Instance.SAVE();
		
		// Closes by jumping the close clip to its end, right after handing off to the review URL,
		// and without the close sound that Dialog_Cloas would play.
		Dialog_Cloas_DontPlayAnimation();
	}

	//ダイアログキャンセル
	public void Call_DialogCloas()
	{
		//表示したよフラグ
		SingletonMB<PrefsManager>.Instance.Save_DialogEvent(DialogEvent.MenuPlay);
		SingletonMB<PrefsManager>.Instance.SAVE();

		// Cancel uses the animated close with the default close sound.
		Dialog_Cloas();
	}
	#endregion
}
