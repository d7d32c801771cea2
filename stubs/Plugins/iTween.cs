// Stand-in for the iTween plug-in (tweening): only the members the game calls.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : UnityEngine.MonoBehaviour
{
    /// <summary>Name/value pairs.</summary>
    public static Hashtable Hash(params object[] args)
    {
        var h = new Hashtable();
        // An odd trailing argument is dropped here, whereas iTween itself logs an error and
        // returns null for an odd count.
        for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
        return h;
    }
    /// <summary>Moves to "x"/"y"/"z" ("islocal": local position) over "time" seconds, then sends "oncomplete" to "oncompletetarget" (else the target).</summary>
    public static void MoveTo(UnityEngine.GameObject target, Hashtable args)
    {
        var m = target.AddComponent<Move>();
        m.args = args;
        m.local = args["islocal"] is bool b && b;
        m.from = m.local ? target.transform.localPosition : target.transform.position;
        m.to = new Vector3(args.ContainsKey("x") ? FloatArg(args, "x") : m.from.x, args.ContainsKey("y") ? FloatArg(args, "y") : m.from.y, args.ContainsKey("z") ? FloatArg(args, "z") : m.from.z);
        m.time = args.ContainsKey("time") ? FloatArg(args, "time") : 1f;
    }
    class Move : UnityEngine.MonoBehaviour
    {
        internal Hashtable args;
        internal Vector3 from, to;
        internal float time, count;
        internal bool local;
        void Update()
        {
            count += Time.deltaTime;
            // The move here is linear and the stub reads no other keys, whereas iTween eases by
            // default (easeOutExpo) and also reads keys such as "easetype" and "delay".
            var p = Vector3.Lerp(from, to, count / time);
            if (local) transform.localPosition = p; else transform.position = p;
            if (count < time) return;
            Destroy(this);
            if (args["oncomplete"] is string method)
                (args["oncompletetarget"] as GameObject ?? gameObject).SendMessage(method, SendMessageOptions.DontRequireReceiver);
        }
    }
    /// <summary>Shakes the local position by up to "x"/"y"/"z" each frame for "time" seconds, then puts the object back.</summary>
    public static void ShakePosition(UnityEngine.GameObject target, Hashtable args)
    {
        var s = target.AddComponent<Shake>();
        s.amount = new Vector3(FloatArg(args, "x"), FloatArg(args, "y"), FloatArg(args, "z"));
        s.time = args.ContainsKey("time") ? FloatArg(args, "time") : 1f;
    }
    static float FloatArg(Hashtable args, string key) => args.ContainsKey(key) ? Convert.ToSingle(args[key]) : 0f;
    class Shake : UnityEngine.MonoBehaviour
    {
        internal Vector3 amount, origin;
        internal float time, count;
        void Awake() => origin = transform.localPosition;
        void Update()
        {
            count += Time.deltaTime;
            transform.localPosition = count >= time ? origin
                : origin + new Vector3(UnityEngine.Random.Range(-amount.x, amount.x), UnityEngine.Random.Range(-amount.y, amount.y), UnityEngine.Random.Range(-amount.z, amount.z));
            if (count >= time) Destroy(this);
        }
    }
}
