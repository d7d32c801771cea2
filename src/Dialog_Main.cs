/*
 * Base MonoBehaviour for popup dialogs that opens and closes them through a legacy Animation
 * component's "Am_DialogOpen" and "Am_DialogClose" clips, with empty virtual Vi_ hooks that
 * subclasses override at each stage. Unity's Awake and Start forward to Vi_Awake and Vi_Start, and
 * Start opens the dialog at once when AwakeAct is set. Opening runs the hook, activates the object
 * and plays the open clip; closing runs the hook and plays the close clip, and Dialog_CloasAmEnd
 * finishes teardown by clearing the Dialog_Manager record and then destroying or deactivating the
 * object. The remaining public methods are button handlers that play a click sound and then hand
 * off to sharing, review, scene loads or another dialog through singleton managers.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ダイアログ メイン　カスタマイズバージョン
/// </summary>
public class Dialog_Main : MonoBehaviour {
	
	//--公開変数------------------------------
	public bool AwakeAct;		//生成してすぐに起動する
	/// <summary>
	/// When true, Dialog_CloasAmEnd destroys the GameObject; when false it only deactivates it, so
	/// the same instance can be opened again.
	/// </summary>
	public bool DialogDestroyFlg;	//クローズまたいでゲームオブジェクト消去する

	/// <summary>
	/// Gates PlaySound_DialogOpen and PlaySound_DialogClose only; Dialog_Cloas decides its close
	/// sound from its own parameter instead.
	/// </summary>
	public bool OpenSound = true;		//SEをダイアログオープン時に実行する

	//--------------------------------


	
	protected virtual void Vi_Awake (){
		
	}
	protected virtual void Vi_Start (){

	}
	protected virtual void Vi_Dialog_Open (){
		
	}
	protected virtual void Vi_Dialog_Cloas (){
		
	}
	protected virtual void Vi_Dialog_OpenAmEnd (){
		
	}
	protected virtual void Vi_Dialog_CloasAmEnd (){

	}

	//ダイアログ移動・処理------------------------------------------
	void Awake ()
	{
		Vi_Awake ();

	}
	void Start ()
	{
		Vi_Start();

		//即始動
		if (AwakeAct)
		{
			Dialog_Open ();
		}
	}

	//オープン
	public void Dialog_Open ()
	{

		// The hook runs before SetActive(true), so a subclass can fill in its UI before the dialog
		// becomes visible.
		Vi_Dialog_Open ();

		transform.gameObject.SetActive(true);
		transform.GetComponent<Animation>().Play("Am_DialogOpen");
		
	}

	//オープン /その场表示用
	public void Dialog_Open_DontPlayAnimation()
	{
		Animation anim = transform.GetComponent<Animation>();

		Vi_Dialog_Open ();
		
		transform.gameObject.SetActive(true);
		// Moving the clip time to its full length before Play makes the clip sample its last
		// frame, so the dialog shows its fully opened pose with no transition.
		anim["Am_DialogOpen"].time = anim["Am_DialogOpen"].clip.length;
		anim.Play("Am_DialogOpen");
		
	}

	//オープンアニメ終了
	public void Dialog_OpenAmEnd ()
	{
		Vi_Dialog_OpenAmEnd();
	}

	//クローズ
	public void Dialog_Cloas (bool SoundPlay = true)
	{
		//サウンド
		if(SoundPlay)
			SingletonMB<AudioManager>.Instance._Play("SE_popup_close");

		Vi_Dialog_Cloas ();
		// The object stays active here; deactivation or destruction only happens when
		// Dialog_CloasAmEnd is invoked, which nothing in this class does.
		transform.GetComponent<Animation>().Play("Am_DialogClose");
	}

	//クローズ /その場消去
	public void Dialog_Cloas_DontPlayAnimation()
	{
		Animation anim = transform.GetComponent<Animation>();
		Vi_Dialog_Cloas ();
		anim["Am_DialogClose"].time = anim["Am_DialogClose"].clip.length;
		anim.Play("Am_DialogClose");
	}
	
	//クローズアニメ終了
	public void Dialog_CloasAmEnd ()
	{
		// Stopping the clip first means no animation is still running on an object that is about
		// to be deactivated or destroyed.
		transform.GetComponent<Animation>().Stop();
		
		//マネージャーでダイアログ情報消去
		SingletonMB<Dialog_Manager>.Instance.DeleteDialog();

		//各ダイアログ消えます
		Vi_Dialog_CloasAmEnd();

		//消去
		if (DialogDestroyFlg)
		{
			Destroy(gameObject);
		}
		else //非活性
		{
			transform.gameObject.SetActive(false);
		}
	}

	//ダイアログ処理用メソド-----------------------------
	public void PlaySound_DialogOpen()
	{
		if(OpenSound)
			SingletonMB<AudioManager>.Instance._Play("SE_popup_open");
	}
	public void PlaySound_DialogClose()
	{
		if(OpenSound)
			SingletonMB<AudioManager>.Instance._Play("SE_popup_close");
	}

	//SNS
	public void Call_SNS()
	{
		SingletonMB<AudioManager>.Instance._Play("SE_button");
		SocialManager.Instance.call_SNS_Default();
	}

	//レビュー
	public void Call_Review()
	{
		SingletonMB<AudioManager>.Instance._Play("SE_button");
		SocialManager.Instance.call_ReviewURL();
	}

	//次のステージへ
	public virtual void Call_NextLevel()
	{
		SingletonMB<AudioManager>.Instance._Play("SE_button");
		// The next level is the saved stage level plus one: a saved 4 sets StageNextLevel to 5
		// before "SaveScene" loads.
		GlobalData.StageNextLevel = SingletonMB<PrefsManager>.Instance.Load_StageLevel() + 1;
		SingletonMB<SceneLoadManager>.Instance.SceneLoad("SaveScene", true, false);
	}

	//リプレイ
	public void Call_Replay()
	{
		SingletonMB<AudioManager>.Instance._Play("SE_button");
		// Replay opens another dialog through Dialog_Manager instead of loading a scene.
		SingletonMB<Dialog_Manager>.Instance.OpenDialog("Dialog_MenuPlay", true);
	}

	//ホームへ
	public void Call_Home()
	{
		SingletonMB<AudioManager>.Instance._Play("SE_button");
		SingletonMB<SceneLoadManager>.Instance.SceneLoad("MapScene", true, false);
	}

	//ダイアログキャンセル
	public void Call_DialogCloas()
	{
		SingletonMB<AudioManager>.Instance._Play("SE_button");
		Dialog_Cloas(true);
	}
}
