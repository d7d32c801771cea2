/*
 * Shows a stage's clear panel image, loaded from Resources, and hides some of the mini panels over
 * it. PanelOpen first reactivates every mini panel and then hides the first mOpenCount of them,
 * capped at the array length.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelPearent : MonoBehaviour {

	public GameObject[] MiniPanels;
	[SerializeField]
	Image Panelimg;

	//----非公開変数----
	int MiniPanels_MAXCount;
	//------------------


	// Use this for initialization
	void Awake () {

		// Cached once in Awake; PanelOpen and PanelReset both rely on it.
		MiniPanels_MAXCount = MiniPanels.Length;
	}
	
	// ミニパネル起動
	public void PanelOpen (int mNowStage ,int mOpenCount) {
		//最大数
		if (mOpenCount > MiniPanels_MAXCount)
		{
			// With 9 mini panels, a request for 12 hides all 9; zero or a negative count hides
			// none.
			mOpenCount = MiniPanels_MAXCount;
		}

		//画像更新
		PanelReset();
		string pathstr = "ClearPanel/panel_stg" + mNowStage.ToString ();
		// Stage 3 loads "ClearPanel/panel_stg3".
		Sprite mSprite = (Sprite)Resources.Load (pathstr, typeof(Sprite));
		Panelimg.sprite = mSprite;
		mSprite = null;

		for (int i = 0 ; i < mOpenCount ; i++)
		{
			MiniPanels[i].SetActive(false);
		}
	}
	//手元画像リセット
	public void PanelReset()
	{
		for (int i = 0 ; i < MiniPanels_MAXCount; i++)
		{
			MiniPanels[i].SetActive(true);
		}
	}
}
