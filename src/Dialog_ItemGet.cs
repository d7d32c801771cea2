/*
 * Reward dialog that adds one gem through ItemManager at start and shows "x1", with a sound once
 * opening finishes. Its close handler records DialogEvent.MenuPlay in PrefsManager, saves, and
 * then closes.
 */
using UnityEngine;
using UnityEngine.UI;

public class Dialog_ItemGet : Dialog_Main
{
	[HideInInspector]
	public int	GetItemCount = 0;

	public Dialog_ItemGet ()
	{

	}

	protected override void Vi_Awake ()
	{
	}

	protected override void Vi_Start ()
	{
		// Overwrites any value set on the field before start.
		GetItemCount = 1;
		SingletonMB <ItemManager>.Instance.GemsCoin_Add (GetItemCount, true);

		Text txComment = transform.Find ("Image/itemCount").GetComponent <Text>();
		txComment.text = "x" + GetItemCount;
	}

	protected override void Vi_Dialog_Open ()
	{
	}

	protected override void Vi_Dialog_Cloas ()
	{
	}

	protected override void Vi_Dialog_OpenAmEnd ()
	{
		SingletonMB <AudioManager>.Instance._Play ("SE_dia");
	}

	protected override void Vi_Dialog_CloasAmEnd ()
	{

	}

	public void		Call_DialogCloas ()
	{
		SingletonMB <PrefsManager>.Instance.Save_DialogEvent (DialogEvent.MenuPlay);
		SingletonMB <PrefsManager>.Instance.SAVE();
		Dialog_Cloas (true);
	}
}
