// Stand-in for NGUI's widgets and tweens (UIWidget, UISprite, UITweener, TweenAlpha): only the members the game names;
// draws and tweens nothing.
using UnityEngine;

public class UIWidget : MonoBehaviour { public int depth { get; set; } }

public class UISprite : UIWidget { }

public abstract class UITweener : MonoBehaviour
{
    public enum Style { Once = 0 }
    public Style style;
    public float duration = 1f;
    public void ResetToBeginning() { }
    public void Play() { }
}

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;
}
