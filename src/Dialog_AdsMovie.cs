using UnityEngine;

public class Dialog_AdsMovie : Dialog_Main
{
    public Dialog_AdsMovie()
    {
    }

    #region MonoBehaviour注入
    /// <summary>
    /// Awakeに処理したい内容
    /// </summary>
    protected override void Vi_Awake(){}

    /// <summary>
    /// Startに処理したい内容
    /// </summary>
    protected override void Vi_Start(){}

    /// <summary>
    /// Dialogの始まりのカットで処理したい内容
    /// Dialog_Open(true) から呼ばれる
    /// </summary>
    protected override void Vi_Dialog_Open(){}

    /// <summary>
    /// Dialogの終わりのカットで処理したい内容
    /// Dialog_Cloas(true) から呼ばれる
    /// </summary>
    protected override void Vi_Dialog_Cloas(){}

    /// <summary>
    /// アニメーション終了後の開き終わりにしたい処理
    /// </summary>
    protected override void Vi_Dialog_OpenAmEnd(){}

    /// <summary>
    /// アニメーション終了後の閉じ終わりにしたい処理
    /// </summary>
    protected override void Vi_Dialog_CloasAmEnd(){}
    #endregion

    /// <summary>
    /// 広告を見ようボタンが押されたときの処理
    /// </summary>
    public void Call_MoviePlay()
    {
        // Plays the button sound before the video starts; this dialog stays open here.
        SingletonMB<AudioManager>.Instance._Play("SE_button");
        AdsManager.instance.ctrlShowVideo_OnReward();
    }

    public void Call_DialogCloas()
    {
        // The MenuPlay event is stored and saved before the close animation starts, so the state
        // is written whether or not closing finishes.
        SingletonMB<PrefsManager>.Instance.Save_DialogEvent(DialogEvent.MenuPlay);
        SingletonMB<PrefsManager>.Instance.SAVE();
        Dialog_Cloas(true);
    }
}
