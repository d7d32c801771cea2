// Stands in for gree/unity-webview: draws nothing; keeps and logs the page it is asked to show, its margins and visibility.
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
    public delegate void Callback(string msg);
    public string url;
    public int[] margins;
    public bool visibility;

    public void Init(Callback cb = null, bool transparent = false, string ua = "", Callback err = null, Callback ld = null, bool enableWKWebView = false) { Debug.Log("[WebView] init"); }
    public void LoadURL(string url) { this.url = url; Debug.Log("[WebView] load " + url); }
    public void SetMargins(int left, int top, int right, int bottom)
    {
        margins = new[] { left, top, right, bottom };
        Debug.Log("[WebView] margins " + left + "," + top + "," + right + "," + bottom);
    }
    public void SetVisibility(bool v) { visibility = v; Debug.Log("[WebView] " + (v ? "visible" : "hidden")); }
}
