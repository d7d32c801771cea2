using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// GetComponent<TargetGUI>() -> MonoBehaviour.
public class TargetGUI : UnityEngine.MonoBehaviour
{
    public UnityEngine.GameObject text;              // only .GetComponent<Counter_>() is used: GameObject or any Component
    public void SetSprite(UnityEngine.Sprite sprite) { }
    public void SetDescription(string description) { }
}
