/*
 * Shown after a failed play to offer extra moves or time for GamePrice. Call_BuyExtraItem buys the
 * item that matches the level's limit type, adds 5 moves or 15 to the time limit, and sets
 * GetExtraItem. When the close hook finishes, that flag chooses the path: either play resumes and
 * the timer restarts, or the game-over sound plays and Dialog_Failed opens. Call_Restart also sets
 * the flag, so restarting resumes play instead of showing the failure dialog.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// プレイ失敗時のダイアログ
/// </summary>
public class Dialog_Retry : Dialog_Main {

    [SerializeField]
    private Transform TfExItemShop;

    [SerializeField]
    private Transform TfgetItem;

    [SerializeField]
    private Sprite Sprite_Moves;
    [SerializeField]
    private Sprite Sprite_Time;

    /// <summary>
    /// Reset on every open and read in Vi_Dialog_CloasAmEnd to choose between resuming and failing.
    /// </summary>
    private bool GetExtraItem = false;
    /// <summary>
    /// Price passed to BuyItemAndLife and shown on the buy button.
    /// </summary>
    private int GamePrice = 9;

    protected override void Vi_Awake()
    {
    }

    protected override void Vi_Start()
    {
    }
    ///==================================================

    protected override void Vi_Dialog_Open()
    {
        GetExtraItem = false;
        TfExItemShop.gameObject.SetActive(true);
        TfgetItem.gameObject.SetActive(false);

        // A limit type that is neither MOVES nor TIME leaves both boost objects in their previous
        // state.
        if (LevelManager.Instance.limitType == LIMIT.MOVES)
        {
            TfExItemShop.Find("Boost_Moves").gameObject.SetActive(true);
            TfExItemShop.Find("Boost_Time").gameObject.SetActive(false);
        }
        else
        if (LevelManager.Instance.limitType == LIMIT.TIME)
        {
            TfExItemShop.Find("Boost_Moves").gameObject.SetActive(false);
            TfExItemShop.Find("Boost_Time").gameObject.SetActive(true);
        }
        
        TfExItemShop.Find("Button/Price").GetComponent<Text>().text = "" + GamePrice;
        
    }

    protected override void Vi_Dialog_Cloas()
    {
    }

    protected override void Vi_Dialog_OpenAmEnd() { }

    protected override void Vi_Dialog_CloasAmEnd()
    {
        if (GetExtraItem == true)
        {
            // ゲームコントロールを戻す（ゲームオーバーダイアログで停止させている
            LevelManager.THIS.gameStatus = GameState.Playing;
            LevelManager.THIS.RestartTimer();
        }
        else
        {
            SingletonMB<AudioManager>.Instance._Play("SE_gameover");
            SingletonMB<Dialog_Manager>.Instance.OpenDialog("Dialog_Failed", false);
        }
    }
    ///==================================================
    public void Call_BuyExtraItem()
    {
        if(LevelManager.Instance.limitType == LIMIT.MOVES)
        {
            // If the purchase returns false, nothing changes: the shop view stays up and the flag
            // stays false.
            if (SingletonMB<ItemManager>.Instance.BuyItemAndLife(GameItemType.ExtraMoves, 1, GamePrice))
            {
                this.TfExItemShop.gameObject.SetActive(false);
                this.TfgetItem.gameObject.SetActive(true);

                this.TfgetItem.Find("Image/itemIcon").transform.GetComponent<Image>().sprite = Sprite_Moves;

                // Extra moves add 5 to the limit; for example, a limit of 0 becomes 5.
                SingletonMB<GameControl>.Instance.Limit += 5;
                GetExtraItem = true;

                SingletonMB<AudioManager>.Instance._Play("SE_dia");
            }
        }
        else
        {
            if (SingletonMB<ItemManager>.Instance.BuyItemAndLife(GameItemType.ExtraTime, 1, GamePrice))
            {
                this.TfExItemShop.gameObject.SetActive(false);
                this.TfgetItem.gameObject.SetActive(true);

                this.TfgetItem.Find("Image/itemIcon").transform.GetComponent<Image>().sprite = Sprite_Time;

                // Extra time adds 15 to the limit; for example, a limit of 0 becomes 15.
                SingletonMB<GameControl>.Instance.Limit += 15;
                GetExtraItem = true;

                SingletonMB<AudioManager>.Instance._Play("SE_dia");
            }
        }
    }

    public void Call_Restart()
    {
        AppMainManager.Instance.PlayMainBGM(AppMainManager.StageBGM, 1.5f);
        // Setting the flag makes the close hook resume play instead of opening Dialog_Failed.
        GetExtraItem = true;
        SingletonMB<AudioManager>.Instance._Play("SE_button");
        this.Dialog_Cloas(true);
    }
}
