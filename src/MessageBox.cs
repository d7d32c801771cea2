/*
 * Runs an adventure scene's message window. On start it fades in, shows the scene text and turns
 * input back on when the fade ends. For each event tag read from C_MainControlData.EventType, it
 * spawns an illustration prefab, shakes the screen or runs a fade effect. Fade and alpha effects
 * call back into SwitchEvent by name, and the SwitchEventType string stored beforehand picks the
 * next step, so a fade runs as a short chain that ends by restoring input and the tap button. When
 * the text ends, the scene loads either the named next scene or the map.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class MessageBox : MessageBox_Manager
{
    private static MessageBox myInstance;
    [SerializeField]
    private string Debug_AdvSceneTag = string.Empty;
    [SerializeField]
    private GameObject goTapButton;
    [SerializeField]
    private Transform MainCanvas;
    /// <summary>
    /// The illustration prefab instance currently on screen; EventObjectInstance destroys the old
    /// one before creating another, so at most one is held.
    /// </summary>
    private GameObject EventObj;
    [SerializeField]
    private UnityEngine.UI.Image Background_1;
    /// <summary>
    /// Names the step SwitchEvent takes when a fade or alpha effect calls back; cleared each time
    /// Vi_SetTextViewData runs.
    /// </summary>
    private string SwitchEventType;
    public Transform Tf_Background;
    public Transform Tf_CharaPanel;
    public Transform Tf_MessageBox;

    public static MessageBox Instance
    {
        get
        {
            // Searched with FindObjectOfType on first use and then cached; if no MessageBox exists
            // the getter returns null and searches again on the next call.
            if (myInstance == null)
                myInstance = FindObjectOfType(typeof(MessageBox)) as MessageBox;
            return myInstance;
        }
    }

    protected override void Vi_Awake()
	{
		// Awake runs before Start, so the current entry's event can begin before the opening fade.
		Vi_SetTextViewData();
	}
    
	// Use this for initialization
	void Start() 
	{
        SingletonMB<FadingManager>.Instance.FadeTextureSetting(0);
        // Staet_Text is called by name on this object after the 1-second fade, which is what turns
        // the event system back on.
        SingletonMB<FadingManager>.Instance.FadeIn(this.gameObject, "Staet_Text", 1f);
        TextView(AppMainManager.Instance.AdvSceneTag, true, -1);
        AdsViewSeting.Instance.Ads_SceneRefresh();
    }

    public void Staet_Text()
    {
        SingletonMB<MainEventSystem>.Instance.EventSystemSetEnabled(true);
    }

    void OnDestroy()
    {
        // The event object goes first so that the UnloadUnusedAssets after it can also free its
        // assets.
        EventObjectDestroy();
        Resources.UnloadUnusedAssets();
    }

    void EventObjectDestroy()
    {
        if (null != EventObj)
        {
            // A legacy Animation still playing is stopped before the object is destroyed.
            if (null != EventObj.GetComponent<Animation>())
            {
                EventObj.GetComponent<Animation>().Stop();
            }
            Destroy(EventObj);
            EventObj = null;
            Resources.UnloadUnusedAssets();
        }
    }

    void EventObjectInstance(string LoadName)
    {
        TapButton_NG();
        EventObjectDestroy();
        // Loads "AdventureEvent/" plus the tag under MainCanvas, e.g. tag illust_02 loads
        // AdventureEvent/illust_02, with Vector3.one and an 80 offset on Y.
        EventObj = MyLibrary.MyMethod._ObjectInstanceStartRetrun("AdventureEvent/" + LoadName, MainCanvas, Vector3.one, new Vector3(0f, 80f, 0f));
        // Input stays locked by TapButton_NG until the start animation finishes and calls
        // TapButton_OK on this object.
        EventObj.GetComponent<AdvAnimation>().PlayAnimation("AdvEv_StartEf", this.gameObject, "TapButton_OK", false);        
    }

    void EventObjectHide()
    {
        TapButton_NG();
        // The instance is removed only after the end animation, when EventAnimationEnd destroys it
        // and unlocks input.
        EventObj.GetComponent<AdvAnimation>().PlayAnimation("AdvEv_EndEf", this.gameObject, "EventAnimationEnd", false);
    }

    void EventAnimationEnd()
    {
        EventObjectDestroy();
        TapButton_OK();
    }

    /// <summary>
    /// Hides the tap button and disables the event system together; TapButton_OK undoes both.
    /// </summary>
    public void TapButton_NG()
    {
        goTapButton.SetActive(false);
        SingletonMB<MainEventSystem>.Instance.EventSystemSetEnabled(false);
    }

    public void TapButton_OK()
    {
        goTapButton.SetActive(true);
        SingletonMB<MainEventSystem>.Instance.EventSystemSetEnabled(true);
    }

	protected override void Vi_Setting_Background()
	{
        // 空なら処理しない。
        if (string.Empty == C_MainControlData.BackgroundParameter)
            return;

        string FilePath = "backgrounds/";

        // The image may start disabled, so it is enabled before the first background is shown.
        if (!Background_1.enabled)
            Background_1.enabled = true;

        Background_1.sprite = null;
        // If no sprite exists at backgrounds/<name>, Resources.Load returns null and the image is
        // left without a sprite; the old sprite is no longer referenced, so the unload below can
        // free it.
        Background_1.sprite = (Sprite)Resources.Load(FilePath + C_MainControlData.BackgroundParameter, typeof(Sprite));
        Resources.UnloadUnusedAssets();
    }


    protected override void Vi_SetTextViewData()
    {
        SwitchEventType = string.Empty;
        // Illustration tags pass the tag itself as the prefab name.
        switch (C_MainControlData.EventType)
        {
            case "illust_01":
                EventObjectInstance(C_MainControlData.EventType);
                break;
            case "illust_02":
                EventObjectInstance(C_MainControlData.EventType);
                break;
            case "illust_03":
                EventObjectInstance(C_MainControlData.EventType);
                break;
            case "illust_04":
                EventObjectInstance(C_MainControlData.EventType);
                break;
            case "illust_End":
                EventObjectInstance(C_MainControlData.EventType);
                break;

            case"Ev_Ef01":
                break;

            // --- TweenShake ---
            case "Ev_Shake":
                // Shakes background, characters and message box by 0.3 on X and Y for 0.5 seconds
                // with the same arguments.
                Hashtable shakeArgs = new Hashtable();
                shakeArgs.Add("x", 0.3f);
                shakeArgs.Add("y", 0.3f);
                shakeArgs.Add("time", 0.5f);
                iTween.ShakePosition(Tf_Background.gameObject, shakeArgs); // 背景揺らすやつ
                iTween.ShakePosition(Tf_CharaPanel.gameObject, shakeArgs);
                iTween.ShakePosition(Tf_MessageBox.gameObject, shakeArgs);

                break;

            // --- 白フェードINOUT画面演出
            case "Ev_Efin_white":
                // Each fade case locks input and then chains: e.g. Ev_Efin_white fades in,
                // SwitchEvent sees Ev_Efin_white and fades out with Ev_Stop stored, and the second
                // callback restores input.
                SingletonMB<MainEventSystem>.Instance.EventSystemSetEnabled(false);
                goTapButton.SetActive(false);
                SwitchEventType = "Ev_Efin_white";
                // The white cases use fade texture 1 and the black cases use 0.
                SingletonMB<FadingManager>.Instance.FadeTextureSetting(1);
                SingletonMB<FadingManager>.Instance.FadeIn(this.gameObject, "SwitchEvent", 1f);
                break;

			case "Ev_EfOut_white":
				SingletonMB<MainEventSystem>.Instance.EventSystemSetEnabled(false);
				goTapButton.SetActive(false);
                SwitchEventType = "Ev_EfOut_white";
				SingletonMB<FadingManager>.Instance.FadeTextureSetting(1);
				SingletonMB<FadingManager>.Instance.FadeOut(this.gameObject, "SwitchEvent", 1f);
				break;

            // --- 黒フェードINOUT画面演出
            case "Ev_Efin_black":
                SingletonMB<MainEventSystem>.Instance.EventSystemSetEnabled(false);
                goTapButton.SetActive(false);
                SwitchEventType = "Ev_Efin_black";
                SingletonMB<FadingManager>.Instance.FadeTextureSetting(0);
                SingletonMB<FadingManager>.Instance.FadeIn(this.gameObject, "SwitchEvent", 1f);
                break;

            case "Ev_EfOut_black":
                SingletonMB<MainEventSystem>.Instance.EventSystemSetEnabled(false);
                goTapButton.SetActive(false);
                SwitchEventType = "Ev_EfOut_black";
                SingletonMB<FadingManager>.Instance.FadeTextureSetting(0);
                SingletonMB<FadingManager>.Instance.FadeOut(this.gameObject, "SwitchEvent", 1f);
                break;

            case "SAMPLE":
                // Runs only while an illustration instance exists: it hides the message box and
                // tap button, and the alpha callback shows them again.
                if (null != EventObj)
                {
                    goTapButton.SetActive(false);
                    goMessageBoxParent.SetActive(false);
                    SwitchEventType = "illust_03_2_End";
                    // Alpha goes from 255 to 0 with duration 2, then SwitchEvent runs with
                    // illust_03_2_End.
                    uGUI_EffectCanvas.Instance.Alpha[0].MoveAlpha_SetData(255, 0, this.gameObject, "SwitchEvent", 2);
                }
                break;

            case "Ev_End":
                // Assumes an event object is present, since its end animation is played directly.
                EventObjectHide();
                break;

        }

    }



    // --- 何か特定の画像を表示するイベント用の処理 ---
    #region SwitchEventEnd
    public void SwitchEvent()
    {
        Debug.Log("SwitchEventType >>" + SwitchEventType);

        // Each case either starts the next effect with a new SwitchEventType, so the callback
        // comes back here, or ends the chain by showing the controls.
        switch (SwitchEventType)
        {
            case "illust_03_2_End":
                goTapButton.SetActive(true);
                goMessageBoxParent.SetActive(true);
                break;

            // -- 次のイベントに自動で行かない ---

            case "Ev_EfOut_white":
                // The opposite fade to the one just finished is started with Ev_Stop stored, so
                // its callback restores input instead of fading again.
                SwitchEventType = "Ev_Stop";
                SingletonMB<FadingManager>.Instance.FadeTextureSetting(1);
                SingletonMB<FadingManager>.Instance.FadeIn(this.gameObject, "SwitchEvent", 1f);
                break;

            case "Ev_Efin_white":
                SwitchEventType = "Ev_Stop";
                SingletonMB<FadingManager>.Instance.FadeTextureSetting(1);
                SingletonMB<FadingManager>.Instance.FadeOut(this.gameObject, "SwitchEvent", 1f);
                break;

            case "Ev_EfOut_black":
                SwitchEventType = "Ev_Stop";
                SingletonMB<FadingManager>.Instance.FadeTextureSetting(0);
                SingletonMB<FadingManager>.Instance.FadeIn(this.gameObject, "SwitchEvent", 1f);
                break;

            case "Ev_Efin_black":
                SwitchEventType = "Ev_Stop";
                SingletonMB<FadingManager>.Instance.FadeTextureSetting(0);
                SingletonMB<FadingManager>.Instance.FadeOut(this.gameObject, "SwitchEvent", 1f);
                break;

            // -- 次のイベントに自動で行くやつ-- 

            case "Ev_Next":
                SingletonMB<MainEventSystem>.Instance.EventSystemSetEnabled(true);
                goMessageBoxParent.SetActive(true);
                goTapButton.SetActive(true);
                // TapSoundPlay is cleared before Event_Tap is called from code instead of by a
                // player tap.
                TapSoundPlay = false;
                Event_Tap();
                break;

            // --- シーン中間イベントの自動停止 ---

            case "Ev_Stop":
                SingletonMB<MainEventSystem>.Instance.EventSystemSetEnabled(true);
                goMessageBoxParent.SetActive(true);
                goTapButton.SetActive(true);
                break;

            case "Ev_09":
                goMessageBoxParent.SetActive(false);
                SwitchEventType = "Ev_09_END";
                // Switches the background to OPED and then fades the alpha from 255 to 0 over 2,
                // after which Ev_09_END advances with Event_Tap.
                C_MainControlData.BackgroundParameter = "OPED";
                Vi_Setting_Background();
                uGUI_EffectCanvas.Instance.Alpha[0].MoveAlpha_SetData(255, 0, this.gameObject, "SwitchEvent", 2);
                break;

            case "Ev_09_END":
                goMessageBoxParent.SetActive(true);
                goTapButton.SetActive(true);
                TapSoundPlay = false;
                Event_Tap();
                break;

            // --- Debug用シーン強制終了 ---
            case "Ev_End":
                // Turns input back on and removes the illustration at once, without its end
                // animation.
                SingletonMB<MainEventSystem>.Instance.EventSystemSetEnabled(true);
                EventObjectDestroy();
                break;
        }
    }
    #endregion



    public void TapButtonView(bool ViewFlg)
    {
        // Null-checked, unlike the other uses of goTapButton.
        if (null != goTapButton)
        {
            goTapButton.SetActive(ViewFlg);
        }
    }

    public void TextViewSeting(int r_NameNo, string r_stringText, bool r_AnimationFlg)
    {
        // Forwards the text and animation flag to TextView with 0 as the third argument, where
        // Start passes -1.
        TextView(r_stringText, r_AnimationFlg, 0);
    }

    protected void Vi_TextViewEnd()
    {
    }

    protected override void Vi_SendMessage_Event()
    {
        // The window and tap button are hidden before the scene load so no further tap reaches it.
        goTapButton.SetActive(false);
        goMessageBoxParent.SetActive(false);
        TextEnd_Event();
    }

    /// <summary>
    /// A non-empty GlobalData.AdvNextSceneName wins; otherwise MapScene is loaded, both with the
    /// same two true flags.
    /// </summary>
    void TextEnd_Event()
    {
        // もし次シーンの指定があったら そのシーンにロードする
        if (string.Empty != GlobalData.AdvNextSceneName)
        {
            SingletonMB<SceneLoadManager>.Instance.SceneLoad(GlobalData.AdvNextSceneName, true, true);
            return;
        }
        //それ以外なら、マップへ
        SingletonMB<SceneLoadManager>.Instance.SceneLoad("MapScene", true, true);

    }

}
