// Stands in for gree/unity-webview: draws nothing; logs the page it is asked to show, its margins and visibility.
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
    public delegate void Callback(string msg);

    public void Init(Callback cb) { Debug.Log("[WebView] init"); }
    public void LoadURL(string url) { Debug.Log("[WebView] load " + url); }
    public void SetMargins(int left, int top, int right, int bottom) { Debug.Log("[WebView] margins " + left + "," + top + "," + right + "," + bottom); }
    public void SetVisibility(bool v) { Debug.Log("[WebView] " + (v ? "visible" : "hidden")); }
}
