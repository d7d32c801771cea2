// Part of the plain stand-in of the Unity engine: UnityEvent (runtime and persistent calls) and the UI components Text, Image, Outline, Button.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    /// <summary>Not Unity's type name: one serialized call of a UnityEvent, as the inspector sets it.</summary>
    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string methodName;
        public object argument;
    }

    [Serializable]
    public class UnityEvent
    {
        /// <summary>Not Unity's member name: the serialized (inspector) calls.</summary>
        public List<PersistentCall> persistentCalls = new List<PersistentCall>();

        /// <summary>Not Unity's: adds an inspector-style call of a method by name on a component (or on a GameObject, else SendMessage).</summary>
        public void AddPersistentListener(Object target, string methodName, object argument = null) =>
            persistentCalls.Add(new PersistentCall { target = target, methodName = methodName, argument = argument });

        public void Invoke()
        {
            foreach (var call in persistentCalls.ToList()) Call(call);
        }

        static void Call(PersistentCall call)
        {
            if (call.target == null || string.IsNullOrEmpty(call.methodName)) return;
            var arg = call.argument;
            for (var t = call.target.GetType(); t != null; t = t.BaseType)
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var ps = m.GetParameters();
                    if (m.Name != call.methodName || (arg == null ? ps.Length != 0 : ps.Length != 1 || !ps[0].ParameterType.IsInstanceOfType(arg))) continue;
                    try { m.Invoke(call.target, arg == null ? null : new[] { arg }); }
                    catch (TargetInvocationException e) { Debug.LogError(e.InnerException.ToString()); }
                    return;
                }
            if (call.target is GameObject go) go.SendMessage(call.methodName, arg, SendMessageOptions.DontRequireReceiver);
            else Debug.LogError("UnityEvent: no method " + call.methodName + " on " + call.target);
        }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public abstract class Graphic : Behaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
    }

    public class Image : Graphic
    {
        float fill = 1f;
        public Sprite sprite { get; set; }
        public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }
        /// <summary>Sizes the rect to the sprite's pixels; the blank sprites have none, so nothing changes.</summary>
        public void SetNativeSize() { }
    }

    public class Outline : Behaviour
    {
        public Color effectColor { get; set; } = new Color(0f, 0f, 0f, 0.5f);
    }

    public class Button : Behaviour
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        ButtonClickedEvent clicked = new ButtonClickedEvent();
        public bool interactable { get; set; } = true;
        public ButtonClickedEvent onClick { get => clicked; set => clicked = value; }
    }
}
