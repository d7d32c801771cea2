/*
 * An on-screen debug window kept as one persistent instance. Text is appended to or replaces a UI
 * Text and is echoed to the Unity console. Buttons toggle the panel between a fixed large size and
 * its scene size, or hide and show it. Awake records the scene sizes that WindowSize later
 * restores.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class MyDebugView : MonoBehaviour {

    static private MyDebugView myInstance;

    public static MyDebugView Instance
    {
        get { return myInstance; }
    }

    [SerializeField]
    private GameObject goDebugView;

    [SerializeField]
    private GameObject goPanel;
    [SerializeField]
    private GameObject goScrollbar;
    [SerializeField]
    private Text txClose;
    [SerializeField]
    private Text txWindowSize;

    [SerializeField]
    private Text Viewtext;

    private bool WindowSizeFlg = false;
    private bool WindowOpenFlg = true;
    private Dictionary<string, Vector2> dicVec2 = new Dictionary<string, Vector2>();

    private static List<string> ListText = new List<string>();

    private void Awake()
    {
        if (null == myInstance) {
            myInstance = this;

            DontDestroyOnLoad(this.gameObject);

            // The scene sizes are stored under fixed keys so WindowSize can return to them after
            // the 640x900 layout.
            dicVec2.Add("Panel", goPanel.GetComponent<RectTransform>().sizeDelta);
            dicVec2.Add("Scrollbar", goScrollbar.GetComponent<RectTransform>().sizeDelta);

            DeleteText();
        } else {
            GameObject.Destroy(this.gameObject);
        }
    }

    public void DeleteText()
    {
        Viewtext.text = string.Empty;
    }

    public void WindowSize()
    {

        // The flag starts false, so the first call enlarges the window and the next call restores
        // it.
        WindowSizeFlg = !WindowSizeFlg;

        if (WindowSizeFlg) {
            txWindowSize.text = "▼Window：Max";
            goPanel.GetComponent<RectTransform>().sizeDelta = new Vector2(640f, 900f);
            goScrollbar.GetComponent<RectTransform>().sizeDelta = new Vector2(40f, 900f);
        }
        else {
            txWindowSize.text = "▼Window：Min";
            goPanel.GetComponent<RectTransform>().sizeDelta = dicVec2["Panel"];
            goScrollbar.GetComponent<RectTransform>().sizeDelta = dicVec2["Scrollbar"];
        }
    }

    public void WindowClose()
    {

        // The flag starts true, so the first call hides the view and relabels the button OPEN.
        WindowOpenFlg = !WindowOpenFlg;

        if (WindowOpenFlg) {
            txClose.text = "▼CLOSE";
            goDebugView.SetActive(true);
        }
        else {
            txClose.text = "▼OPEN";
            goDebugView.SetActive(false);
        }

    }

    public void View_AddText(string mtext) {
        // Each call adds the text plus a newline, whereas View_NewText discards everything shown
        // so far.
        Viewtext.text = Viewtext.text + mtext + System.Environment.NewLine;

        Debug.Log(mtext);
    }

    public void View_NewText(string mtext)
    {
        Viewtext.text = mtext + System.Environment.NewLine;

        Debug.Log(mtext);
    }

}
