/*
 * A persistent singleton that drives sound loading, background music, movement between the map,
 * game and story (Adv) scenes, and the one-time dialogs shown when a stage starts. Cross-scene
 * progress lives in GlobalData. "Already shown" flags are PrefsManager integers set to 1 on first
 * display. A stage start runs StageDialogEventCheck, which first tests a gate level with
 * StagelockCheck and OpenStageRockcheck; if that opens the lock dialog, nothing more happens.
 * Otherwise a help, review or SNS dialog opens once, and later visits fall through to
 * OpenMenuPlay_And_MoveAds_check and Movie_PlayCheck, which choose between the ad-video dialog and
 * the menu dialog.
 */
using UnityEngine;
using UnityEngine.Analytics;
using System.Collections.Generic;
using System;
using UnityEngine.SceneManagement;

public class AppMainManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake and never replaced, so Instance returns that first object for the
    /// rest of the run.
    /// </summary>
    private static AppMainManager myInstance;
    public static AppMainManager Instance
    {
        get { return myInstance; }
    }

    /// <summary>
    /// Written by OpenAdvScene just before AdvScene is loaded, so that scene can read which story
    /// tag to run.
    /// </summary>
    [HideInInspector]
    public string AdvSceneTag;

    /// <summary>
    /// Set by StagelockCheck for gate levels before the lock test, so the value is in place when
    /// the lock dialog opens.
    /// </summary>
    private int lockStageOpenStartCount;
    public int LockStageOpenStartCount { get { return lockStageOpenStartCount; } }
    /// <summary>
    /// Set by OpenStageRockcheck only when a stage is found locked; it keeps the last locked level
    /// until another lock is found.
    /// </summary>
    private int lockStagelevel;
    public int LockStagelevel { get { return lockStagelevel; } }

    private static Dictionary<string, int> hm;

    /// <summary>
    /// Name of the track started by PlayMainBGM, or empty when none is tracked; StopMainBGM reads
    /// and clears it.
    /// </summary>
    private string PlayBGM = string.Empty;
    /// <summary>
    /// Static track name recorded by the Stage cases of LoadAudio; nothing in this class clears it.
    /// </summary>
    public static string StageBGM = string.Empty;

    /// <summary>
    /// Awake
    /// </summary>
    void Awake()
    {
        // The first instance keeps itself across scene loads, and any later copy, such as one
        // placed in a reloaded scene, destroys its own GameObject.
        if (myInstance == null)
        {
            Screen.fullScreen = false;
            myInstance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }


    /// <summary>
    /// Start
    /// </summary>
    void Start()
    {
        //루프 없는 사운드를 미리 넣어둔다.
        LoadAudio("InitAudioData");
    }


    /// <summary>
    /// Game Clear Setting
    /// </summary>
    /// <param name="EventName"></param>
    /// <param name="DataName"></param>
    /// <param name="data"></param>
    public void UnityAnalytics_CustomEvent(string EventName, string DataName, object data)
    {
        // The event is always named "GameOver" and carries only GlobalData.StageLevel under
        // "stage", whatever arguments are passed.
        string eventName = "GameOver";
        var eventData = new Dictionary<string, object>();
        eventData.Add("stage", GlobalData.StageLevel);
        Analytics.CustomEvent(eventName, eventData);
    }


    /// <summary>
    /// Play BGM 
    /// </summary>
    /// <param name="SundName"></param>
    public void PlayMainBGM(string SundName, float Time = 1.5f)
    {
        // Recorded before playing so StopMainBGM can later stop the same track by name.
        PlayBGM = SundName;

        // A positive Time goes to the timed _PlayEffect call with that value; zero or a negative
        // value plays at once through _Play.
        if (Time> 0) SingletonMB<AudioManager>.Instance._PlayEffect(SundName, Time);
        else SingletonMB<AudioManager>.Instance._Play(SundName);
    }

    /// <summary>
    /// Stop BGM 
    /// </summary>
    public void StopMainBGM(float Time= 1.5f)
    {
        // With no tracked track the call returns, so repeated stops are harmless; music started
        // without PlayMainBGM is never stopped here.
        if (string.Empty == PlayBGM) return;

        if (Time > 0) SingletonMB<AudioManager>.Instance._StopEffect(PlayBGM, Time);
        else SingletonMB<AudioManager>.Instance._Stop(new string[] { PlayBGM });

        // Cleared so a second stop does nothing until PlayMainBGM records a track again.
        PlayBGM = string.Empty;
    }


    /// <summary>
    /// SE 음악 데이터 셋팅
    /// enumSoundType.SE
    /// enumSoundType.BGM
    /// </summary>
    /// <param name="TypeName"></param>
    public void LoadAudio(string TypeName = "", bool SoundUnLoad = true)
    {
        // An empty TypeName falls back to the current scene name, so scene names such as
        // "TitleScene" act as keys in the switch below.
        var Key = (string.Empty != TypeName) ? TypeName : SingletonMB<SceneLoadManager>.Instance.GetSceneName;
        // By default the AudioManager's _Destroy(false) runs before the new entries are
        // registered; passing SoundUnLoad false registers without that call.
        if (SoundUnLoad) SingletonMB<AudioManager>.Instance._Destroy(false);

        // A key that matches no case registers nothing, but the _Destroy call above has already
        // run if SoundUnLoad was true.
        switch (Key)
        {
            case "InitAudioData":
                SingletonMB<AudioManager>.Instance._SetData("SE_story", enumSoundType.SE, true, 1.0f, false);
                SingletonMB<AudioManager>.Instance._SetData("SE_start", enumSoundType.SE, true, 1.0f, false);
                SingletonMB<AudioManager>.Instance._SetData("SE_button", enumSoundType.SE, true, 1.0f, false);
                SingletonMB<AudioManager>.Instance._SetData("SE_dia", enumSoundType.SE, true, 1.0f, false);
                SingletonMB<AudioManager>.Instance._SetData("SE_popup_open", enumSoundType.SE, true, 1.0f, false);
                SingletonMB<AudioManager>.Instance._SetData("SE_popup_close", enumSoundType.SE, true, 1.0f, false);
                break;

            case "TitleScene":
                SingletonMB<AudioManager>.Instance._SetData("BGM_top", enumSoundType.BGM, false, 1.0f);
                break;
            case "MapScene":
                SingletonMB<AudioManager>.Instance._SetData("BGM_map", enumSoundType.BGM, false, 1.0f);
                break;
            case "GameScene":
                SingletonMB<AudioManager>.Instance._SetData("SE_clear", enumSoundType.BGM, false, 7.0f, false);
                SingletonMB<AudioManager>.Instance._SetData("SE_getstar1", enumSoundType.SE, false, 1.0f, false);
                SingletonMB<AudioManager>.Instance._SetData("SE_getstar2", enumSoundType.SE, false, 1.0f, false);
                SingletonMB<AudioManager>.Instance._SetData("SE_getstar3", enumSoundType.SE, false, 1.0f, false);
                SingletonMB<AudioManager>.Instance._SetData("SE_gameover", enumSoundType.SE, false, 1.0f, false);
                SingletonMB<AudioManager>.Instance._SetData("SE_kirakira", enumSoundType.SE, false, 1.0f, false);
                break;
            case "SaveScene":
                SingletonMB<AudioManager>.Instance._SetData("SE_save_ok", enumSoundType.SE, false, 1.0f, false);
                break;
            case "AdvSet":
                SingletonMB<AudioManager>.Instance._SetData("BGM_normal", enumSoundType.BGM, false, 1.0f);
                SingletonMB<AudioManager>.Instance._SetData("BGM_gag", enumSoundType.BGM, false, 1.0f);
                SingletonMB<AudioManager>.Instance._SetData("BGM_suspicious", enumSoundType.BGM, false, 1.0f);
                SingletonMB<AudioManager>.Instance._SetData("BGM_gorgeous", enumSoundType.BGM, false, 1.0f);
                break;
            // Each Stage case also stores its track name in StageBGM, so code elsewhere can find
            // which stage track was loaded.
            case "Stage1":
                StageBGM = "BGM_Stage1";
                SingletonMB<AudioManager>.Instance._SetData("BGM_Stage1", enumSoundType.BGM, false, 1.0f);
                break;
            case "Stage2":
                StageBGM = "BGM_Stage2";
                SingletonMB<AudioManager>.Instance._SetData("BGM_Stage2", enumSoundType.BGM, false, 1.0f);
                break;
            case "Stage3":
                StageBGM = "BGM_Stage3";
                SingletonMB<AudioManager>.Instance._SetData("BGM_Stage3", enumSoundType.BGM, false, 1.0f);
                break;
            case "Stage4":
                StageBGM = "BGM_Stage4";
                SingletonMB<AudioManager>.Instance._SetData("BGM_Stage4", enumSoundType.BGM, false, 1.0f);
                break;
            case "Stage5":
                StageBGM = "BGM_Stage5";
                SingletonMB<AudioManager>.Instance._SetData("BGM_Stage5", enumSoundType.BGM, false, 1.0f);
                break;
            case "Stage6":
                StageBGM = "BGM_Stage6";
                SingletonMB<AudioManager>.Instance._SetData("BGM_Stage6", enumSoundType.BGM, false, 1.0f);
                break;
        }
    }


    /// <summary>
    /// Game BGM Setting
    /// </summary>
    /// <param name="CurrentLevel"></param>
    public void GamePlayBGMLoad(int CurrentLevel)
    {
        //1-20, 21-40, 41-60, 61-80, 81-99, 100
        if (CurrentLevel < 21) LoadAudio("Stage1");
        else if (CurrentLevel < 41) LoadAudio("Stage2");
        else if (CurrentLevel < 61) LoadAudio("Stage3");
        else if (CurrentLevel < 81) LoadAudio("Stage4");
        else if (CurrentLevel < 100) LoadAudio("Stage5");
        else LoadAudio("Stage6");
    }


    /// <summary>
    /// Map scene To Level Select
    /// </summary>
    public void MapStartMove()
    {
        // A pending next level is used only when it is nonzero and not above MAXStageLevel.
        if (0 != GlobalData.StageNextLevel && GlobalData.MAXStageLevel>= GlobalData.StageNextLevel)
        {
            // A locked gate level has already had its lock dialog opened inside StagelockCheck, so
            // there is nothing to do here.
            if (StagelockCheck(GlobalData.StageNextLevel))
            {
                //(club)잠김처리로 넘어온후 그곳으로 뛰고 멈춰가있음..
            }
            else
            {
                LevelsMap.GoToLevel(GlobalData.StageNextLevel);
            }
        }
        else 
        {
            // Values that fail the range test are reset to 0 as well, and input is re-enabled
            // before the first-visit dialog is considered.
            GlobalData.StageNextLevel = 0;
            SingletonMB<MainEventSystem>.Instance.EventSystemSetEnabled(true);

            //처음으로 Map에 들어갓을때만 연출..
            OpenFirstGameItemGetDialog();
        }
    }



    /// <summary>
    /// Stage Information To Main Game Scene
    /// </summary>
    public void PlayMainGame()
    {
        var Number = GlobalData.StageLevel;
        // Levels 1, 20, 40, 60 and 80 go through OpenAdvScene, which loads GameScene itself once
        // the story has been seen. Any other level loads GameScene directly.
        switch (Number)
        {
            case 1:
                OpenAdvScene("st1_Start");
                break;
            case 20:
                OpenAdvScene("st2_Start");
                break;
            case 40:
                OpenAdvScene("st3_Start");
                break;
            case 60:
                OpenAdvScene("st4_Start");
                break;
            case 80:
                OpenAdvScene("st5_Start");
                break;
            default:
                SingletonMB<SceneLoadManager>.Instance.SceneLoad("GameScene");
                break;
        }
    }


    /// <summary>
    /// Clear Adv to Main
    /// </summary>
    public void GameComplete()
    {
        var Number = GlobalData.StageLevel;
        // Only level 100 leads to the closing story; every other level returns to MapScene.
        switch (Number)
        {
            case 100:
                OpenAdvScene("st6_Start");
                break;
            default:
                //ToMain
                SingletonMB<SceneLoadManager>.Instance.SceneLoad("MapScene", true, false);
                break;
        }
    }


    /// <summary>
    /// Open Adv Scene
    /// </summary>
    /// <param name="AdvTag"></param>
    public void OpenAdvScene(string AdvTag)
    {
        // Each story tag has its own flag, so a story plays once per saved profile.
        var Key = "Story." + AdvTag;
        var Check = (SingletonMB<PrefsManager>.Instance.Load_CustomInt(Key) == 1) ? true : false;

        // The flag is saved before AdvScene loads, so the story counts as seen even if that scene
        // is left early.
        if (!Check)
        {
            SingletonMB<PrefsManager>.Instance.Save_CustomInt(Key, 1);
            SingletonMB<PrefsManager>.Instance.SAVE();

            Instance.AdvSceneTag = AdvTag;
            // Entered from MapScene, the story continues into GameScene (a stage opening); entered
            // from anywhere else it returns to MapScene (the ending after a clear).
            if ("MapScene" == SingletonMB<SceneLoadManager>.Instance.GetSceneName) GlobalData.AdvNextSceneName = "GameScene";
            else GlobalData.AdvNextSceneName = "MapScene";

            SingletonMB<SceneLoadManager>.Instance.SceneLoad("AdvScene");
        }
        else
        {
            //Already Check.
            if ("MapScene" == SingletonMB<SceneLoadManager>.Instance.GetSceneName) SingletonMB<SceneLoadManager>.Instance.SceneLoad("GameScene");
            else SingletonMB<SceneLoadManager>.Instance.SceneLoad("MapScene", true, false);
        }
    }


    /// <summary>
    /// 레벨 시작할때 예외처리 필요한 레벨(도움말,리뷰,SNS) 체크
    /// </summary>
    public void StageDialogEventCheck()
    {
        //scene index
        var Number = GlobalData.StageLevel;
        // Only gate levels 21, 41, 61 and 81 can come back locked, and in that case the lock
        // dialog is already open, so no other dialog opens.
        bool locked = false;
        locked = StagelockCheck(Number);
        
        //잠김판의 경우 OpenDialog..
        //리뷰 / SNS를 중첩시키지 말고 StageNo값으로만 체크하도록 수정.)
        if (!locked)
        {
            // Every branch ends in one dialog. Each one-time dialog falls back to the menu and ad
            // path after its first showing.
            switch (Number)
            {
                case 1:                         //도움말
                    OpenHelpDialog();
                    break;
                // Level 15 uses the key "RevueCheck15" and multiples of ten use keys like
                // "PushSNS30", so each level keeps its own flag. The gate levels are in no case
                // and reach default when unlocked.
                case 15:    //첫번째 리뷰팝업.
                    OpenReviewcheck("RevueCheck" + Number.ToString());
                    break;
                case 10:
                case 20:
                case 30:
                case 40:
                case 50:
                case 60:
                case 70:
                case 80:
                case 90:
                case 100:
                    OpenSNScheck("PushSNS" + Number.ToString());
                    break;
                default:                        //그외 계이임 시작또는 무료광고 체.
                    OpenMenuPlay_And_MoveAds_check();
                    break;
            }
        }
    }


    /// <summary>
    /// ステージのロックをチェック
    /// </summary>
    /// <param name="mLevel"></param>
    /// <returns></returns>
    public bool StagelockCheck(int mLevel)
    {
        bool locked = false;
        // Side effect: for a locked gate level this opens the lock dialog. It is called from both
        // MapStartMove and StageDialogEventCheck.
        switch (mLevel)
        {
            case 21:
                // The count is set whether or not the stage turns out to be locked; non-gate
                // levels leave the previous count unchanged.
                lockStageOpenStartCount=30;
                locked = OpenStageRockcheck(mLevel);
                break;
            case 41:
                lockStageOpenStartCount = 70;
                locked = OpenStageRockcheck(mLevel);
                break;
            case 61:
                lockStageOpenStartCount = 115;
                locked = OpenStageRockcheck(mLevel);
                break;
            case 81:
                lockStageOpenStartCount = 155;
                locked = OpenStageRockcheck(mLevel);
                break;
            default:
                locked = false;
                break;
        }
        return locked;
    }


    /// <summary>
    /// 게임 최초 시작 시 보여주는 연출.
    /// </summary>
    public void OpenFirstGameItemGetDialog()
    {
        //Open Ads Depth
        var Key = "ItemGet.FirstGame0001";
        // This flag is set and saved before the dialog opens, so the dialog appears at most once.
        var Check = (SingletonMB<PrefsManager>.Instance.Load_CustomInt(Key) == 1) ? true : false;
        if (!Check)
        {
            SingletonMB<PrefsManager>.Instance.Save_CustomInt(Key, 1);
            SingletonMB<PrefsManager>.Instance.SAVE();
            SingletonMB<Dialog_Manager>.Instance.OpenDialog("Dialog_ItemGet_FirstGame");
        }
    }


    /// <summary>
    /// 첫0000.Stage1 시작시 도움말 확인.
    /// Dialog_Help
    /// </summary>
    public void OpenHelpDialog()
    {
        //Open Ads Depth
        var Key = "FastHelp.0001";
        // The first time, only the help dialog opens; the menu and ad path is left out on that
        // visit.
        var Check = (SingletonMB<PrefsManager>.Instance.Load_CustomInt(Key) == 1) ? true : false;
        if (!Check)
        {
            SingletonMB<PrefsManager>.Instance.Save_CustomInt(Key, 1);
            SingletonMB<PrefsManager>.Instance.SAVE();
            SingletonMB<Dialog_Manager>.Instance.OpenDialog("Dialog_Help");
        }
        else
        {
            OpenMenuPlay_And_MoveAds_check();
        }
    }


    /// <summary>
    /// Open Review
    /// </summary>
    void OpenReviewcheck(string KeyName)
    {
        //Open Ads Depth
        var Key = KeyName;
        // This follows the same show-once pattern as the help dialog, keyed by the name built in
        // StageDialogEventCheck.
        var Check = (SingletonMB<PrefsManager>.Instance.Load_CustomInt(Key) == 1) ? true : false;
        if (!Check)
        {
            SingletonMB<PrefsManager>.Instance.Save_CustomInt(Key, 1);
            SingletonMB<Dialog_Manager>.Instance.OpenDialog("Dialog_Review");
        }
        else
        {
            OpenMenuPlay_And_MoveAds_check();
        }
    }


    /// <summary>
    /// Open SNS
    /// </summary>
    void OpenSNScheck(string KeyName)
    {
        //Open Ads Depth
        var Key = KeyName;
        var Check = (SingletonMB<PrefsManager>.Instance.Load_CustomInt(Key) == 1) ? true : false;
        if (!Check)
        {
            SingletonMB<PrefsManager>.Instance.Save_CustomInt(Key, 1);
            SingletonMB<Dialog_Manager>.Instance.OpenDialog("Dialog_SNS");
        }
        else
        {
            OpenMenuPlay_And_MoveAds_check();
        }
    }


    /// <summary>
    /// Stage ロックチェック。
    /// Open Stage Test
    /// </summary>
    /// <param name="stageNo"></param>
    bool OpenStageRockcheck(int stageNo)
    {
        bool unlocked = false;
        // A stored value of exactly 1 means unlocked; any other value counts as locked.
        int count = SingletonMB<PrefsManager>.Instance.Load_StageRock(stageNo);
        unlocked = (count == 1 ? true : false);

        //ROCK LOCK
        if (!unlocked)
        {
            // On a lock, the method records the level, re-enables input so the dialog can be used,
            // and opens the lock dialog. The return value is true for locked, the inverse of the
            // local name.
            lockStagelevel = stageNo;
            SingletonMB<MainEventSystem>.Instance.EventSystemSetEnabled(true);
            SingletonMB<Dialog_Manager>.Instance.OpenDialog("Dialog_StageLock");
            return true;
        }
        
        return false;
    }


    /// <summary>
    /// Open Menu And Play
    /// + Open Ads Depth
    /// </summary>
    void OpenMenuPlay_And_MoveAds_check()
    {
        // Fast_GamePlay is a one-shot flag: when set, it is cleared and the menu opens directly,
        // skipping the ad roll once.
        if (!GlobalData.Fast_GamePlay)
        {
            //현재 동영상 광고 체크..
            Movie_PlayCheck();
        }
        else
        {
            GlobalData.Fast_GamePlay = false;
            SingletonMB<Dialog_Manager>.Instance.OpenDialog("Dialog_MenuPlay");
        }
    }



    /// <summary>
    /// Ads Movie Play Ckeck.
    /// </summary>
    public void Movie_PlayCheck()
    {
        //광고제거 체크..
        int coin = SingletonMB<PrefsManager>.Instance.Load_GameCoin();

        // Example from a count of 0: the first three calls take the else branch and raise the
        // count to 3, each opening the menu. The fourth call rolls the die. A coin total of 999999
        // or more always takes the else branch.
        if (3 <= GlobalData.PlayMoviCount && 999999 > coin)
        {
            //현재 갯수로부터 Random비교..
            if (UnityEngine.Random.Range(0, 3) == 1)
            {
                // The count is reset before the video check, so it restarts from 0 even when no
                // video turns out to be ready.
                GlobalData.PlayMoviCount = 0;

                try
                {
                    // With a video ready its dialog opens instead of the menu; without one, or on
                    // a NullReferenceException, the menu dialog below opens.
                    if (AdsManager.instance.CheckShowVideo())
                    {
                        SingletonMB<Dialog_Manager>.Instance.OpenDialog("Dialog_AdsMovie");
                        return;
                    }
                }
                catch (NullReferenceException)
                {
                    Debug.Log("NullReferenceException >> Popup_Movi");
                }
            }
        }
        else
        {
            // The count stops rising at 100.
            if (100 > GlobalData.PlayMoviCount) GlobalData.PlayMoviCount++;
        }

        SingletonMB<Dialog_Manager>.Instance.OpenDialog("Dialog_MenuPlay");
        // Range(0, 5) returns 0 to 4, so after the menu dialog opens there is a one-in-five chance
        // of requesting an interstitial.
        if (UnityEngine.Random.Range(0, 5) == 1)
        {
            try
            {
                AdsManager.instance.ctrlShowInters(false, 9999);
            }
            catch (NullReferenceException)
            {
                Debug.Log("NullReferenceException >> AdsManager.instance.ctrlShowInters");
            }
        }
    }


    /// <summary>
    /// ADS영상 Get
    /// </summary>
    public void Movie_GetItem()
    {
        // With no dialog showing, the call does nothing. Otherwise the GetItem event is saved
        // first, then the shown dialog is closed through its Dialog_AdsMovie component, so that
        // dialog is expected to be the ad-video one.
        if (null!= SingletonMB<Dialog_Manager>.Instance.Get_showDialog())
        {
            //Dialog_MenuPlay로 대리 발생처리.
            SingletonMB<PrefsManager>.Instance.Save_DialogEvent(DialogEvent.GetItem);
            SingletonMB<PrefsManager>.Instance.SAVE();
            SingletonMB<Dialog_Manager>.Instance.Get_showDialog().GetComponent<Dialog_AdsMovie>().Dialog_Cloas_DontPlayAnimation();
        }
    }
}
