using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// Stand-in for the iTween plug-in (tweening): only the members the game calls.
public class iTween : UnityEngine.MonoBehaviour
{
    public static Hashtable Hash(params object[] args) => throw null;
    public static void MoveTo(UnityEngine.GameObject target, Hashtable args) { }
    public static void ShakePosition(UnityEngine.GameObject target, Hashtable args) { }
}
