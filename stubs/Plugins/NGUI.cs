using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// NGUI
public class UIWidget : UnityEngine.MonoBehaviour { public int depth { get => throw null; set { } } }

public class UISprite : UIWidget { }

public abstract class UITweener : UnityEngine.MonoBehaviour
{
    public enum Style { Once = 0 }
    public Style style;
    public float duration;
    public void ResetToBeginning() { }
    public void Play() { }
}

public class TweenAlpha : UITweener { public float from; public float to; }
