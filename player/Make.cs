using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Small helpers with which the scene and prefab builders lay out objects, as the engine's editor
/// would have saved them.
/// </summary>
public static class Make
{
    /// <summary>A plain object under the parent.</summary>
    public static GameObject Go(string name, Transform parent = null, params Type[] components)
    {
        var g = new GameObject(name, components);
        if (parent != null) g.transform.SetParent(parent, false);
        return g;
    }

    /// <summary>A UI object (RectTransform) under the parent.</summary>
    public static GameObject UI(string name, Transform parent, params Type[] components)
    {
        var g = new GameObject(name, typeof(RectTransform));
        if (parent != null) g.transform.SetParent(parent, false);
        foreach (var t in components) g.AddComponent(t);
        return g;
    }

    public static T Add<T>(GameObject g, Action<T> init = null) where T : Component
    {
        var c = g.AddComponent<T>();
        init?.Invoke(c);
        return c;
    }

    public static Text Text(Transform parent, string name, string text = "")
    {
        var t = UI(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }

    public static Image Image(Transform parent, string name)
    {
        var i = UI(name, parent).AddComponent<Image>();
        i.sprite = Sprite(name);
        return i;
    }

    /// <summary>A button whose click calls the method on the target, as the inspector's OnClick list does.</summary>
    public static Button Button(Transform parent, string name, UnityEngine.Object target = null, string method = null, object argument = null)
    {
        var g = UI(name, parent);
        g.AddComponent<Image>();
        var b = g.AddComponent<Button>();
        if (target != null) b.onClick.AddPersistentListener(target, method, argument);
        return b;
    }

    /// <summary>A blank placeholder sprite (missing art).</summary>
    public static Sprite Sprite(string name) => new Sprite { name = name };

    /// <summary>A legacy clip of the given length whose events call the named methods at their times.</summary>
    public static AnimationClip Clip(string name, float length, params (float time, string function)[] events)
    {
        var c = new AnimationClip { name = name, legacy = true, length = length };
        foreach (var e in events) c.AddEvent(new AnimationEvent { time = e.time, functionName = e.function });
        return c;
    }

    /// <summary>Adds a legacy Animation holding the clips; the first is the default one.</summary>
    public static Animation Animation(GameObject g, bool playAutomatically, params AnimationClip[] clips)
    {
        var a = g.AddComponent<Animation>();
        foreach (var c in clips) a.AddClip(c, c.name);
        a.clip = clips.Length > 0 ? clips[0] : null;
        a.playAutomatically = playAutomatically;
        return a;
    }

    /// <summary>
    /// A dialog prefab: the Dialog_Main subclass with AwakeAct on, and an Animation with
    /// Am_DialogOpen/Am_DialogClose whose end events call Dialog_OpenAmEnd/Dialog_CloasAmEnd.
    /// </summary>
    public static T Dialog<T>(string name, bool destroyOnClose = true) where T : Dialog_Main
    {
        var g = UI(name, null);
        Animation(g, false,
            Clip("Am_DialogOpen", 0.3f, (0.3f, "Dialog_OpenAmEnd")),
            Clip("Am_DialogClose", 0.3f, (0.3f, "Dialog_CloasAmEnd")));
        var d = g.AddComponent<T>();
        d.AwakeAct = true;
        d.DialogDestroyFlg = destroyOnClose;
        return d;
    }

    /// <summary>Registers a prefab that code loads by path with Resources.Load.</summary>
    public static void Prefab(string path, Func<GameObject> build) => Resources.AddPrefab(path, build);

    /// <summary>Builds an object outside the scene, for an inspector field that holds a prefab.</summary>
    public static GameObject Asset(Func<GameObject> build) => Engine.BuildAsset(build);

    /// <summary>Sets a serialized field by name, private ones too.</summary>
    public static void Set(object target, string field, object value) => Engine.Set(target, field, value);
}
