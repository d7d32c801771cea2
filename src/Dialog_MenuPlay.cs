/*
 * Runs the menu shown before a stage. On open it resets boost items and, when shown from the map
 * scene, saves the chosen stage, moves the map to it and loads the level. It then builds the
 * target icons, the moves-or-time indicator, the best score, the stage number and the earned
 * stars. Closing destroys the target icons built on open, so each open starts from an empty
 * container. The start button checks the time sync flag and the remaining lives, then either
 * starts play or opens the life shop or an error dialog.
 */
using UnityEngine;
using UnityEngine.UI;

public class Dialog_MenuPlay : Dialog_Main {

    /// <summary>
    /// Panel that shows one target's icon and description; it is hidden on every open and toggled
    /// by Call_OpenTargetDetails and Call_CloseTargetDetails.
    /// </summary>
    public Transform tf_TargetDetails;

    [SerializeField]
    private Text BestScore;
    [SerializeField]
    private Text StageLevel;
    [SerializeField]
    GameObject StarALL;

    [SerializeField]
    private BoostIcon[] Bicon;

    protected override void Vi_Awake()
    {
    }

    protected override void Vi_Start()
    {
    }

    ///==================================================
    void GameItemInit()
    {
        // Runs before the icon loop, so each icon's InitBoost is called after the items have been
        // reset.
        SingletonMB<ItemManager>.Instance.GameItemInit();
        for (int i = 0; i < Bicon.Length; i++)
        {
            Bicon[i].InitBoost();
        }
    }

    protected override void Vi_Dialog_Open()
    {
        tf_TargetDetails.gameObject.SetActive(false);

        GameItemInit();

        // Only from the map scene: the stage is saved and the level is loaded here, before the
        // target and the limit type are read below.
        if ("MapScene" == SingletonMB<SceneLoadManager>.Instance.GetSceneName)
        {
            SingletonMB<PrefsManager>.Instance.Save_StageLevel(GlobalData.StageLevel);
            SingletonMB<PrefsManager>.Instance.SAVE();

            LevelsMap.GoToLevel_Teleportation(GlobalData.StageLevel, true);
            SingletonMB<GameControl>.Instance.LoadLevel();
        }

        // Icons are created under Image/TargetIngr/TargetIngr; Vi_Dialog_Cloas destroys that
        // container's children, so reopening the dialog does not stack duplicates.
        SingletonMB<GameControl>.Instance.CreateCollectableTarget(this.transform.Find("Image/TargetIngr/TargetIngr").gameObject, SingletonMB<GameControl>.Instance.target, true);

        // Any limit type other than MOVES shows the Time indicator.
        if (SingletonMB<GameControl>.Instance.limitType == LIMIT.MOVES)
        {
            transform.Find("Image/GameMode/Time").gameObject.SetActive(false);
            transform.Find("Image/GameMode/Move").gameObject.SetActive(true);
        }
        else
        {
            transform.Find("Image/GameMode/Time").gameObject.SetActive(true);
            transform.Find("Image/GameMode/Move").gameObject.SetActive(false);
        }


        BestScore.text = "" + SingletonMB<PrefsManager>.Instance.Load_LevelHiScore(GlobalData.StageLevel);
        StageLevel.text = GlobalData.StageLevel.ToString();
        int StarCount = SingletonMB<PrefsManager>.Instance.Load_LevelStarsCount(GlobalData.StageLevel);

        // Stars 1 to 3 are shown up to the saved count. For example, a count of 2 shows Star1 and
        // Star2 and hides Star3; 0 or less hides all three, and more than 3 shows all three.
        for (int i = 1; i <= 3; i++)
        {
            if (i <= StarCount)
                StarALL.transform.Find("Star" + i).gameObject.SetActive(true);
            else
                StarALL.transform.Find("Star" + i).gameObject.SetActive(false);
        }

    }

    protected override void Vi_Dialog_Cloas()
    {
        var childObj = this.transform.Find("Image/TargetIngr/TargetIngr");

        foreach (Transform child in childObj)
        {
            Destroy(child.gameObject);
        }
    }


    protected override void Vi_Dialog_OpenAmEnd() { }
    protected override void Vi_Dialog_CloasAmEnd() { }
    ///==================================================

    public void Call_OpenTargetDetails(Sprite sp, string Description)
    {
        tf_TargetDetails.Find("Image/icon").GetComponent<Image>().sprite = sp;
        tf_TargetDetails.Find("Image/Text").GetComponent<Text>().text = Description;
        SingletonMB<AudioManager>.Instance._Play("SE_button");
        tf_TargetDetails.gameObject.SetActive(true);
    }

    public void Call_CloseTargetDetails()
    {
        SingletonMB<AudioManager>.Instance._Play("SE_button");
        tf_TargetDetails.gameObject.SetActive(false);
    }

    public void Call_GameStart()
    {
        // If the time check fails, nothing is saved and the error dialog opens instead.
        if (NtpTimeManager.Instance.ALLCheckOK)
        {
            // Zero or negative lives open the life shop, and the stage does not start.
            if (SingletonMB<PrefsManager>.Instance.Load_Life() <= 0)
            {
                SingletonMB<ItemManager>.Instance.Call_OpenLifeShop();
            }
            else
            {
                SingletonMB<PrefsManager>.Instance.Save_StageLevel(GlobalData.StageLevel);

                SingletonMB<PrefsManager>.Instance.SAVE();

                SingletonMB<AudioManager>.Instance._Play("SE_start");

                // From the map scene, where Vi_Dialog_Open already called LoadLevel, play starts
                // in place; from any other scene, GameScene is loaded.
                if ("MapScene" == SingletonMB<SceneLoadManager>.Instance.GetSceneName)
                {
                    AppMainManager.Instance.PlayMainGame();
                }
                else
                {
                    SingletonMB<SceneLoadManager>.Instance.SceneLoad("GameScene", true, true);
                }
            }
        }
        else
        {
            SingletonMB<AudioManager>.Instance._Play("SE_button");
            SingletonMB<Dialog_Manager>.Instance.OpenDialog("Dialog_Error", true);
        }
    }

    public void Call_DialogCloas()
    {
        // Runs the same item and icon reset used on open before the dialog closes.
        GameItemInit();
        SingletonMB<AudioManager>.Instance._Play("SE_button");
        this.Dialog_Cloas(true);
    }
}
