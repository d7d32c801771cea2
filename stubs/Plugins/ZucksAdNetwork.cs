// Stands in for the Zucks Ad Network plug-in: its banner and interstitial show and hide as asked and log it.
using UnityEngine;

public class ZucksAdNetworkBanner : MonoBehaviour
{
    public void Show() { Debug.Log("[Zucks] banner " + name + " shown"); }
    public void Hide() { Debug.Log("[Zucks] banner " + name + " hidden"); }
}

public class ZucksAdNetworkInterstitial : MonoBehaviour
{
    public void ShowInterstitial() { Debug.Log("[Zucks] interstitial shown"); }
    public void HideInterstitial() { Debug.Log("[Zucks] interstitial hidden"); }
}
