/*
 * Keeps one instance alive across scene loads and opens the Google Play developer page built from
 * the serialized Android_DevID.
 */
using UnityEngine;

public class DevConnector : MonoBehaviour {

    [SerializeField]
    private string Android_DevID;

    [SerializeField]
    private string WebViewURL_iOS;

    static private DevConnector myInstance;

    public static DevConnector Instance
    {
        get { return myInstance; }
    }

    private void Awake()
    {
        // A second copy, for example from reloading the scene that holds this object, destroys
        // itself, so Instance keeps pointing at the first one.
        if (null != myInstance) {
            GameObject.Destroy(this.gameObject);
            return;
        }

        myInstance = this;
        DontDestroyOnLoad(this.gameObject);
    }

    /// <summary>
    /// 開発者ページをストアで開く
    /// </summary>
    public void OpenURL_DevWeb()
    {
        string mURL = string.Empty;

        mURL = "https://play.google.com/store/apps/developer?id=" + Android_DevID;

        if (string.Empty != mURL) {
            Application.OpenURL(mURL);
        }
    }
}
