/*
 * Starts the scene by refreshing ads, stopping gameplay and all sounds, then reloading audio.
 * GoToNextScene, called from a button, plays a click and hands off to AppMainManager.GameComplete.
 */
using UnityEngine;

public class SaveScene : MonoBehaviour
{
  
    [SerializeField]
    private Animator Amr;


    [SerializeField]
    private  GameObject Button;


    private void Awake()
    {
       
    }

    // Use this for initialization
    void Start ()
    {
        AdsViewSeting.Instance.Ads_SceneRefresh();
        GlobalData.GameMode = enGameMode.GameStop;
        SingletonMB<AudioManager>.Instance._ALLSoundStop();
        AppMainManager.Instance.LoadAudio(string.Empty, true);

        // Debug mode skips the animation and shows the button at once.
        if (GlobalData.Debug_ModeFlg)
        {
            Amr.enabled = false;
            Button.SetActive(true);
        }

    }

    //오브젝트연출끝나고 버튼으로 호출
    public void GoToNextScene()
    {
        SingletonMB<AudioManager>.Instance._Play("SE_button");
        AppMainManager.Instance.GameComplete();
               
    }
}
