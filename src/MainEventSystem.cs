/*
 * Switches the scene's EventSystem on and off to block or allow UI input, looking it up on first
 * use. A forced mode set through EventSystemSetEnabled_ForcedStop makes ordinary
 * EventSystemSetEnabled calls do nothing until another forced call clears it.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MainEventSystem : SingletonMB<MainEventSystem> {

    public EventSystem EvSystems;
    private bool ForcedTyoe;

    public bool EventSystemGetEnabled
    {
        get {
            return EvSystems.enabled;
        }
    }

    protected override void OverrideAwake()
    {

    }

	void Start () {
	}
	
	public void EventSystemSetEnabled(bool EvEnabled)
    {
        if (null == EvSystems) {
            EvSystems = FindObjectOfType<EventSystem>();
        }

        if (!ForcedTyoe) {
            EvSystems.enabled = EvEnabled;
        }
    }

    public void EventSystemSetEnabled_ForcedStop(bool mForcedTyoe, bool EvEnabled)
    {

        if (null == EvSystems) {
            EvSystems = FindObjectOfType<EventSystem>();
        }

        // For example, ForcedStop(true, false) locks input off against ordinary calls, and
        // ForcedStop(false, true) releases the lock and turns input back on.
        ForcedTyoe = mForcedTyoe;
        EvSystems.enabled = EvEnabled;
    }
}
