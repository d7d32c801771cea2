/*
 * Switches scenes. SceneLoad records the destination and blocks UI input. Depending on its flags
 * it may fade out first, then goes either straight to the destination or through LoadScene, where
 * LoadSceneMain reads NextLoadScene. After each load, OnLevelWasLoaded blocks input again and
 * starts a fade-in naming a callback; in this class input comes back only in Init_Scene.
 */
using UnityEngine;

using System.Collections.Generic;

using UnityEngine.SceneManagement;

using MyLibrary;

public class SceneLoadManager : SingletonMB<SceneLoadManager> {

    private const string LoadSceneName = "LoadScene";

    private string pNextLoadScene;

    public string NextLoadScene
    {
        get { return pNextLoadScene; }
    }


    public string GetSceneName
    {
        get { return SceneManager.GetActiveScene().name; }
    }

    private static Dictionary<string, int> hu;

	// Use this for initialization
	void Start () {
		SceneLoad("TitleScene", false, false);
	}

    void OnLevelWasLoaded()
    {

        SingletonMB<MainEventSystem>.Instance.EventSystemSetEnabled(false);

        // For example, SceneLoad("MapScene") with default flags fades out and loads LoadScene,
        // whose fade-in takes 0 s. It then loads MapScene, whose 1.5 s fade-in names MapStartMove
        // on AppMainManager. _InitScene gets no fade-in.
        switch(GetSceneName) {
            // main.unity
            case "_InitScene":
                break;

            // Loadscene
            case LoadSceneName:

                SingletonMB<FadingManager>.Instance.FadeIn(this.gameObject,"Init_Scene",0);
                break;

            // Mapscene
            case "MapScene":
                SingletonMB<FadingManager>.Instance.FadeIn(AppMainManager.Instance.gameObject, "MapStartMove", 1.5f);
                break;

            // == Default CallBak ==
            default:
                SingletonMB<FadingManager>.Instance.FadeIn(this.gameObject, "Init_Scene", 1.5f);
                break;
        }

    }

    private void Init_Scene()
    {
        SingletonMB<MainEventSystem>.Instance.EventSystemSetEnabled(true);
    }

    /// <summary>
    /// Sceneを移動させるメソッド
    /// </summary>
    /// <param name="mSceneName">移動先のシーン名</param>
    /// <param name="FadingEffect">フェードを行うかどうか</param>
    /// <param name="InLoadScene">ロードシーンを経由するかどうか</param>
    public void SceneLoad(string mSceneName, bool FadingEffect = true, bool InLoadScene = true)
    {

        SingletonMB<MainEventSystem>.Instance.EventSystemSetEnabled(false);

        //Loaddデータが入っていても、実行に来ていないのなら・データは捨てる
        pNextLoadScene = mSceneName;

        // Both fade branches pass 1.5 s to StopMainBGM and to FadeOut, and leave the scene change
        // to the method named in FadeOut, so they return here.
        if (FadingEffect && InLoadScene)
        {
			AppMainManager.Instance.StopMainBGM(1.5f);
            SingletonMB<FadingManager>.Instance.FadeOut(this.gameObject, "Move_LoadMainScene", 1.5f);
            return;
        }
        else if (FadingEffect && !InLoadScene)
        {
			AppMainManager.Instance.StopMainBGM(1.5f);
            SingletonMB<FadingManager>.Instance.FadeOut(this.gameObject, "Move_NextScene", 1.5f);
            return;
        }

        // Without a fade, the loading-screen route stops the BGM at once, while a direct switch
        // does not call StopMainBGM.
        if (InLoadScene)
        {
            AppMainManager.Instance.StopMainBGM(0);
            Move_LoadMainScene();
        }
        else
        {
            Move_NextScene();
        }
    }

    private void Move_LoadMainScene()
    {
        SceneManager.LoadScene(LoadSceneName);
    }

    private void Move_NextScene()
    {
        SceneManager.LoadScene(pNextLoadScene);
    }

    public void ReloadScene()
    {
        AppMainManager.Instance.StopMainBGM(0);
        SceneManager.LoadScene(GetSceneName);
    }

}
