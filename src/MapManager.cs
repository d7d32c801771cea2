/*
 * Runs the level map scene: Start stops gameplay, loads audio and starts the map music, totals
 * saved stars into GlobalData.MaxStarCount and refreshes ads. Update opens the quit dialog on
 * Escape. Whenever no dialog is showing, it turns a pending dialog event stored in PrefsManager
 * into its dialog. Level taps and level-reached notifications arrive through LevelsMap's static
 * events, subscribed while enabled, and are forwarded by setting GlobalData.StageLevel before
 * calling StageDialogEventCheck. Star and completion values go through PrefsManager keys.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Serializable so gem packs can be set up in the inspector as count and price pairs.
/// </summary>
[System.Serializable]
public class GemProduct
{
    public int count;
    public float price;
}

public class MapManager : MonoBehaviour, IMapProgressManager
{
    #region monobehaviour methods
    void Awake()
    {
      
    }   

    // Use this for initialization
    void Start()
    {

        GlobalData.GameMode = enGameMode.GameStop;
        AppMainManager.Instance.LoadAudio(string.Empty, true);

        AppMainManager.Instance.PlayMainBGM("BGM_map", 1.5f);

        Get_StageStar();
        AdsViewSeting.Instance.Ads_SceneRefresh();
    }

    private void Update()
    {

        if (Input.GetKeyUp(KeyCode.Escape))
        {
            // Escape is ignored while input is disabled, and the quit dialog is not reopened while
            // it is already the named dialog.
            if (SingletonMB<MainEventSystem>.Instance.EventSystemGetEnabled && !SingletonMB<Dialog_Manager>.Instance.DialogName.Contains("Dialog_Quit"))
            {
                SingletonMB<AudioManager>.Instance._Play("SE_button");
                SingletonMB<Dialog_Manager>.Instance.OpenDialog("Dialog_Quit", true);
            }
        }


        // Pending events wait until no dialog is visible; each frame handles at most one.
        if (!SingletonMB<Dialog_Manager>.Instance.DialogView)
        {

            switch (SingletonMB<PrefsManager>.Instance.Load_DialogEvent())
            {
                // The event is cleared and flushed to disk before opening, so the dialog is shown
                // only once even if the scene reloads.
                case (int)DialogEvent.GetItem:
                    SingletonMB<PrefsManager>.Instance.Save_DialogEvent(DialogEvent.None);
                    SingletonMB<PrefsManager>.Instance.SAVE();
                    SingletonMB<Dialog_Manager>.Instance.OpenDialog("Dialog_ItemGet", true);
                    break;
                case (int)DialogEvent.MenuPlay:
                    SingletonMB<PrefsManager>.Instance.Save_DialogEvent(DialogEvent.None);
                    SingletonMB<PrefsManager>.Instance.SAVE();
                    SingletonMB<Dialog_Manager>.Instance.OpenDialog("Dialog_MenuPlay", true);
                    break;
                default:
                    break;
            }
        }
    }
    #endregion

    #region custom methods
    public void Get_StageStar()
    {
        int MaxStarCount = 0;
        // Sums levels 1 through MAXStageLevel inclusive; unplayed levels load as 0, so stars of 3,
        // 2 and none give 5.
        for (int i = 1; i <= GlobalData.MAXStageLevel; i++)
        {
            MaxStarCount += SingletonMB<PrefsManager>.Instance.Load_LevelStarsCount(i);
        }
        GlobalData.MaxStarCount = MaxStarCount;
        Debug.Log("GlobalData.MaxStarCount >> " + GlobalData.MaxStarCount);
    }

    public void SaveLevelStarsCount(int level, int starsCount)
    {
        SingletonMB<PrefsManager>.Instance.Save_LevelStarsCount(level, starsCount);

    }

    public int LoadLevelStarsCount(int level) { return SingletonMB<PrefsManager>.Instance.Load_LevelStarsCount(level); }
    public int LoadLevelComplete(int level) { return SingletonMB<PrefsManager>.Instance.Load_StageComplete(level); }
    /// <summary>
    /// Writes zeros rather than deleting keys; loads return 0 either way.
    /// </summary>
    public void ClearLevelProgress(int level) { SaveLevelStarsCount(level, 0); SingletonMB<PrefsManager>.Instance.Save_StageComplete(level, 0); }

    public void OnLevelClicked(object sender, LevelReachedEventArgs args)
    {
        Debug.Log("OPEN LEVEL");
        // Taps are ignored while input is disabled or the pointer is over UI, so touching a button
        // does not also open a level.
        if(!SingletonMB<MainEventSystem>.Instance.EventSystemGetEnabled || EventSystem.current.IsPointerOverGameObject(-1))return;

        if (!SingletonMB<Dialog_Manager>.Instance.DialogView)
        {
            SingletonMB<AudioManager>.Instance._Play("SE_button");
            GlobalData.StageLevel = args.Number;
            AppMainManager.Instance.StageDialogEventCheck();
        }
                    
    }


    public void OnNextLevelReached(object sender, LevelReachedEventArgs args)
    {
        Debug.Log("OPEN OnNextLevelReached");
        // Input is re-enabled and StageNextLevel reset before the UI check, so both happen even
        // when no dialog is opened.
        SingletonMB<MainEventSystem>.Instance.EventSystemSetEnabled(true);

        GlobalData.StageNextLevel = 0;
        if (EventSystem.current.IsPointerOverGameObject(-1)) return;

        if (!SingletonMB<Dialog_Manager>.Instance.DialogView)
        {
            GlobalData.StageLevel = args.Number;
            AppMainManager.Instance.StageDialogEventCheck();
        }
    }

    void OnEnable()
    {
        // LevelsMap events are static, so handlers are removed in OnDisable; otherwise they would
        // still run after this object is disabled or destroyed.
        LevelsMap.LevelSelected += OnLevelClicked;
        LevelsMap.LevelReached += OnNextLevelReached;
    }

    void OnDisable()
    {

        LevelsMap.LevelSelected -= OnLevelClicked;
        LevelsMap.LevelReached -= OnNextLevelReached;

    }

    public void Call_OpenPaidShop()
    {
        SingletonMB<AudioManager>.Instance._Play("SE_button");
        SingletonMB<Dialog_Manager>.Instance.OpenDialog("Dialog_PaidShop", true);
    }

    public void Call_OpenLifeShop()
    {
        SingletonMB<ItemManager>.Instance.Call_OpenLifeShop();
    }
        

    #endregion
}
