// Part of the plain stand-in of the Unity engine: legacy Animation clips with position curves and events, and Animator.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class AnimationEvent
    {
        public float time { get; set; }
        public string functionName { get; set; }
        public string stringParameter { get; set; } = "";
        public float floatParameter { get; set; }
        public int intParameter { get; set; }
        public Object objectReferenceParameter { get; set; }

        /// <summary>Calls the named method on every script of the object, with the parameter its signature asks for.</summary>
        internal void Fire(GameObject target)
        {
            foreach (var mb in target.GetComponents<MonoBehaviour>())
            {
                var m = Engine.FindMethod(mb.GetType(), functionName);
                if (m == null) continue;
                var ps = m.GetParameters();
                object arg = null;
                if (ps.Length == 1)
                {
                    var t = ps[0].ParameterType;
                    arg = t == typeof(string) ? stringParameter : t == typeof(float) ? floatParameter : t == typeof(int) ? intParameter
                        : t == typeof(AnimationEvent) ? this : (object)objectReferenceParameter;
                }
                Engine.Send(mb, functionName, arg);
            }
        }
    }

    public sealed class AnimationClip : Object
    {
        [Serializable]
        internal sealed class Binding { public string path, property; public AnimationCurve curve; }
        internal readonly List<Binding> curves = new List<Binding>();
        internal readonly List<AnimationEvent> events = new List<AnimationEvent>();
        float? fixedLength;

        public bool legacy { get; set; }

        /// <summary>The time of the last key of its curves; the setter (not Unity's) fixes it for clips built by the player.</summary>
        public float length
        {
            get => fixedLength ?? curves.Select(b => b.curve.length == 0 ? 0f : b.curve.keys.Last().time).DefaultIfEmpty(0f).Max();
            set => fixedLength = value;
        }

        /// <summary>Animates "localPosition.x/y/z", "localScale.x/y/z" or "m_IsActive" of the object at relativePath ("" = itself).</summary>
        public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve)
        {
            curves.RemoveAll(b => b.path == relativePath && b.property == propertyName);
            if (curve != null) curves.Add(new Binding { path = relativePath ?? "", property = propertyName, curve = curve });
        }

        public void AddEvent(AnimationEvent evt)
        {
            int i = events.FindIndex(e => e.time > evt.time);
            events.Insert(i < 0 ? events.Count : i, evt);
        }

        internal void Sample(Transform root, float time)
        {
            foreach (var b in curves)
            {
                var t = b.path == "" ? root : root.Find(b.path);
                if (t == null) continue;
                var prop = b.property.StartsWith("m_") ? char.ToLowerInvariant(b.property[2]) + b.property.Substring(3) : b.property;
                if (prop == "isActive") { t.gameObject.SetActive(b.curve.Evaluate(time) > 0.5f); continue; }
                int dot = prop.LastIndexOf('.');
                if (dot < 0) continue;
                string what = prop.Substring(0, dot), axis = prop.Substring(dot + 1);
                float v = b.curve.Evaluate(time);
                if (what == "localPosition") t.localPosition = With(t.localPosition, axis, v);
                else if (what == "localScale") t.localScale = With(t.localScale, axis, v);
            }
        }
        static Vector3 With(Vector3 p, string axis, float v)
        {
            if (axis == "x") p.x = v; else if (axis == "y") p.y = v; else if (axis == "z") p.z = v;
            return p;
        }
    }

    /// <summary>One clip of an Animation (or the Animator's clip) and how far it has played.</summary>
    [Serializable]
    public sealed class AnimationState
    {
        internal string stateName;
        internal bool playing, fresh;
        public AnimationClip clip { get; internal set; }
        public float time { get; set; }
        public float speed { get; set; } = 1f;

        internal void Start() { if (!playing) { playing = true; fresh = true; } }
        internal void Stop() { playing = false; time = 0f; }

        /// <summary>Advances by one frame: samples the curves, sends the events crossed, stops at the end (wrap mode once).</summary>
        internal void Step(Behaviour owner)
        {
            float prev = time, len = clip.length;
            time += Time.deltaTime * speed;
            float now = Math.Min(time, len);
            clip.Sample(owner.transform, now);
            bool first = fresh;
            fresh = false;
            foreach (var e in clip.events.ToList())
            {
                if (e.time > now || e.time < prev || (e.time == prev && !first)) continue;
                e.Fire(owner.gameObject);
                if (!playing || fresh || !owner.isActiveAndEnabled) return;
            }
            if (time >= len) Stop();
        }
    }

    /// <summary>Legacy animation: named clips, one playing at a time.</summary>
    public sealed class Animation : Behaviour
    {
        /// <summary>The default clip, played when the object becomes active if playAutomatically.</summary>
        public AnimationClip clip;
        public bool playAutomatically = true;
        List<AnimationState> states = new List<AnimationState>();

        AnimationState Find(string name)
        {
            if (clip != null && !states.Exists(s => s.clip == clip)) states.Add(new AnimationState { clip = clip, stateName = clip.name });
            return states.Find(s => s.stateName == name);
        }

        public AnimationState this[string name] => Find(name);

        public void AddClip(AnimationClip clip, string newName)
        {
            states.RemoveAll(s => s.stateName == newName);
            states.Add(new AnimationState { clip = clip, stateName = newName });
        }

        public bool Play() => clip != null && Play(clip.name);
        public bool Play(string animation)
        {
            var state = Find(animation);
            if (state == null) { Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!"); return false; }
            foreach (var s in states) if (s != state && s.playing) s.Stop();
            state.Start();
            return true;
        }

        public void Stop() { foreach (var s in states) s.Stop(); }

        protected internal override void EngineEnable() { if (playAutomatically && clip != null) { Stop(); Play(); } }
        protected internal override void EngineUpdate() { foreach (var s in states.ToList()) if (s.playing) s.Step(this); }
    }

    /// <summary>Records its parameters and triggers (there is no state machine); plays an optional clip like Animation.</summary>
    public class Animator : Behaviour
    {
        /// <summary>Not Unity's: a clip played once each time the Animator becomes active, its events sent to the object.</summary>
        public AnimationClip clip;
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        AnimationState state;

        public void SetTrigger(string name) => parameters[name] = true;
        public void SetInteger(string name, int value) => parameters[name] = value;
        /// <summary>Also true for a trigger that was set and not reset.</summary>
        /// <summary>Ends the recorder's playback mode; there is no recorder here, so the clip keeps playing.</summary>
        public void StopPlayback() { }

        protected internal override void EngineEnable()
        {
            if (clip == null) return;
            state = new AnimationState { clip = clip, stateName = clip.name };
            state.Start();
        }
        protected internal override void EngineUpdate() { if (state != null && state.playing) state.Step(this); }
    }
}
