using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// gree/unity-webview
public class WebViewObject : UnityEngine.MonoBehaviour
{
    public delegate void Callback(string msg);
    public void Init(Callback cb = null, bool transparent = false, string ua = "", Callback err = null, Callback ld = null, bool enableWKWebView = false) { }
    public void LoadURL(string url) { }
    public void SetMargins(int left, int top, int right, int bottom) { }
    public void SetVisibility(bool v) { }
}
