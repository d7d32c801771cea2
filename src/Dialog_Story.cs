/*
 * Story list dialog that, on each open, reads one saved flag per chapter 1 to 6 and shows either
 * that chapter's unlocked or locked button. Flags are ints stored under "Story." plus the chapter
 * tag, and only 1 means unlocked. Call_StoryPlay records "MapScene" as the scene to return to and
 * the chosen tag, then loads "AdvScene".
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ストーリーダイアログ
/// </summary>
public class Dialog_Story : Dialog_Main
{
	//--公開変数-----------

	//【全てセッテイング必要】
	public Transform[] OpenStoryButton;		//開いている時ボタン　要素数　ストーリー数分
	/// <summary>
	/// Both arrays are indexed directly by chapter number 1 to 6, so each needs at least seven
	/// elements; element 0 is never touched here.
	/// </summary>
	public Transform[] CloseStoryButton;	//閉じている時　要素数　ストーリー数分




	public Dialog_Story()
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
		//ストーリー状況
		//１
		StoryButtonOpen(1,"st1_Start");
		//２
		StoryButtonOpen(2,"st2_Start");
		//３
		StoryButtonOpen(3,"st3_Start");
		//４
		StoryButtonOpen(4,"st4_Start");
		// ５
		StoryButtonOpen(5,"st5_Start");
		// ６
		StoryButtonOpen(6,"st6_Start");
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
	
	
	private void StoryButtonOpen(int index ,string AdvTag)
	{
		string key = "Story." + AdvTag;
		// A missing key falls back to 0, and any value other than 1 counts as locked; chapter 3
		// reads "Story.st3_Start".
		bool isOpen = ( SingletonMB<PrefsManager>.Instance.Load_CustomInt (key, 0) == 1 ? true:false );
		OpenStoryButton[index].gameObject.SetActive(isOpen);
		CloseStoryButton[index].gameObject.SetActive(!isOpen);
	}
	
	//ストーリー再生
	public void Call_StoryPlay(string mAdvSceneTag)
	{
		SingletonMB<AudioManager>.Instance._Play("SE_button");

		//シーン切り替え
		GlobalData.AdvNextSceneName = "MapScene";				//データセット
		// Both values are set before SceneLoad, so they are in place when the load begins.
		AppMainManager.Instance.AdvSceneTag = mAdvSceneTag;		//データセット
		SingletonMB<SceneLoadManager>.Instance.SceneLoad ("AdvScene",true,true);
	}
}
