/*
 * Plays a named clip on this object's Animation and, when AnimationEnd is called, sends a stored
 * message to a target object and optionally destroys itself.
 */
using UnityEngine;

public class AdvAnimation : MonoBehaviour
{
	private GameObject		goTarget = null;
	private string			stFunctionName;

	private bool			EndDestroyFlg = false;

	//================
	// アニメ再生
	//================
	public void PlayAnimation (string AmName, GameObject mTarget, string mFunctionName, bool mEndDestroyFlg = false)
	{
		goTarget = mTarget;
		stFunctionName = mFunctionName;
		EndDestroyFlg = mEndDestroyFlg;

		GetComponent<Animation>().Play (AmName);
	}

	//================
	// アニメの終了待ち
	//================
	public void AnimationEnd ()
	{
		Coll_SendMessage ();
		
		if (EndDestroyFlg) {
			Destroy (this.gameObject);
		}
	}

	//================
	// コールパック
	//================
	void Coll_SendMessage ()
	{
		// Skipped when no target or an empty method name was given.
		if (null != goTarget && string.Empty != stFunctionName) {
			goTarget.SendMessage (stFunctionName);
		}
	}
}
