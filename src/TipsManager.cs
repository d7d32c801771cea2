using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// Static THIS; base not constrained by the code (scene object assumed).
public class TipsManager : UnityEngine.MonoBehaviour
{
    public static TipsManager THIS;
    public bool gotTip;
    public IEnumerator CheckPossibleCombines() => throw null;   // run with LevelManager.StartCoroutine
}
