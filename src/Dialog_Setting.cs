/*
 * Settings dialog covering a sound toggle, a mail view, the privacy policy link, a staff panel and
 * an external games link. On each open it loads the saved sound setting and reapplies it.
 * SetSoundSetting swaps the ON/OFF indicator objects, enables or disables audio and saves the
 * value. Mailview and call_Staff switch between child panels found by path under "Image".
 */
using UnityEngine;
using UnityEngine.UI;

public class Dialog_Setting : Dialog_Main
{
	/// <summary>
	/// SoungON is shown when sound is on (setting 0) and SoungOFF otherwise; both must be assigned
	/// in the inspector.
	/// </summary>
	[SerializeField]
	GameObject SoungON;
	[SerializeField]
	GameObject SoungOFF;


	public Dialog_Setting()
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
		// Reapplying through SetSoundSetting also writes and saves the same value again on every
		// open.
		int soundType = SingletonMB<PrefsManager>.Instance.Load_Setting(SettingType.Sound);
		SetSoundSetting(soundType);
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



	//サウンドのセッテイング
	public void call_SoundSetting (int SoundType)
	{
		// The click plays before the new setting is applied, so turning sound off still plays this
		// click.
		SingletonMB<AudioManager>.Instance._Play("SE_button");
		SetSoundSetting(SoundType);
	}

	void SetSoundSetting (int SoundType)
	{
		// Only 0 means on; any other value, such as 1 or -1, turns audio off.
		if (SoundType == 0)
		{
			SoungON.SetActive(true);
			SoungOFF.SetActive(false);

			SingletonMB<AudioManager>.Instance.SetAudioEnable(true);
		}
		else
		{
			SoungON.SetActive(false);
			SoungOFF.SetActive(true);
			
			SingletonMB<AudioManager>.Instance.SetAudioEnable(false);
		}

		// The raw SoundType is saved, so a non-zero value other than 1 is stored as given.
		SingletonMB<PrefsManager>.Instance.Save_Setting(SettingType.Sound, SoundType);
		SingletonMB<PrefsManager>.Instance.SAVE();
	}


	//メイルビュー
	void Mailview (bool mView)
	{
		// Mail view hides Close and SettingMain while shown; Staff is hidden both ways, so leaving
		// mail view lands on the main settings page, not the staff page.
		transform.Find("Image/Close").gameObject.SetActive(!mView);
		transform.Find("Image/SettingMain").gameObject.SetActive(!mView);
		transform.Find("Image/Staff").gameObject.SetActive(false);
		transform.Find("Image/Mail_View").gameObject.SetActive(mView);
	}
	public void call_Mail_Open ()
	{
		SingletonMB<AudioManager>.Instance._Play("SE_button");
		Mailview(true);
	}
	public void call_Mail_Close ()
	{
		SingletonMB<AudioManager>.Instance._Play("SE_button");
		Mailview(false);
	}
	public void call_Mail_Push()
	{
		SingletonMB<AudioManager>.Instance._Play("SE_button");
		// After the mail call, the view returns to the main settings page.
		SocialManager.Instance.Call_Mall();
		Mailview(false);
	}

	//プライバシーポリシーリンクオープン
	public void call_PrivacyPolicy()
	{
		SingletonMB<AudioManager>.Instance._Play("SE_button");
		SocialManager.Instance.OpenURL_PrivacyPolicy();
	}

	//スタッフ
	public void call_Staff()
	{
		SingletonMB<AudioManager>.Instance._Play("SE_button");

		transform.Find("Image/SettingMain").gameObject.SetActive(false);
		// SettingMain stays hidden after this until Mailview(false) runs, the only place in this
		// class that shows it again.
		transform.Find("Image/Staff").gameObject.SetActive(true);
	}

	//おすすめのゲームへ遷移
	public void call_Osusume()
	{
		SingletonMB<AudioManager>.Instance._Play("SE_button");
		AdsViewSeting.Instance.ShowIntersView = true;
		DevConnector.Instance.OpenURL_DevWeb();
	}
}
