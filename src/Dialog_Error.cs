/*
 * Error dialog whose retry button plays a sound, sets a flag and closes without animation; once
 * the close hook runs, the flag makes it restart the NTP time sync.
 */
using UnityEngine;

public class Dialog_Error : Dialog_Main
{
	private bool RetryTimeFlg = false;

	public Dialog_Error ()
	{
	}

	protected override void Vi_Awake ()
	{
	}

	protected override void Vi_Start ()
	{
	}

	protected override void Vi_Dialog_Open ()
	{
	}

	protected override void Vi_Dialog_Cloas ()
	{
	}

	protected override void Vi_Dialog_OpenAmEnd ()
	{
	}

	protected override void Vi_Dialog_CloasAmEnd ()
	{
		// Only a close triggered by the retry button restarts the sync.
		if (RetryTimeFlg) {
			NtpTimeManager.Instance.SyncDate_Start ();
		}
	}

	public void Call_RetryNTPTime ()
	{
		SingletonMB <AudioManager>.Instance._Play ("SE_button");
		RetryTimeFlg = true;

		Dialog_Cloas_DontPlayAnimation ();
	}
}
