// Stand-in for iTween (an outside animation library that cannot be had here): a small replacement
// covering what the scripts use — Hash(...) and MoveTo(GameObject, Hashtable) with "position",
// "time", "easetype" (linear), "looptype" (none / loop / pingPong) and "islocal". MoveTo adds an
// iTween component to the object that moves it there at constant speed in Update (Time.deltaTime);
// with "loop" it jumps back to the start and goes again, without a loop the component removes itself.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum LoopType { none, loop, pingPong }

    public Vector3 from;
    public Vector3 to;
    public float time = 1f;
    public LoopType loopType = LoopType.none;
    public bool isLocal;
    public float elapsed;
    bool begun;

    /// <summary>Name/value pairs into a Hashtable: Hash("position", p, "time", 2f).</summary>
    public static Hashtable Hash(params object[] args)
    {
        var h = new Hashtable();
        if (args.Length % 2 != 0) { Debug.LogError("iTween.Hash: an odd number of arguments"); return h; }
        for (int i = 0; i < args.Length; i += 2) h[args[i]] = args[i + 1];
        return h;
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        if (target == null || args == null) return;
        iTween tween = target.AddComponent<iTween>();
        object v;
        if ((v = Arg(args, "position")) is Vector3) tween.to = (Vector3)v;
        else if (v is Transform) tween.to = ((Transform)v).position;
        if ((v = Arg(args, "time")) != null) tween.time = Convert.ToSingle(v);
        if ((v = Arg(args, "islocal")) != null) tween.isLocal = Convert.ToBoolean(v);
        if ((v = Arg(args, "looptype")) != null)
            tween.loopType = v is LoopType ? (LoopType)v : (LoopType)Enum.Parse(typeof(LoopType), v.ToString(), true);
        // "easetype": only linear is provided; any other curve is run as linear.
    }

    static object Arg(Hashtable args, string key)
    {
        foreach (DictionaryEntry e in args)
            if (string.Equals(e.Key as string, key, StringComparison.OrdinalIgnoreCase)) return e.Value;
        return null;
    }

    Vector3 Current
    {
        get { return isLocal ? transform.localPosition : transform.position; }
        set { if (isLocal) transform.localPosition = value; else transform.position = value; }
    }

    void Update()
    {
        if (!begun) { begun = true; from = Current; elapsed = 0f; }
        elapsed += Time.deltaTime;
        float t = time > 0f ? Mathf.Clamp01(elapsed / time) : 1f;
        Current = Vector3.Lerp(from, to, t);
        if (t < 1f) return;
        switch (loopType)
        {
            case LoopType.loop: elapsed = 0f; Current = from; break;
            case LoopType.pingPong: elapsed = 0f; Vector3 a = from; from = to; to = a; break;
            default: Destroy(this); break;
        }
    }
}
