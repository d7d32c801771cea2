/*
 * Survives scene loads and hides the interstitial when destroyed.
 */
using UnityEngine;

public class ZucksAdStartShowInterstitial : ZucksAdNetworkInterstitial
{
	void Awake () {
		DontDestroyOnLoad (this);
	}

	void OnDestroy()
	{
		// インタラクティブ広告を非表示にします
		HideInterstitial ();
	}
}
