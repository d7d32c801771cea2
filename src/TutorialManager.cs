using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// public TutorialManager tutorialManager; (HandTutorial.cs:6, inspector) -> Component.
public class TutorialManager : UnityEngine.MonoBehaviour
{
    public UnityEngine.Vector3[] GetItemsPositions() => throw null;
}
