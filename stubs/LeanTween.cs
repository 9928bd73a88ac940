// Stand-in for LeanTween (a tween library for Unity): the tweens the scripts start really move their value over
// their time (after their delay, eased, looping when asked) and call their completion; a hidden "~LeanTween"
// object's Update advances them, re-created when the engine has destroyed it.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Only seven ease types exist here; LeanTween's own LeanTweenType has many more, such as
/// easeInQuad and easeOutBounce, which this stub cannot run.
/// </summary>
public enum LeanTweenType { linear, easeOutSine, easeInOutSine, easeInOutCubic, easeInOutExpo, easeInBack, easeSpring }

/// <summary>
/// Only move, rotate, scale and value tweens are offered here; LeanTween itself also tweens alpha,
/// color and more.
/// </summary>
public class LeanTween : MonoBehaviour
{
    static readonly List<LTDescr> tweens = new List<LTDescr>();
    static GameObject runner;

    static LTDescr Add(GameObject go, LTDescr.Kind kind, Vector3 to, float time, int axis = -1)
    {
        if (go == null) throw new NullReferenceException("LeanTween: the GameObject to tween is null or destroyed.");
        if (!runner)
        {
            tweens.Clear();
            runner = new GameObject("~LeanTween");
            runner.AddComponent<LeanTween>();
            DontDestroyOnLoad(runner);
        }
        var d = new LTDescr { go = go, kind = kind, to = to, time = time, axis = axis };
        tweens.Add(d);
        return d;
    }

    public static LTDescr move(GameObject go, Vector3 to, float time) { return Add(go, LTDescr.Kind.Move, to, time); }
    public static LTDescr moveX(GameObject go, float to, float time) { return Add(go, LTDescr.Kind.Move, new Vector3(to, 0, 0), time, 0); }
    public static LTDescr moveY(GameObject go, float to, float time) { return Add(go, LTDescr.Kind.Move, new Vector3(0, to, 0), time, 1); }
    public static LTDescr moveLocal(GameObject go, Vector3 to, float time) { return Add(go, LTDescr.Kind.MoveLocal, to, time); }
    public static LTDescr moveLocalX(GameObject go, float to, float time) { return Add(go, LTDescr.Kind.MoveLocal, new Vector3(to, 0, 0), time, 0); }
    public static LTDescr moveLocalY(GameObject go, float to, float time) { return Add(go, LTDescr.Kind.MoveLocal, new Vector3(0, to, 0), time, 1); }
    public static LTDescr rotate(GameObject go, Vector3 to, float time) { return Add(go, LTDescr.Kind.Rotate, to, time); }
    public static LTDescr rotateX(GameObject go, float to, float time) { return Add(go, LTDescr.Kind.Rotate, new Vector3(to, 0, 0), time, 0); }
    public static LTDescr rotateY(GameObject go, float to, float time) { return Add(go, LTDescr.Kind.Rotate, new Vector3(0, to, 0), time, 1); }
    public static LTDescr rotateZ(GameObject go, float to, float time) { return Add(go, LTDescr.Kind.Rotate, new Vector3(0, 0, to), time, 2); }
    public static LTDescr rotateLocal(GameObject go, Vector3 to, float time) { return Add(go, LTDescr.Kind.RotateLocal, to, time); }
    public static LTDescr scale(GameObject go, Vector3 to, float time) { return Add(go, LTDescr.Kind.Scale, to, time); }
    public static LTDescr scaleX(GameObject go, float to, float time) { return Add(go, LTDescr.Kind.Scale, new Vector3(to, 0, 0), time, 0); }
    public static LTDescr value(GameObject go, Action<float> onUpdate, float from, float to, float time)
    {
        LTDescr d = Add(go, LTDescr.Kind.Value, new Vector3(to, 0, 0), time);
        d.from = new Vector3(from, 0, 0);
        d.onUpdate = onUpdate;
        return d;
    }

    public static void cancel(GameObject go)
    {
        foreach (LTDescr d in tweens) if (d.go == go) d.cancelled = true;
        tweens.RemoveAll(d => d.cancelled);
    }

    void Update()
    {
        if (gameObject != runner) return;
        foreach (LTDescr d in tweens.ToArray())
        {
            if (d.cancelled) continue;
            if (!d.go) { tweens.Remove(d); continue; }
            float dt = d.useEstimatedTime ? Time.unscaledDeltaTime : Time.deltaTime;
            if (d.delay > 0)
            {
                d.delay -= dt;
                if (d.delay > 0) continue;
                dt = -d.delay;
                d.delay = 0;
            }
            if (!d.started) d.Begin();
            d.passed += dt * d.direction;
            if (d.direction > 0 ? d.passed < d.time : d.passed > 0)
            {
                d.Apply(d.passed / d.time);
                continue;
            }
            d.Apply(d.direction > 0 ? 1 : 0);
            if (d.pingPong) { d.direction = -d.direction; d.passed = d.direction > 0 ? 0 : d.time; continue; }
            if (d.clamp) { d.passed = 0; continue; }
            tweens.Remove(d);
            d.Complete();
        }
    }
}

public class LTDescr
{
    internal enum Kind { Move, MoveLocal, Rotate, RotateLocal, Scale, Value }
    internal Kind kind;
    internal GameObject go;
    internal Vector3 from, to;
    internal int axis, direction = 1;
    internal float time, delay, passed;
    internal bool started, cancelled, pingPong, clamp, useEstimatedTime;
    internal LeanTweenType ease;
    internal Action onComplete;
    internal Action<object> onCompleteObject;
    internal object onCompleteParam;
    internal Action<float> onUpdate;

    public LTDescr setEase(LeanTweenType ease) { this.ease = ease; return this; }
    public LTDescr setDelay(float delay) { this.delay = delay; return this; }
    public LTDescr setLoopPingPong() { pingPong = true; clamp = false; return this; }
    public LTDescr setLoopClamp() { clamp = true; pingPong = false; return this; }
    public LTDescr setUseEstimatedTime(bool useEstimatedTime) { this.useEstimatedTime = useEstimatedTime; return this; }
    public LTDescr setOnComplete(Action onComplete) { this.onComplete = onComplete; return this; }
    // The optional parameter (LeanTween's onCompleteParam) also lets a parameterless `delegate { }` pick the Action one.
    public LTDescr setOnComplete(Action<object> onComplete, object onCompleteParam = null)
    {
        onCompleteObject = onComplete;
        this.onCompleteParam = onCompleteParam;
        return this;
    }

    Vector3 Get()
    {
        Transform t = go.transform;
        switch (kind)
        {
            case Kind.Move: return t.position;
            case Kind.MoveLocal: return t.localPosition;
            case Kind.Rotate: return t.eulerAngles;
            case Kind.RotateLocal: return t.localEulerAngles;
            case Kind.Scale: return t.localScale;
            default: return from;
        }
    }

    void Set(Vector3 v)
    {
        Transform t = go.transform;
        switch (kind)
        {
            case Kind.Move: t.position = v; break;
            case Kind.MoveLocal: t.localPosition = v; break;
            case Kind.Rotate: t.eulerAngles = v; break;
            case Kind.RotateLocal: t.localEulerAngles = v; break;
            case Kind.Scale: t.localScale = v; break;
            default: onUpdate?.Invoke(v.x); break;
        }
    }

    internal void Begin()
    {
        started = true;
        if (kind == Kind.Value) return;
        from = Get();
        if (axis >= 0) { Vector3 v = from; v[axis] = to[axis]; to = v; }
        else if (kind == Kind.Rotate || kind == Kind.RotateLocal)
            for (int i = 0; i < 3; i++) to[i] = from[i] + Mathf.DeltaAngle(from[i], to[i]);
    }

    internal void Apply(float ratio)
    {
        Vector3 v = from + (to - from) * Ease(Mathf.Clamp01(ratio));
        if (axis >= 0) { float a = v[axis]; v = Get(); v[axis] = a; }
        try { Set(v); }
        catch (Exception e) { Debug.LogException(e); }
    }

    float Ease(float t)
    {
        switch (ease)
        {
            case LeanTweenType.easeOutSine: return Mathf.Sin(t * Mathf.PI / 2);
            case LeanTweenType.easeInOutSine: return -0.5f * (Mathf.Cos(Mathf.PI * t) - 1);
            case LeanTweenType.easeInOutCubic: return t < 0.5f ? 4 * t * t * t : 1 - Mathf.Pow(2 - 2 * t, 3) / 2;
            case LeanTweenType.easeInOutExpo:
                if (t <= 0 || t >= 1) return t;
                return t < 0.5f ? Mathf.Pow(2, 20 * t - 10) / 2 : (2 - Mathf.Pow(2, 10 - 20 * t)) / 2;
            case LeanTweenType.easeInBack: return t * t * (2.70158f * t - 1.70158f);
            case LeanTweenType.easeSpring:
                return (Mathf.Sin(t * Mathf.PI * (0.2f + 2.5f * t * t * t)) * Mathf.Pow(1 - t, 2.2f) + t) * (1 + 1.2f * (1 - t));
            default: return t;
        }
    }

    internal void Complete()
    {
        try
        {
            onComplete?.Invoke();
            onCompleteObject?.Invoke(onCompleteParam);
        }
        catch (Exception e) { Debug.LogException(e); }
    }
}
