/*
 * Drives the loading screen. On Start it reads the target scene from SceneLoadManager and loads it
 * asynchronously with activation held back. A coroutine then copies load progress into a
 * fill-image gauge every frame until the load reaches the held point, and only then lets the new
 * scene activate.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class LoadSceneMain : MonoBehaviour
{
	private AsyncOperation async;

	// ローディング画像
	[SerializeField]
	private UnityEngine.UI.Image LoadingBar;

	void Awake ()
	{
		// Loadingゲージを０で初期化
		LoadingBar.fillAmount = 0f;
	}

	void Start()
	{
        AdsViewSeting.Instance.Ads_SceneRefresh();
        Start_Load(SingletonMB<SceneLoadManager>.Instance.NextLoadScene );
	}

    void OnDestroy()
    {
        if(null != async) {
            async = null;
        }
    }

    /// <summary>
    /// シーンの読み込みをタイトルやメインから実施
    /// </summary>
	private void Start_Load(string SceneName = "") {

		if (string.IsNullOrEmpty(SceneName)) {
            Debug.LogError ("ApplicationLoadScene Start_Load >> NoLoadSceneName");
			SceneManager.LoadScene (1);	// 読み込み先のシーンが不明なまま来た場合はタイトル画面へ
			return;
		}

		// シーンの読み込み
		this.async = SceneManager.LoadSceneAsync (SceneName);
		// 読み込んだシーンを、すぐに表示させない
		this.async.allowSceneActivation = false;
		// 読み込み状況をゲージに表示するコルーチンを起動
		base.StartCoroutine ("SceneLoad_AsynchronousLoading");
	}

	// シーンの読み込み終了後に切り替え
	private void NextScene ()
	{
		this.async.allowSceneActivation = true;
	}

	// ゲージを動かす
	// 読み込み状況を返す
	private bool UpdateLoading ()
	{
		// .9でロード完了と見なされるので 1(100%)を代入
		if (0.9f <= this.async.progress || this.async.isDone) {
			// With activation disabled, Unity stops progress at 0.9, so 0.9 counts as finished.
			// For example, progress 0.45 shows a bar at 0.45, while 0.9 fills it to 1 and returns
			// true.
			this.LoadingBar.fillAmount = 1f;
			return true;
		}

		// ↓.9(読み込み完了)になるまで、ゲージを動かす処理
		this.LoadingBar.fillAmount = this.async.progress;
		return false;
	}

	// コルーチンによる非同期処理
	// 読み込みが完了するまで毎フレームゲージを更新する
	IEnumerator SceneLoad_AsynchronousLoading ()
	{
		bool Load_Flg = false;
		// Polls once per frame. The loop ends on the first frame UpdateLoading reports done, and
		// NextScene then releases activation.
		do {
			Load_Flg = UpdateLoading ();
			yield return new WaitForEndOfFrame();
		} while (!Load_Flg);

		//シーン遷移
		NextScene ();
	}
}
