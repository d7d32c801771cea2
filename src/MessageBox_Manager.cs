/*
 * Drives a dialogue window from CSV tables held in AdventureData.Instance. TextView finds the
 * text-sheet row whose command cell matches a tag. Setting_InitData turns that row's cells into
 * name, portrait slot, face, stand type, speed, audio, background and event settings.
 * Init_TextData then splits the row's text at '#' into pages. Each page is typed by the
 * IE_TextAnimation coroutine, shown at once, or passed straight through when the row's event type
 * is Auto_Next. Event_Tap finishes the typing or moves to the next page and then to the following
 * row; after a TextEnd row shows its last page, the window closes and Vi_SendMessage_Event runs,
 * with subclasses hooking in through the Vi_ virtual methods.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System;
using MyLibrary;
using MyLibrary_CSVLoad;

/// <summary>
/// Reading state is shared across calls: SearchCommand_Index is the current sheet row,
/// TextArrayIndex the next page within it, and the three portrait slots persist from row to row, so
/// TextView must run before Event_Tap or Auto_NextText advance anything.
/// </summary>
public class MessageBox_Manager : MonoBehaviour
{
    #region 変数宣言

    /// <summary>
    /// Holds per-row speaker data plus the three portrait slots. DataReset clears the speaker
    /// fields for each row but leaves the slot objects, so portraits stay on screen until they are
    /// replaced or destroyed.
    /// </summary>
    [System.Serializable]
    public class ClassObjCharacter
    {
        [HideInInspector]
        public Vector3 CharaViewPostion;
        [HideInInspector]
        public Vector3 CharaReverseScale;
        /// <summary>
        /// Holds the slot chosen for this row, "L", "C" or "R". Setting_Position sets it, and
        /// Setting_CharaUpdate clears it to empty once the portraits are placed.
        /// </summary>
        public string CharaInstPos;

        public GameObject CharaLeft = null;
        public GameObject CharaCentral = null;
        public GameObject CharaRight = null;

        [HideInInspector]
        public string NameView = "";
        [HideInInspector]
        public string NameParameter = "";
        [HideInInspector]
        public string FaceParameter = "";
        [HideInInspector]
        public string StandTypeParameter = "";
        /// <summary>
        /// Holds the row of the matched character in the CharaData sheet. A value of -1 means no
        /// match, which makes Setting_Position return early.
        /// </summary>
        [HideInInspector]
        public int NameCdataGyou = -1;

        /// <summary>
        /// Face and stand type fall back to "0" rather than empty, so Setting_CharaUpdate still
        /// builds the three-character sprite code "000" when a row names neither. CharaInstPos and
        /// the slot objects are not touched.
        /// </summary>
        public void DataReset()
        {
            this.NameView = "";
            this.NameParameter = "";
            this.FaceParameter = "0";
            this.StandTypeParameter = "0";
            this.NameCdataGyou = -1;
            this.CharaViewPostion = Vector3.zero;
            this.CharaReverseScale = Vector3.one;
        }

        /// <summary>
        /// Destroys each occupied slot and nulls its field, so later null checks treat that slot as
        /// empty.
        /// </summary>
        public void CharaObj_Destroy()
        {
            if (null != CharaLeft)
            {
                UnityEngine.Object.Destroy(CharaLeft);
                CharaLeft = null;
            }

            if (null != CharaCentral)
            {
                UnityEngine.Object.Destroy(CharaCentral);
                CharaCentral = null;
            }

            if (null != CharaRight)
            {
                UnityEngine.Object.Destroy(CharaRight);
                CharaRight = null;
            }
        }

        /// <summary>
        /// Only toggles the active state; unlike CharaObj_Destroy, the objects and slot references
        /// are kept.
        /// </summary>
        public void CharaObj_View(bool mView)
        {
            if (null != CharaLeft)
            {
                CharaLeft.SetActive(mView);
            }

            if (null != CharaCentral)
            {
                CharaCentral.SetActive(mView);
            }

            if (null != CharaRight)
            {
                CharaRight.SetActive(mView);
            }
        }
    }
    public ClassObjCharacter C_ObjCharacter = new ClassObjCharacter();
    /// <summary>
    /// Parent transform for new portraits. While it is null, Setting_CharaUpdate logs an error and
    /// places nothing.
    /// </summary>
    public Transform Tr_CharacterInstans;


    /// <summary>
    /// Holds row-level control values; Setting_MainControlData resets and refills them for every
    /// row it reads.
    /// </summary>
    [System.Serializable]
    public class ClassMainControlData
    {
        [HideInInspector]
        public string SystemFlgParameter = "";
        /// <summary>
        /// Percentage of TEXT_INTERVEL_TIME used as the per-character delay; 50 matches the default
        /// interval.
        /// </summary>
        [HideInInspector]
        public float TextSpeed = 50f;
        [HideInInspector]
        public string EventType = "";
        [HideInInspector]
        public string EffectType = "";
        [HideInInspector]
        public string BackgroundParameter = "";
        [HideInInspector]
        public string BGM = "";
        [HideInInspector]
        public string SE = "";
        [HideInInspector]
        public string Voice = "";

        public void DataReset()
        {
            this.SystemFlgParameter = "";
            this.TextSpeed = 50f;
            this.EventType = "";
            this.EffectType = "";
            this.BackgroundParameter = "";
            this.BGM = "";
            this.SE = "";
            this.Voice = "";
        }
    }
    public ClassMainControlData C_MainControlData = new ClassMainControlData();

    /// <summary>
    /// Root of the window: TextView activates it and TextEndSetting hides it.
    /// </summary>
    public GameObject goMessageBoxParent;

    public GameObject goBox_Name;
    public Text TextJp_Name;
    public Text TextJp_Massage;

    /// <summary>
    /// Text-sheet row currently shown; TextView_Repeat adds one when a row's pages are used up.
    /// </summary>
    private int SearchCommand_Index = 0;
    /// <summary>
    /// Recomputed on each tap from the row's system flag. Together with all pages being shown, it
    /// decides when the window closes.
    /// </summary>
    private bool TextEndFlg = false;
    private bool Auto_Next = false;

    //表示系
    private const int MAX_LEN_MessageText = 60;

    /// <summary>
    /// Index of the page to show next. ViewTextAnimation_End increments it once a page is fully
    /// shown, so after the last page it equals TextArrayLength.
    /// </summary>
    private int TextArrayIndex = 0;
    private int TextArrayLength = 0;

    private string TextData = "";
    /// <summary>
    /// Number of characters of TextData currently on screen while typing.
    /// </summary>
    private int TextCount = 0;
    private int TextLen = 0;

    private string[] TextDataArray = new string[0];
    /// <summary>
    /// Seconds between typed characters, derived from the row's speed in Setting_MainControlData.
    /// TEXT_INTERVEL_TIME is the value at speed 100.
    /// </summary>
    private float TextIntervalTime = 0.04f;
    private float TEXT_INTERVEL_TIME = 0.08f;
    /// <summary>
    /// True while a page is being typed; Event_Tap reads it to choose between finishing the page
    /// and advancing.
    /// </summary>
    public bool TextAnimeFlg = false;
    private bool TextAnimeFlgRequested = false;

    public GameObject goTarget;
    public string stFunctionName;

    //定数
    protected const string NoDataMoji = "---";
    #endregion

    //再生するBGM
    protected string PlayBGM = "";

    //タップ時にボタン音を再生するか
    public bool TapSoundPlay = true;

    #region 継承先で使う関数
    /// <summary>
    /// Runs in Awake after the name box is hidden and before the text CSV is loaded.
    /// </summary>
    protected virtual void Vi_Awake() { }

    /// <summary>
    /// Called each time a page is loaded into TextData, before any character is shown.
    /// </summary>
    protected virtual void Vi_SetTextViewData() { }

    /// <summary>
    /// Called once a page is fully on screen, whether it was typed out, finished by a tap or passed
    /// by Auto_Next.
    /// </summary>
    protected virtual void Vi_TextViewEnd() { }

    /// <summary>
    /// Called after the window closes at a TextEnd row or on skip, once the remembered BGM has been
    /// asked to stop.
    /// </summary>
    protected virtual void Vi_SendMessage_Event() { }

    /// <summary>
    /// Called per row after audio starts and before portraits update, with
    /// C_MainControlData.BackgroundParameter already filled.
    /// </summary>
    protected virtual void Vi_Setting_Background() { }
    #endregion

    #region 固有メソッド
    /// <summary>
    /// Clears the name box and message text first, so nothing from the scene shows before the first
    /// TextView.
    /// </summary>
    private void Awake()
    {
        View_NameMessage(false);

        TextJp_Massage.text = "";

        Vi_Awake();
        // The text sheet must be loaded here, before TextView or any Setting_ method reads
        // AdventureData.Instance.C_Text.
        AdventureData.Instance.TextCSVData_Load(0);
    }

    /// <summary>
    /// Unity calls Reset in the editor when the component is reset; the empty body adds nothing to
    /// that.
    /// </summary>
    private void Reset()
    {

    }

    /// <summary>
    /// Scans the command column linearly from row 1, so row 0 is never matched. It returns the
    /// first matching row or -1, and duplicate tags resolve to the earliest row.
    /// </summary>
    protected int Setting_SearchCommand(string m_Command)
    {
        int Max = AdventureData.Instance.CsvData_LenGyou(enumCsvDataList.MainText);
        int index = AdventureData.Instance.C_Text.Index_Command;
        int Search_Index = -1;

        for (int i = 1; i < Max; i++)
        {
            if (m_Command == AdventureData.Instance.C_Text.CsvData[i, index])
            {
                Search_Index = i;
                break;
            }
        }

        return Search_Index;
    }

    /// <summary>
    /// Order matters here: Setting_Name fills NameCdataGyou, which Setting_Position needs, and the
    /// control data must be read before the audio, background and portrait steps use it. A negative
    /// index only resets the character data and leaves Auto_Next false.
    /// </summary>
    protected void Setting_InitData(int m_index)
    {
        Auto_Next = false;

        //キャラクター情報を空にする
        C_ObjCharacter.DataReset();

        if (m_index >= 0)
        {
            //名前位置立ち絵を設定
            Setting_Name(m_index);
            Setting_Position(m_index);

            Setting_StandType(m_index);

            Setting_MainControlData(m_index);

            //SE、BGMを再生する
            AudioSetAndPlay();

            //背景を設定
            Vi_Setting_Background();

            // Runs last because it uses the face, stand type, name and slot set by the calls
            // above.
            Setting_CharaUpdate();

            // Checked after Setting_MainControlData so the flag reflects this row; the caller then
            // passes the row without waiting for a tap.
            if (C_MainControlData.EventType == "Auto_Next")
            {
                Auto_Next = true;
            }
        }
    }

    /// <summary>
    /// Matches the row's name cell against the CharaData name list from row 1. On the first match
    /// it copies the display name and the parameter that Setting_CharaUpdate uses as the portrait
    /// path.
    /// </summary>
    protected void Setting_Name(int m_Gyou)
    {
        int Max = AdventureData.Instance.CsvData_LenGyou(enumCsvDataList.CharaData);
        int index_FlagName = AdventureData.Instance.C_CharaData.Index_NameList;
        int index_FlagNameJp = AdventureData.Instance.C_CharaData.Index_NameView;
        int index_FlagNameP = AdventureData.Instance.C_CharaData.Index_NameParameter;

        // An empty name cell, or a name not found in the character sheet, hides the name box. Not
        // found leaves NameCdataGyou at -1, so no position or portrait is set.
        string FlgName = AdventureData.Instance.C_Text.CsvData[m_Gyou, AdventureData.Instance.C_Text.Index_Name];

        if (string.Empty != FlgName)
        {
            for (int i = 1; i < Max; i++)
            {
                if (FlgName == AdventureData.Instance.C_CharaData.CsvData[i, index_FlagName])
                {
                    C_ObjCharacter.NameCdataGyou = i;
                    C_ObjCharacter.NameView = AdventureData.Instance.C_CharaData.CsvData[i, index_FlagNameJp];
                    C_ObjCharacter.NameParameter = AdventureData.Instance.C_CharaData.CsvData[i, index_FlagNameP];

                    // A matched character with an empty display name still keeps NameCdataGyou, so
                    // its portrait can be placed while the name box stays hidden.
                    if (string.Empty != C_ObjCharacter.NameView)
                    {
                        //名前をTrueに
                        View_NameMessage(true);
                    }
                    else
                    {
                        //名前をFalseに
                        View_NameMessage(false);
                    }
                    break;
                }
            }
        }
        if (0 > C_ObjCharacter.NameCdataGyou)
        {
            //名前をFalseに
            View_NameMessage(false);
        }
    }

    /// <summary>
    /// Reads the slot from the row's position cell, then reads the matching X, Y and horizontal
    /// scale from the character's CharaData row. A cell other than the three slot marks leaves
    /// position at zero, scale at one and CharaInstPos unchanged.
    /// </summary>
    protected void Setting_Position(int m_Gyou)
    {
        if (0 > C_ObjCharacter.NameCdataGyou)
        {
            //キャラクターデータがないので処理を抜ける
            return;
        }

        int index_PositionL = AdventureData.Instance.C_CharaData.Index_PositionLeft;
        int index_PositionC = AdventureData.Instance.C_CharaData.Index_PositionCentral;
        int index_PositionR = AdventureData.Instance.C_CharaData.Index_PositionRight;

        // Each Y column sits directly after its X column, so the sheet must keep X and Y adjacent.
        int index_LeftY = AdventureData.Instance.C_CharaData.Index_PositionLeft + 1;
        int index_CenY = AdventureData.Instance.C_CharaData.Index_PositionCentral + 1;
        int index_RgtY = AdventureData.Instance.C_CharaData.Index_PositionRight + 1;

        int index_ReverseLeft = AdventureData.Instance.C_CharaData.Index_ReverseLeft;
        int index_ReverseCentral = AdventureData.Instance.C_CharaData.Index_ReverseCentral;
        int index_ReverseRight = AdventureData.Instance.C_CharaData.Index_ReverseRight;

        string FlgPosition =  AdventureData.Instance.C_Text.CsvData[m_Gyou, AdventureData.Instance.C_Text.Index_Position];

        C_ObjCharacter.CharaViewPostion = Vector3.zero;
        C_ObjCharacter.CharaReverseScale = Vector3.one;

        if (string.Empty != FlgPosition)
        {
            switch (FlgPosition)
            {
                case "左":
                    {
                        C_ObjCharacter.CharaInstPos = "L";
                        // These cells must hold numbers; float.Parse throws on anything else, and
                        // nothing in this method catches it. A scale X of -1 mirrors the portrait
                        // horizontally.
                        C_ObjCharacter.CharaViewPostion = new Vector3(float.Parse(AdventureData.Instance.C_CharaData.CsvData[C_ObjCharacter.NameCdataGyou, index_PositionL]), float.Parse(AdventureData.Instance.C_CharaData.CsvData[C_ObjCharacter.NameCdataGyou, index_LeftY]), 0f);
                        
                        //反転
                        C_ObjCharacter.CharaReverseScale = new Vector3(float.Parse(AdventureData.Instance.C_CharaData.CsvData[C_ObjCharacter.NameCdataGyou, index_ReverseLeft]), 1f, 1f);
                    } break;
                case "中":
                    {
                        C_ObjCharacter.CharaInstPos = "C";
                        C_ObjCharacter.CharaViewPostion = new Vector3(float.Parse(AdventureData.Instance.C_CharaData.CsvData[C_ObjCharacter.NameCdataGyou, index_PositionC]), float.Parse(AdventureData.Instance.C_CharaData.CsvData[C_ObjCharacter.NameCdataGyou, index_CenY]), 0f);
                        
                        //反転
                        C_ObjCharacter.CharaReverseScale = new Vector3(float.Parse(AdventureData.Instance.C_CharaData.CsvData[C_ObjCharacter.NameCdataGyou, index_ReverseCentral]), 1f, 1f);
                    }
                    break;
                case "右":
                    {
                        C_ObjCharacter.CharaInstPos = "R";
                        C_ObjCharacter.CharaViewPostion = new Vector3(float.Parse(AdventureData.Instance.C_CharaData.CsvData[C_ObjCharacter.NameCdataGyou, index_PositionR]), float.Parse(AdventureData.Instance.C_CharaData.CsvData[C_ObjCharacter.NameCdataGyou, index_RgtY]), 0f);
                        
                        //反転
                        C_ObjCharacter.CharaReverseScale = new Vector3(float.Parse(AdventureData.Instance.C_CharaData.CsvData[C_ObjCharacter.NameCdataGyou, index_ReverseRight]), 1f, 1f);
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Maps the row's face and stand-type keys through the CommonData sheet, where each value sits
    /// one column right of its key. An empty or unmatched key keeps the "0" from DataReset; for
    /// example, a face key with value "2" and no stand type give "2" and "0".
    /// </summary>
    protected void Setting_StandType(int m_Gyou)
    {
        int Max = AdventureData.Instance.CsvData_LenGyou(enumCsvDataList.CommonData);

        int index_Face = AdventureData.Instance.C_CommonData.Index_Face;
        int index_FaceP = index_Face + 1;
        int index_StandType = AdventureData.Instance.C_CommonData.Index_StandType;
        int index_StandTypeP = index_StandType + 1;

        string FlgFace = AdventureData.Instance.C_Text.CsvData[m_Gyou, AdventureData.Instance.C_Text.Index_Face];
        string FlgStandType = AdventureData.Instance.C_Text.CsvData[m_Gyou, AdventureData.Instance.C_Text.Index_StandType];


        if (string.Empty != FlgFace)
        {
            for (int i = 1; i < Max; i++)
            {
                if (FlgFace == AdventureData.Instance.C_CommonData.CsvData[i, index_Face])
                {
                    C_ObjCharacter.FaceParameter = AdventureData.Instance.C_CommonData.CsvData[i, index_FaceP];
                    break;
                }
            }
        }

        if (string.Empty != FlgStandType)
        {
            for (int i = 1; i < Max; i++)
            {
                if (FlgStandType == AdventureData.Instance.C_CommonData.CsvData[i, index_StandType])
                {
                    C_ObjCharacter.StandTypeParameter = AdventureData.Instance.C_CommonData.CsvData[i, index_StandTypeP];
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Refills C_MainControlData for one row and sets the typing interval. The system-flag and
    /// background keys are translated through CommonData, taking the value one column right of the
    /// key. The event, effect, BGM, SE and voice cells are copied as written.
    /// </summary>
    protected void Setting_MainControlData(int m_Gyou)
    {
        int Max = AdventureData.Instance.CsvData_LenGyou(enumCsvDataList.CommonData);
        string FlgString = "";

        C_MainControlData.DataReset();

        FlgString = AdventureData.Instance.C_Text.CsvData[m_Gyou, AdventureData.Instance.C_Text.Index_SystemFlg];

        if (string.Empty != FlgString)
        {
            for (int i = 1; i < Max; i++)
            {
                if (FlgString == AdventureData.Instance.C_CommonData.CsvData[i, AdventureData.Instance.C_CommonData.Index_SystemFlg])
                {
                    C_MainControlData.SystemFlgParameter = AdventureData.Instance.C_CommonData.CsvData[i, AdventureData.Instance.C_CommonData.Index_SystemFlg + 1];
                    break;
                }
            }
        }

        // Speed is a percentage of TEXT_INTERVEL_TIME: 50 gives 0.08 * 0.5 = 0.04 s per character,
        // 100 gives 0.08 s, and zero or negative gives a zero wait. The cell must parse as a
        // number.
        if (string.Empty != AdventureData.Instance.C_Text.CsvData[m_Gyou, AdventureData.Instance.C_Text.Index_TextSpeed])
        {
            C_MainControlData.TextSpeed = float.Parse(AdventureData.Instance.C_Text.CsvData[m_Gyou, AdventureData.Instance.C_Text.Index_TextSpeed]);
            if (0f < C_MainControlData.TextSpeed)
            {
                TextIntervalTime = TEXT_INTERVEL_TIME * (C_MainControlData.TextSpeed / 100f);
            }
            else
            {
                TextIntervalTime = 0f;
            }
        }
        else
        {
            // An empty speed cell uses half the base interval, the same as the default TextSpeed
            // of 50.
            TextIntervalTime = TEXT_INTERVEL_TIME * 0.5f;
        }

        C_MainControlData.EventType = AdventureData.Instance.C_Text.CsvData[m_Gyou, AdventureData.Instance.C_Text.Index_EventType];
        C_MainControlData.EffectType = AdventureData.Instance.C_Text.CsvData[m_Gyou, AdventureData.Instance.C_Text.Index_EffectType];

        FlgString = AdventureData.Instance.C_Text.CsvData[m_Gyou, AdventureData.Instance.C_Text.Index_Background];

        if (string.Empty != FlgString)
        {
            for (int i = 1; i < Max; i++)
            {
                if (FlgString == AdventureData.Instance.C_CommonData.CsvData[i, AdventureData.Instance.C_CommonData.Index_Background])
                {
                    C_MainControlData.BackgroundParameter = AdventureData.Instance.C_CommonData.CsvData[i, AdventureData.Instance.C_CommonData.Index_Background + 1];
                    break;
                }
            }
        }

        C_MainControlData.BGM = AdventureData.Instance.C_Text.CsvData[m_Gyou, AdventureData.Instance.C_Text.Index_BGM];
        C_MainControlData.SE = AdventureData.Instance.C_Text.CsvData[m_Gyou, AdventureData.Instance.C_Text.Index_SE];
        C_MainControlData.Voice = AdventureData.Instance.C_Text.CsvData[m_Gyou, AdventureData.Instance.C_Text.Index_Voice];
    }

    /// <summary>
    /// BGM and SE cells either name a clip or hold a stop keyword. Exceptions from the audio
    /// manager are logged and swallowed, so a bad clip name does not stop the text from showing.
    /// </summary>
    private void AudioSetAndPlay()
    {
        //指定があればBGM、SEを流す
        try
        {
            if (string.Empty != C_MainControlData.BGM)
            {
                // A new BGM first destroys the current one, then plays the clip through
                // _PlayEffect and records its name in PlayBGM, so SendMessage_Event can stop it
                // when the window closes.
                if ("StopSound" != C_MainControlData.BGM && "StopEffectSound" != C_MainControlData.BGM)
                {
                    SingletonMB<AudioManager>.Instance._Destroy(enumSoundType.BGM, false);
                    SingletonMB<AudioManager>.Instance._SetData(C_MainControlData.BGM, enumSoundType.BGM, false, 1f, true);
                    SingletonMB<AudioManager>.Instance._PlayEffect(C_MainControlData.BGM, 1f);

                    //小ネタSEに使われたらBGMを止める用のファイル名保存
                    PlayBGM = C_MainControlData.BGM;
                }
                else if ("StopEffectSound" == C_MainControlData.BGM)
                {
                    // StopEffectSound hands playback to _StopEffect_PlayBGM, while StopSound below
                    // just stops the BGM channel.
                    SingletonMB<AudioManager>.Instance._StopEffect_PlayBGM(1f);
                }
                else if ("StopSound" == C_MainControlData.BGM)
                {
                    SingletonMB<AudioManager>.Instance._Stop(enumSoundType.BGM, false);
                }
            }

            if (string.Empty != C_MainControlData.SE)
            {
                // StopSound in the SE cell stops the SE channel; any other value is loaded and
                // played.
                if ("StopSound" != C_MainControlData.SE)
                {
                    SingletonMB<AudioManager>.Instance._SetData(C_MainControlData.SE, enumSoundType.SE, false, 1f, false);
                    SingletonMB<AudioManager>.Instance._Play(C_MainControlData.SE);
                }
                else
                {
                    SingletonMB<AudioManager>.Instance._Stop(enumSoundType.SE, false);
                }
            }
        }
        catch (Exception e)
        {
            Debug.Log("ERROR AudioSetAndPlay >> " + e);
        }
    }

    /// <summary>
    /// Only "TextEnd" sets TextEndFlg; "DeadFlg" and any other value leave it false, so reading
    /// continues to the next row.
    /// </summary>
    private void TapSwitch_SystemFlg()
    {
        TextEndFlg = false;

        switch (C_MainControlData.SystemFlgParameter)
        {
            case "TextEnd": TextEndFlg = true; break;
            case "DeadFlg": break;
        }
    }

    /// <summary>
    /// Passing false hides the box only when NameView is empty or NoDataMoji; with any other name,
    /// the box is shown with NameView whatever the argument. goBox_Name may be null, but
    /// TextJp_Name must be assigned.
    /// </summary>
    private void View_NameMessage(bool View)
    {
        //名前欄とメッセージ欄の表示を切り替える
        if ((View == false) && ((string.Empty == this.C_ObjCharacter.NameView) || (NoDataMoji == C_ObjCharacter.NameView)))
        {
            if (null != goBox_Name)
            {
                goBox_Name.SetActive(false);
            }
            this.TextJp_Name.text = "";
        }
        else
        {
            if (null != goBox_Name)
            {
                goBox_Name.SetActive(true);
            }
            this.TextJp_Name.text = this.C_ObjCharacter.NameView;
        }
    }

    /// <summary>
    /// The base version hides the window root and destroys all three portraits rather than just
    /// hiding them; overrides can add to this.
    /// </summary>
    protected virtual void TextEndSetting()
    {
        //メッセージウィンドウを閉じる
        if (null != goMessageBoxParent)
        {
            goMessageBoxParent.SetActive(false);
        }

        C_ObjCharacter.CharaObj_Destroy();
    }

    /// <summary>
    /// Replaces '@' through _TextReplacement, then splits at '#', so one cell can hold several
    /// pages shown one tap at a time. m_TextArrayIndex picks the starting page and must be below
    /// the page count, since Set_TextData indexes the array directly.
    /// </summary>
    private void Init_TextData(string m_text = "", int m_TextArrayIndex = 0)
    {
        System.Array.Clear(TextDataArray, 0, TextDataArray.Length);
        TextData = MyLibrary_CSVLoad.MyCSVLoad._TextReplacement(m_text, '@');
        TextDataArray = MyLibrary_CSVLoad.MyCSVLoad._TextSplit(TextData, '#');
        TextArrayLength = TextDataArray.Length;
        TextArrayIndex = m_TextArrayIndex;

        Set_TextData();
    }

    /// <summary>
    /// Loads page TextArrayIndex into TextData and resets the typing state; with no pages, it shows
    /// an empty string. Callers must keep TextArrayIndex below TextArrayLength.
    /// </summary>
    private void Set_TextData()
    {
        if (0 < TextArrayLength)
        {
            TextData = TextDataArray[TextArrayIndex];
        }
        else
        {
            TextData = "";
        }

        // Clearing the box and TextCount lets the coroutine type the page from its first
        // character.
        TextJp_Massage.text = "";
        TextCount = 0;
        TextLen = TextData.Length;

        this.Vi_SetTextViewData();
    }

    /// <summary>
    /// Entry point for a scene: opens the window, finds the row tagged m_SearchCommandTag, applies
    /// its settings and shows its first page or page m_TextArrayIndex. An unknown tag gives index
    /// -1, so the settings are skipped, and the text lookup throws IndexOutOfRangeException, which
    /// is caught and logged.
    /// </summary>
    protected void TextView(string m_SearchCommandTag, bool PlayTextAnimation, int m_TextArrayIndex = -1)
    {
        if (m_TextArrayIndex != -1)
        {
            //コマンドの途中から始める
            TextArrayIndex = m_TextArrayIndex;
        }

        if (null != goMessageBoxParent)
        {
            goMessageBoxParent.SetActive(true);
        }

        // The requested mode is kept in TextAnimeFlgRequested because ViewTextAnimation_End clears
        // TextAnimeFlg. Each new page restores it from there.
        TextAnimeFlgRequested = PlayTextAnimation;
        TextAnimeFlg = PlayTextAnimation;

        //テキスト試案して指定場所に文章をセットする
        SearchCommand_Index = Setting_SearchCommand(m_SearchCommandTag);

        Setting_InitData(SearchCommand_Index);

        try
        {
            // Math.Max turns the default -1 into page 0; for example, m_TextArrayIndex 2 starts at
            // the third '#'-separated page.
            Init_TextData(AdventureData.Instance.C_Text.CsvData[SearchCommand_Index, AdventureData.Instance.C_Text.Index_Text], Math.Max(0, m_TextArrayIndex));
        }
        catch (IndexOutOfRangeException)
        {
            Debug.LogError("TextView IndexOutOfRangeException");
            Debug.Log("m_SearchCommandTag = " + m_SearchCommandTag);
            Debug.Log("SearchCommand_Index = " + SearchCommand_Index);
            Debug.Log("AdventureData.Instance.C_Text.Index_Text = " + AdventureData.Instance.C_Text.Index_Text);
        }

        //自動進行用テキストか
        if (Auto_Next)
        {
            // An Auto_Next row passes straight on: its page is completed, and the next page or row
            // is loaded within this same call.
            Auto_NextText();
        }
        else if (!TextAnimeFlg)
        {
            //テキストアニメしないパターンの分岐
            this.ViewTextAnimation_End();
        }
        else
        {
            //ビューのテキスト時間した
            StartCoroutine("IE_TextAnimation");
        }
    }

    /// <summary>
    /// Builds the sprite code from face, stand type and a trailing "0" (face "2" and stand type "1"
    /// give "210") and loads the prefab at "AdventureChara/" plus NameParameter into the row's
    /// slot. Afterwards it brightens and raises the speaking slot and dims the others.
    /// </summary>
    protected void Setting_CharaUpdate()
    {
        string charaComma = this.C_ObjCharacter.FaceParameter + this.C_ObjCharacter.StandTypeParameter + "0";
        string CharaFilePath = "AdventureChara/" + this.C_ObjCharacter.NameParameter;

        // NoStand hides every portrait without destroying it and clears the slot, which also skips
        // the brightness pass below.
        if ("NoStand" == this.C_ObjCharacter.NameParameter)
        {
            //立ち絵がなしの場合は非表示にして返す
            C_ObjCharacter.CharaObj_View(false);
            C_ObjCharacter.CharaInstPos = "";
            return;
        }

        //立ち絵Noが3桁以上はないので返す
        if (3 < charaComma.Length)
        {
            // With the defaults the code is "000"; a face or stand value longer than one character
            // pushes it past three characters, and no portrait is placed.
            Debug.LogError("MessageBox_Manager Setting_CharaUpdate Overr Index");
            return;
        }

        //キャラクター出現位置がnullの場合はエラー出して関数終了
        if (null == Tr_CharacterInstans)
        {
            Debug.LogError("MessageBox_Manager Setting_CharaUpdate null Tr_CharacterInstans");
            return;
        }

        //出現場所によって動作を変える
        switch (this.C_ObjCharacter.CharaInstPos)
        {
            // The slot's old portrait is destroyed before a new one is made, so each slot holds at
            // most one object.
            case "L":
                {
                    if (null != C_ObjCharacter.CharaLeft)
                    {
                        Destroy(C_ObjCharacter.CharaLeft);
                        C_ObjCharacter.CharaLeft = null;
                    }

                    // An empty NameParameter only clears the slot. After creating the portrait,
                    // the else-if removes at most one other slot holding an object with the same
                    // name, so a character moving between slots is not shown twice.
                    if (string.Empty != C_ObjCharacter.NameParameter)
                    {
                        //新しく生成
                        C_ObjCharacter.CharaLeft = MyMethod._ObjectInstanceStartRetrun(CharaFilePath, Tr_CharacterInstans, C_ObjCharacter.CharaReverseScale, C_ObjCharacter.CharaViewPostion);

                        //立ち絵を切り替える
                        C_ObjCharacter.CharaLeft.GetComponent<tk2dSprite_Manager>().Change_Sprite(charaComma);

                        //立ち絵表示
                        C_ObjCharacter.CharaLeft.SetActive(true);

                        //ほかの場所に同キャラがいたら消す
                        if ((null != C_ObjCharacter.CharaCentral) && (C_ObjCharacter.CharaLeft.name == C_ObjCharacter.CharaCentral.name))
                        {
                            Destroy(C_ObjCharacter.CharaCentral);
                            C_ObjCharacter.CharaCentral = null;
                        }
                        else if ((null != C_ObjCharacter.CharaRight) && (C_ObjCharacter.CharaLeft.name == C_ObjCharacter.CharaRight.name))
                        {
                            Destroy(C_ObjCharacter.CharaRight);
                            C_ObjCharacter.CharaRight = null;
                        }
                    }
                }
                break;
            case "C":
                {
                    if (null != C_ObjCharacter.CharaCentral)
                    {
                        Destroy(C_ObjCharacter.CharaCentral);
                        C_ObjCharacter.CharaCentral = null;
                    }

                    if (string.Empty != C_ObjCharacter.NameParameter)
                    {
                        //新しく生成
                        C_ObjCharacter.CharaCentral = MyMethod._ObjectInstanceStartRetrun(CharaFilePath, Tr_CharacterInstans, C_ObjCharacter.CharaReverseScale, C_ObjCharacter.CharaViewPostion);

                        //立ち絵を切り替える
                        C_ObjCharacter.CharaCentral.GetComponent<tk2dSprite_Manager>().Change_Sprite(charaComma);

                        //立ち絵表示
                        C_ObjCharacter.CharaCentral.SetActive(true);

                        //ほかの場所に同キャラがいたら消す
                        if ((null != C_ObjCharacter.CharaLeft) && (C_ObjCharacter.CharaCentral.name == C_ObjCharacter.CharaLeft.name))
                        {
                            Destroy(C_ObjCharacter.CharaLeft);
                            C_ObjCharacter.CharaLeft = null;
                        }
                        else if ((null != C_ObjCharacter.CharaRight) && (C_ObjCharacter.CharaCentral.name == C_ObjCharacter.CharaRight.name))
                        {
                            Destroy(C_ObjCharacter.CharaRight);
                            C_ObjCharacter.CharaRight = null;
                        }
                    }
                }
                break;
            case "R":
                {
                    if (null != C_ObjCharacter.CharaRight)
                    {
                        Destroy(C_ObjCharacter.CharaRight);
                        C_ObjCharacter.CharaRight = null;
                    }

                    if (string.Empty != C_ObjCharacter.NameParameter)
                    {
                        //新しく生成
                        C_ObjCharacter.CharaRight = MyMethod._ObjectInstanceStartRetrun(CharaFilePath, Tr_CharacterInstans, C_ObjCharacter.CharaReverseScale, C_ObjCharacter.CharaViewPostion);

                        //立ち絵を切り替える
                        C_ObjCharacter.CharaRight.GetComponent<tk2dSprite_Manager>().Change_Sprite(charaComma);

                        //立ち絵表示
                        C_ObjCharacter.CharaRight.SetActive(true);

                        //ほかの場所に同キャラがいたら消す
                        if ((null != C_ObjCharacter.CharaLeft) && (C_ObjCharacter.CharaRight.name == C_ObjCharacter.CharaLeft.name))
                        {
                            Destroy(C_ObjCharacter.CharaLeft);
                            C_ObjCharacter.CharaLeft = null;
                        }
                        else if ((null != C_ObjCharacter.CharaCentral) && (C_ObjCharacter.CharaRight.name == C_ObjCharacter.CharaCentral.name))
                        {
                            Destroy(C_ObjCharacter.CharaCentral);
                            C_ObjCharacter.CharaCentral = null;
                        }
                    }
                }
                break;
            default: break;
        }

        // The slot equal to CharaInstPos gets brightness 255 and sorting value 3; other occupied
        // slots get 150, with sorting 1 for left and right and 2 for centre. For example, a
        // speaker on the right gives right 255/3, centre 150/2 and left 150/1; with no slot this
        // row, every portrait is dimmed.
        byte brightness = 0;
        int SortingLayer = 0;

        //キャラクターの位置に合わせて、明るさ設定
        if (null != C_ObjCharacter.CharaLeft)
        {
            //左キャラはSortingLayer下げておく
            if ("L" == C_ObjCharacter.CharaInstPos)
            {
                brightness = 255;
                SortingLayer = 3;
            }
            else
            {
                brightness = 150;
                SortingLayer = 1;
            }

            C_ObjCharacter.CharaLeft.GetComponent<tk2dSprite_Manager>().tk2d_SpGroup.sortingLayerName
                = SortingLayer;

            C_ObjCharacter.CharaLeft.GetComponent<tk2dSprite_Manager>().tk2d_SpGroup.Color32Brightness
                = brightness;
        }

        brightness = 0;
        SortingLayer = 0;

        if (null != C_ObjCharacter.CharaCentral)
        {
            if("C" == C_ObjCharacter.CharaInstPos)
            {
                brightness = 255;
                SortingLayer = 3;
            }
            else
            {
                brightness = 150;
                SortingLayer = 2;
            }

            C_ObjCharacter.CharaCentral.GetComponent<tk2dSprite_Manager>().tk2d_SpGroup.sortingLayerName
                = SortingLayer;

            C_ObjCharacter.CharaCentral.GetComponent<tk2dSprite_Manager>().tk2d_SpGroup.Color32Brightness
                = ("C" == C_ObjCharacter.CharaInstPos) ? (byte)255 : (byte)150;
        }

        brightness = 0;
        SortingLayer = 0;

        if (null != C_ObjCharacter.CharaRight)
        {
            if("R" == C_ObjCharacter.CharaInstPos)
            {
                brightness = 255;
                SortingLayer = 3;
            }
            else
            {
                brightness = 150;
                SortingLayer = 1;
            }
            C_ObjCharacter.CharaRight.GetComponent<tk2dSprite_Manager>().tk2d_SpGroup.sortingLayerName
                = SortingLayer;

            C_ObjCharacter.CharaRight.GetComponent<tk2dSprite_Manager>().tk2d_SpGroup.Color32Brightness
                = ("R" == C_ObjCharacter.CharaInstPos) ? (byte)255 : (byte)150;
        }

        // Cleared so that a following row without a position cell does not reuse this slot.
        C_ObjCharacter.CharaInstPos = "";
    }
    #endregion

    /********** メソッド **********/

    //画面タップ時、もしくはコルーチン終了時呼び出し
    private void TextView_Repeat()
    {
        //1コマンド分終了していなければ同じコマンドで文字列をビューに流す
        if (TextArrayIndex < TextArrayLength)
        {
            // ViewTextAnimation_End has already advanced TextArrayIndex, so this loads the next
            // page of the same row.
            Set_TextData();
        }
        else
        {
            // Moves to the next sheet row in order; rows after the tagged one are read in sequence
            // until a TextEnd row closes the window. Init_TextData starts that row at page 0.
            SearchCommand_Index += 1;
            //次コマンド以降のコマンド情報を変更して文字列をビューに流す
            Setting_InitData(SearchCommand_Index);
            Init_TextData(AdventureData.Instance.C_Text.CsvData[SearchCommand_Index, AdventureData.Instance.C_Text.Index_Text]);
            Set_TextData();
        }

        // Restores the mode requested in TextView, since the end of the previous page cleared
        // TextAnimeFlg.
        TextAnimeFlg = TextAnimeFlgRequested;

        //自動進行用テキストか
        if (Auto_Next)
        {
            Auto_NextText();
        }
        else if (!TextAnimeFlg)
        {
            //テキストアニメ
            this.ViewTextAnimation_End();
        }
        else
        {
            // Started by name so that StopCoroutine with the same string in ViewTextAnimation_End
            // can stop it; Unity stops only string-started coroutines that way.
            StartCoroutine("IE_TextAnimation");
        }
    }

    /// <summary>
    /// Types one character per pass and then waits TextIntervalTime; the loop ends once
    /// ViewTextAnimation_End clears TextAnimeFlg.
    /// </summary>
    private IEnumerator IE_TextAnimation()
    {
        while (TextAnimeFlg)
        {
            //メッセージを1文字ずつ表示させる
            this.ViewTextAnimation_Play();

            yield return new WaitForSeconds(TextIntervalTime);
        }
    }

    /// <summary>
    /// TextCount is raised before the test. For a three-character page, calls one to three show
    /// one, two and three characters, and the fourth call ends the page one interval after the text
    /// is complete.
    /// </summary>
    private void ViewTextAnimation_Play()
    {
        if (TextLen >= ++TextCount)
        {
            TextJp_Massage.text = TextData.Substring(0, TextCount);
        }
        else
        {
            if (TextAnimeFlg)
            {
                ViewTextAnimation_End();
            }
        }
    }

    /// <summary>
    /// Public so a tap or other caller can jump to the full page. It must run once per page,
    /// because each call advances TextArrayIndex past the page just shown.
    /// </summary>
    public void ViewTextAnimation_End()
    {
        StopCoroutine("IE_TextAnimation");

        TextAnimeFlg = false;

        TextJp_Massage.text = TextData;

        TextArrayIndex++;

        Vi_TextViewEnd();
    }
    #region イベント
    /// <summary>
    /// A tap during typing only completes the page. Otherwise it reads the row's system flag and
    /// either closes the window, when the row is TextEnd and all its pages are shown, or shows the
    /// next page or row.
    /// </summary>
    public void Event_Tap()
    {
        // The button sound is skipped once after a tap that finished typing: that tap sets
        // TapSoundPlay false, and the next tap re-arms it instead of playing.
        if (TapSoundPlay)
        {
            SingletonMB<AudioManager>.Instance._Play("SE_button");
        }
        else
        {
            TapSoundPlay = true;
        }

        //メッセージ欄がタップされたとき
        if (TextAnimeFlg)
        {
            ViewTextAnimation_End();
            TapSoundPlay = false;
        }
        else
        {
            //行末フラグの処理
            TapSwitch_SystemFlg();

            //文字を最後まで出力したらメッセージ欄を閉じて、進行コマンド実行
            if ((TextEndFlg) && (TextArrayIndex >= TextArrayLength))
            {
                TextEndSetting();
                SendMessage_Event();
            }
            else
            {
                //画像に出力
                TextView_Repeat();
            }
        }
    }

    /// <summary>
    /// Completes the current page at once and loads the next. When the next row is also Auto_Next,
    /// this recurses through TextView_Repeat until a row without it, without checking TextEnd.
    /// </summary>
    public void Auto_NextText()
    {
        ViewTextAnimation_End();

        //画像に出力
        this.TextView_Repeat();
    }

    /// <summary>
    /// Closes from any point in the reading: the remaining pages and rows are not shown, and the
    /// end event fires at once.
    /// </summary>
    public void Event_Skip()
    {
        SingletonMB<AudioManager>.Instance._Play("SE_button");
        TextEndFlg = true;
        TextEndSetting();
        SendMessage_Event();
    }

    /// <summary>
    /// Stops the last BGM started by a row before the subclass hook, so the closing handler runs
    /// after that stop has been requested.
    /// </summary>
    private void SendMessage_Event()
    {
        if(string.Empty != PlayBGM)
        {
            SingletonMB<AudioManager>.Instance._StopEffect(PlayBGM, 1f);
        }

        this.Vi_SendMessage_Event();
    }

    /// <summary>
    /// Stores the target object and function name in public fields; nothing in this class reads
    /// them, so their use is left to subclasses or other code.
    /// </summary>
    public void Set_SendMessage(GameObject m_goTarget, string m_stFunctionName)
    {
        goTarget = m_goTarget;
        stFunctionName = m_stFunctionName;
    }

    /// <summary>
    /// Resets both fields to null and an empty name.
    /// </summary>
    public void Set_SendMessage_Init()
    {
        goTarget = null;
        stFunctionName = "";
    }
    #endregion
}
