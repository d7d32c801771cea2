// Stand-in for NGUI's widgets and tweens (UIWidget, UISprite, UITweener, TweenAlpha): only the members the game calls;
// draws nothing, the alpha tween moves its value over its duration.
using System.Collections;
using UnityEngine;

public class UIWidget : MonoBehaviour { public int depth { get; set; } }

public class UISprite : UIWidget { }

public abstract class UITweener : MonoBehaviour
{
    public enum Style { Once = 0 }
    public Style style;
    public float duration = 1f;
    protected float factor;
    public void ResetToBeginning() { factor = 0f; OnUpdate(0f); }
    public void Play() { StartCoroutine(Run()); }
    IEnumerator Run()
    {
        for (float t = 0f; t < duration; t += Time.deltaTime) { OnUpdate(factor = t / duration); yield return null; }
        OnUpdate(factor = 1f);
    }
    protected abstract void OnUpdate(float f);
}

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;
    public float value;
    protected override void OnUpdate(float f) { value = from + (to - from) * f; }
}
