// A small replacement for the LeanTween library: tweens of a value, scale and local position, delayed calls,
// cancelling, and the easing curves the game names. The engine stand-in advances the tweens once a frame.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum LeanTweenType { linear, easeInOutSine, easeInBack, easeOutBack, punch }

public class LTDescr
{
    internal GameObject target;
    internal float time, delay, passed;
    internal bool started, ignoreTimeScale;
    internal LeanTweenType ease;
    internal Vector3 from, to;
    internal Func<Vector3> getFrom;
    internal Action<Vector3> apply;
    internal Action onStart, onComplete;
    internal Action<float> onUpdate;

    public LTDescr setDelay(float delay) { this.delay = delay; return this; }
    public LTDescr setEase(LeanTweenType ease) { this.ease = ease; return this; }
    public LTDescr setIgnoreTimeScale(bool ignore) { ignoreTimeScale = ignore; return this; }
    public LTDescr setOnStart(Action onStart) { this.onStart = onStart; return this; }
    public LTDescr setOnUpdate(Action<float> onUpdate) { this.onUpdate = onUpdate; return this; }
    public LTDescr setOnComplete(Action onComplete) { this.onComplete = onComplete; return this; }
}

public static class LeanTween
{
    const float BACK = 1.70158f;
    /// <summary>
    /// Tweens go into a list that grows without limit, whereas LeanTween keeps a fixed number of
    /// slots set by init and logs an error once they run out.
    /// </summary>
    static readonly List<LTDescr> s_tweens = new List<LTDescr>();

    static LTDescr Add(GameObject target, float time, Vector3 to, Func<Vector3> getFrom, Action<Vector3> apply)
    {
        var tween = new LTDescr { target = target, time = time, to = to, getFrom = getFrom, apply = apply };
        s_tweens.Add(tween);
        return tween;
    }

    public static LTDescr value(GameObject target, float from, float to, float time)
    {
        LTDescr tween = Add(target, time, new Vector3(to, 0), () => new Vector3(from, 0), null);
        tween.apply = v => tween.onUpdate?.Invoke(v.x);
        return tween;
    }

    public static LTDescr scale(GameObject target, Vector3 to, float time) =>
        Add(target, time, to, () => target.transform.localScale, v => target.transform.localScale = v);

    public static LTDescr scaleY(GameObject target, float to, float time) =>
        Add(target, time, new Vector3(to, 0), () => new Vector3(target.transform.localScale.y, 0), v =>
        {
            Vector3 s = target.transform.localScale;
            s.y = v.x;
            target.transform.localScale = s;
        });

    public static LTDescr moveLocal(GameObject target, Vector3 to, float time) =>
        Add(target, time, to, () => target.transform.localPosition, v => target.transform.localPosition = v);

    public static LTDescr moveLocalY(GameObject target, float to, float time) =>
        Add(target, time, new Vector3(to, 0), () => new Vector3(target.transform.localPosition.y, 0), v =>
        {
            Vector3 p = target.transform.localPosition;
            p.y = v.x;
            target.transform.localPosition = p;
        });

    public static LTDescr delayedCall(float delayTime, Action callback) => delayedCall(null, delayTime, callback);

    public static LTDescr delayedCall(GameObject target, float delayTime, Action callback) =>
        Add(target, delayTime, Vector3.zero, () => Vector3.zero, v => { }).setOnComplete(callback);

    public static void cancel(GameObject target, bool callOnComplete = false)
    {
        List<LTDescr> cancelled = s_tweens.FindAll(t => ReferenceEquals(t.target, target));
        s_tweens.RemoveAll(cancelled.Contains);
        if (callOnComplete) { cancelled.ForEach(t => t.onComplete?.Invoke()); }
    }

    public static void cancelAll() => s_tweens.Clear();

    internal static void Update()
    {
        foreach (LTDescr tween in s_tweens.ToArray())
        {
            if (!s_tweens.Contains(tween)) { continue; }
            if (!ReferenceEquals(tween.target, null) && !tween.target)
            {
                s_tweens.Remove(tween);
                continue;
            }
            float dt = tween.ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
            if (!tween.started)
            {
                tween.delay -= dt;
                if (tween.delay > 0) { continue; }
                tween.started = true;
                dt = -tween.delay;
                tween.from = tween.getFrom();
                tween.onStart?.Invoke();
            }
            tween.passed += dt;
            float ratio = tween.time <= 0 ? 1 : Mathf.Clamp01(tween.passed / tween.time);
            tween.apply(tween.from + (tween.to - tween.from) * Ease(tween.ease, ratio));
            if (ratio >= 1 && s_tweens.Remove(tween)) { tween.onComplete?.Invoke(); }
        }
    }

    static float Ease(LeanTweenType ease, float t)
    {
        switch (ease)
        {
            case LeanTweenType.easeInOutSine: return (1 - (float)Math.Cos(Math.PI * t)) / 2;
            case LeanTweenType.easeInBack: return t * t * ((BACK + 1) * t - BACK);
            case LeanTweenType.easeOutBack: return 1 + (t - 1) * (t - 1) * ((BACK + 1) * (t - 1) + BACK);
            // Out to the target and back with a dying wobble, ending where it started.
            case LeanTweenType.punch: return (float)Math.Sin(3 * Math.PI * t) * (1 - t);
            default: return t;
        }
    }
}
