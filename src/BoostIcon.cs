using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// Serialized arrays LevelManager.InGameBoosts / Dialog_MenuPlay.Bicon -> MonoBehaviour.
public class BoostIcon : UnityEngine.MonoBehaviour
{
    public GameItemType type;
    public void InitBoost() { }
    public void ActivateBoost() { }
    public void LockBoost() { }
    public void UnLockBoost() { }
}
