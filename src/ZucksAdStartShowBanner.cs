/*
 * Shows the inherited banner on Start and hides it when destroyed.
 */
using UnityEngine;

public class ZucksAdStartShowBanner : ZucksAdNetworkBanner
{
	void Start ()
	{
		// バナー広告を表示します。
		Show ();
	}

	void OnDestroy()
	{
		Hide ();
	}
}
