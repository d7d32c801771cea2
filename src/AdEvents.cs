using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

// One row of GameControl's ad list: on every everyLevel-th raise of the LevelManager event named
// gameEvent ("OnWin", "OnLose", ...), show an ad of adType through AdsManager.
[Serializable]
public class AdEvents
{
    public string gameEvent;
    public AdType adType;
    public int everyLevel = 1;
    private int calls;
    // Subscribes to each of LevelManager's eight events, so that every raise reaches the list.
    public static void Subscribe(List<AdEvents> list) {
        foreach(EventInfo ev in typeof(LevelManager).GetEvents()) {
            string name = ev.Name;
            ev.AddEventHandler(null, (LevelManager.GameStateEvents)(() => {
                foreach(AdEvents e in list) {
                    if(e.gameEvent == name && ++e.calls % e.everyLevel == 0) e.Show();
                }
            }));
        }
    }
    private void Show() {
        if(adType != AdType.UnityAdsVideo) {
            AdsManager.instance.ctrlShowInters(false, 9999f);
        } else if(AdsManager.instance.CheckShowVideo()) {
            AdsManager.instance.ctrlShowVideo_OnReward();
        }
    }
}
