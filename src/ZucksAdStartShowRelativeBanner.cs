/*
 * Survives scene loads and hides the inherited banner when destroyed.
 */
using UnityEngine;

public class ZucksAdStartShowRelativeBanner : ZucksAdNetworkBanner
{
	void Awake () {
		DontDestroyOnLoad (this);
	}

	void Start ()
	{
	}

	void OnDestroy()
	{
		// バナー広告を非表示にします
		Hide ();
	}
}
