using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// SingletonMB<FadingManager>.Instance -> MonoBehaviour (SingletonMB<FadingManager> assumed).
// The string argument names a method that is called on 'target' when the fade ends (SendMessage-style).
public class FadingManager : SingletonMB<FadingManager>
{
    public void FadeIn(UnityEngine.GameObject target, string callbackMethod, float time) { }
    public void FadeOut(UnityEngine.GameObject target, string callbackMethod, float time) { }
    public void FadeTextureSetting(int index) { }     // 0 = black, 1 = white (MessageBox.cs comments)
}
