/*
 * Grants 10 gems through ItemManager at start and shows "x10", then plays a sound once opening
 * finishes; it defines no close handler of its own.
 */
using UnityEngine;
using UnityEngine.UI;

public class Dialog_ItemGet_FirstGame : Dialog_Main
{
	[HideInInspector]
	public int	GetItemCount = 0;

	public Dialog_ItemGet_FirstGame ()
	{

	}

	protected override void Vi_Awake ()
	{
	}

	protected override void Vi_Start ()
	{
		GetItemCount = 10;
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
}
