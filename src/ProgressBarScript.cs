using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// if (ProgressBarScript.Instance) (LevelManager.cs:455) -> UnityEngine.Object -> MonoBehaviour.
public class ProgressBarScript : UnityEngine.MonoBehaviour
{
    public static ProgressBarScript Instance;
    public void PrepareStars() { }
    public void ResetBar() { }
    public void UpdateDisplay(float fraction) { }
}
