/*
 * Subclass of Dialog_Main that overrides all six hooks with empty bodies, so it behaves exactly
 * like the base dialog; each hook marks where per-dialog open and close logic would go.
 */
using UnityEngine;
using UnityEngine.UI;

public class Dialog_Template : Dialog_Main
{
	public Dialog_Template()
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
}
