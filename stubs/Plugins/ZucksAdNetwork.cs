using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// Zucks Ad Network
public class ZucksAdNetworkBanner : UnityEngine.MonoBehaviour
{
    public void Show() { }
    public void Hide() { }
}

public class ZucksAdNetworkInterstitial : UnityEngine.MonoBehaviour
{
    public void HideInterstitial() { }
}
