using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class uGUI_EffectCanvas : UnityEngine.MonoBehaviour
{
    public static uGUI_EffectCanvas Instance;
    public AlphaMover[] Alpha;                        // element type name is a placeholder
    public class AlphaMover : UnityEngine.MonoBehaviour
    {
        // (255, 0, gameObject, "SwitchEvent", 2): calls callbackMethod on target when done
        public void MoveAlpha_SetData(int from, int to, UnityEngine.GameObject target, string callbackMethod, float time) { }
    }
}
