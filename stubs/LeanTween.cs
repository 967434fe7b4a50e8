// Stand-in for the LeanTween tweening library, written from the game's calls: tweens really interpolate a
// GameObject's scale, position, rotation or a value over the frames of the engine stand-in, call onUpdate and
// onComplete, repeat, and are cancelled by object or id; delayedCall fires after its time.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class LTDescr
{
    static int nextId;
    public readonly int id = ++nextId;
    internal GameObject target;
    internal bool hasTarget;
    internal float time, elapsed;
    internal int repeat = 1;
    internal bool started, cancelled;
    internal Func<float, float> ease = t => t;
    internal Action begin;
    internal Action<float> apply;
    internal Action<float> onUpdate;
    internal Action onComplete;
    internal float from, to;

    public LTDescr setOnComplete(Action onComplete) { this.onComplete = onComplete; return this; }
    public LTDescr setOnUpdate(Action<float> onUpdate) { this.onUpdate = onUpdate; return this; }
    /// <summary>How many times the tween runs; -1 runs it until it is cancelled.</summary>
    public LTDescr setRepeat(int repeat) { this.repeat = repeat; return this; }
    public LTDescr setEaseInOutSine() { ease = t => -(Mathf.Cos(Mathf.PI * t) - 1f) / 2f; return this; }
    public LTDescr setEaseInOutQuad() { ease = t => t < 0.5f ? 2f * t * t : 1f - Mathf.Pow(-2f * t + 2f, 2f) / 2f; return this; }
    public LTDescr setEaseOutQuart() { ease = t => 1f - Mathf.Pow(1f - t, 4f); return this; }
    public LTDescr setEaseOutBack() { ease = t => 1f + 2.70158f * Mathf.Pow(t - 1f, 3f) + 1.70158f * Mathf.Pow(t - 1f, 2f); return this; }
    public LTDescr setEaseInBack() { ease = t => 2.70158f * t * t * t - 1.70158f * t * t; return this; }

    /// <summary>Advances the tween; false once it has ended.</summary>
    internal bool Update(float dt)
    {
        if (cancelled || (hasTarget && target == null)) return false;
        if (!started) { started = true; begin?.Invoke(); }
        elapsed += dt;
        float p = time <= 0f ? 1f : Mathf.Clamp01(elapsed / time);
        float value = from + (to - from) * ease(p);
        apply?.Invoke(ease(p));
        onUpdate?.Invoke(value);
        if (p < 1f) return true;
        if (repeat > 0) repeat--;
        onComplete?.Invoke();
        if (cancelled || repeat == 0) return false;
        elapsed = 0f;
        // Each loop reads its start value again, so a repeated move, scale or rotate to a fixed
        // target stays at that target after the first loop; LeanTween replays a clamp loop from
        // its first start value.
        started = false;
        return true;
    }
}

public static class LeanTween
{
    static readonly List<LTDescr> tweens = new List<LTDescr>();

    /// <summary>Called by the engine stand-in once a frame.</summary>
    internal static void Update()
    {
        float dt = Time.deltaTime;
        foreach (var t in tweens.ToList())
        {
            bool alive;
            try { alive = t.Update(dt); }
            catch (Exception e) { alive = false; Engine.Exceptions.Add(e); Debug.LogException(e); }
            if (!alive) tweens.Remove(t);
        }
    }

    static LTDescr Add(GameObject target, float time)
    {
        var d = new LTDescr { target = target, hasTarget = target != null, time = time };
        tweens.Add(d);
        return d;
    }

    static LTDescr Vector(GameObject go, float time, Func<Vector3> get, Action<Vector3> set, Vector3 to)
    {
        var d = Add(go, time);
        Vector3 start = Vector3.zero;
        d.begin = () => start = get();
        d.apply = k => set(Vector3.LerpUnclamped(start, to, k));
        return d;
    }

    public static LTDescr scale(GameObject go, Vector3 to, float time)
    {
        return Vector(go, time, () => go.transform.localScale, v => go.transform.localScale = v, to);
    }
    public static LTDescr move(GameObject go, Vector3 to, float time)
    {
        return Vector(go, time, () => go.transform.position, v => go.transform.position = v, to);
    }
    public static LTDescr moveLocalX(GameObject go, float to, float time)
    {
        var d = Add(go, time);
        float start = 0;
        d.begin = () => start = go.transform.localPosition.x;
        d.apply = k => { var p = go.transform.localPosition; p.x = start + (to - start) * k; go.transform.localPosition = p; };
        return d;
    }
    public static LTDescr moveLocalY(GameObject go, float to, float time)
    {
        var d = Add(go, time);
        float start = 0;
        d.begin = () => start = go.transform.localPosition.y;
        d.apply = k => { var p = go.transform.localPosition; p.y = start + (to - start) * k; go.transform.localPosition = p; };
        return d;
    }
    public static LTDescr rotate(GameObject go, Vector3 to, float time)
    {
        return Vector(go, time, () => go.transform.localEulerAngles, v => go.transform.localEulerAngles = v, to);
    }
    public static LTDescr rotateZ(GameObject go, float to, float time)
    {
        var d = Add(go, time);
        Vector3 start = Vector3.zero;
        d.begin = () => start = go.transform.localEulerAngles;
        d.apply = k => go.transform.localEulerAngles = new Vector3(start.x, start.y, start.z + (to - start.z) * k);
        return d;
    }
    /// <summary>Turns the object by add degrees about the axis over the time.</summary>
    public static LTDescr rotateAround(GameObject go, Vector3 axis, float add, float time)
    {
        var d = Add(go, time);
        Vector3 start = Vector3.zero;
        d.begin = () => start = go.transform.localEulerAngles;
        d.apply = k => go.transform.localEulerAngles = start + axis * (add * k);
        return d;
    }
    public static LTDescr value(GameObject go, float from, float to, float time)
    {
        var d = Add(go, time);
        d.from = from; d.to = to;
        return d;
    }
    public static LTDescr value(GameObject go, Action<float> callOnUpdate, float from, float to, float time)
    {
        return value(go, from, to, time).setOnUpdate(callOnUpdate);
    }

    public static LTDescr delayedCall(float delayTime, Action callback) { return delayedCall(null, delayTime, callback); }
    /// <summary>The callback gets param when it fires.</summary>
    public static LTDescr delayedCall(float delayTime, Action<object> callback, object param = null)
    {
        return delayedCall(null, delayTime, () => callback(param));
    }
    public static LTDescr delayedCall(GameObject go, float delayTime, Action callback)
    {
        return Add(go, delayTime).setOnComplete(callback);
    }

    public static void cancel(GameObject go)
    {
        foreach (var t in tweens.Where(t => t.target == go && t.hasTarget).ToList()) { t.cancelled = true; tweens.Remove(t); }
    }
    public static void cancel(int id)
    {
        foreach (var t in tweens.Where(t => t.id == id).ToList()) { t.cancelled = true; tweens.Remove(t); }
    }
    public static void cancelAll()
    {
        foreach (var t in tweens) t.cancelled = true;
        tweens.Clear();
    }
}

public static class LeanTweenExtensions
{
    public static LTDescr LeanMoveLocalX(this GameObject go, float to, float time) { return LeanTween.moveLocalX(go, to, time); }
    public static LTDescr LeanMoveLocalY(this GameObject go, float to, float time) { return LeanTween.moveLocalY(go, to, time); }
    public static LTDescr LeanRotateAroundLocal(this GameObject go, Vector3 axis, float add, float time) { return LeanTween.rotateAround(go, axis, add, time); }
}
