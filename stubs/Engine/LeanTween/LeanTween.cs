// Stand-in for the LeanTween tweening library (LeanTween, LTDescr, LeanTweenType): tweens interpolate over the stand-in's frames.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Only seven of LeanTween's ease types exist in this stub; the library's cubic, sine, elastic and
/// other curves are not defined here.
/// </summary>
public enum LeanTweenType
{
    linear,
    easeOutQuad,
    easeInQuad,
    easeInOutQuad,
    easeInBack,
    easeOutBack,
    easeOutBounce
}

public class LTDescr
{
    internal enum Kind
    {
        ValueFloat,
        ValueColor,
        ValueVector3,
        Scale,
        MoveLocal,
        RotateZ
    }

    // Called with onCompleteParam when the tween ends.
    public Action<object> onCompleteObject;
    public object onCompleteParam;

    internal readonly GameObject target;
    internal readonly Kind kind;
    internal readonly float duration;
    internal Vector3 from;
    internal Vector3 to;
    internal Color fromColor;
    internal Color toColor;
    internal bool started;
    internal Action<float> onFloat;
    internal Action<Color> onColor;
    internal Action<Vector3> onVector3;
    internal bool cancelled;
    private float passed;
    private LeanTweenType ease = LeanTweenType.linear;
    private Action onComplete;
    private bool useEstimatedTime;

    internal LTDescr(GameObject target, Kind kind, float duration)
    {
        this.target = target;
        this.kind = kind;
        this.duration = duration;
    }

    public LTDescr setEase(LeanTweenType easeType)
    {
        ease = easeType;
        return this;
    }

    public LTDescr setEaseOutQuad()
    {
        return setEase(LeanTweenType.easeOutQuad);
    }

    public LTDescr setOnComplete(Action onComplete)
    {
        this.onComplete = onComplete;
        return this;
    }

    public LTDescr setOnComplete(Action<object> onComplete)
    {
        onCompleteObject = onComplete;
        return this;
    }

    public LTDescr setOnCompleteParam(object onCompleteParam)
    {
        this.onCompleteParam = onCompleteParam;
        return this;
    }

    // true: the tween runs on unscaled time (it goes on while Time.timeScale is 0).
    public LTDescr setUseEstimatedTime(bool useEstimatedTime)
    {
        this.useEstimatedTime = useEstimatedTime;
        return this;
    }

    public LTDescr cancel()
    {
        cancelled = true;
        return this;
    }

    // Advances the tween by one frame; true when it has ended.
    internal bool Tick()
    {
        Transform t = target.transform;
        if (!started)
        {
            started = true;
            switch (kind)
            {
                case Kind.Scale:
                    from = t.localScale;
                    break;
                case Kind.MoveLocal:
                    from = t.localPosition;
                    break;
                case Kind.RotateZ:
                    from = new Vector3(t.eulerAngles.z, 0f, 0f);
                    to.x = ClosestAngle(from.x, to.x);
                    break;
            }
        }
        passed += useEstimatedTime ? Time.unscaledDeltaTime : Time.deltaTime;
        float ratio = duration <= 0f ? 1f : Math.Min(passed / duration, 1f);
        float e = Ease(ease, ratio);
        Vector3 v = new Vector3(from.x + (to.x - from.x) * e, from.y + (to.y - from.y) * e, from.z + (to.z - from.z) * e);
        switch (kind)
        {
            case Kind.ValueFloat:
                onFloat?.Invoke(v.x);
                break;
            case Kind.ValueColor:
                onColor?.Invoke(Color.LerpUnclamped(fromColor, toColor, e));
                break;
            case Kind.ValueVector3:
                onVector3?.Invoke(v);
                break;
            case Kind.Scale:
                t.localScale = v;
                break;
            case Kind.MoveLocal:
                t.localPosition = v;
                break;
            case Kind.RotateZ:
                Vector3 euler = t.eulerAngles;
                t.eulerAngles = new Vector3(euler.x, euler.y, v.x);
                break;
        }
        return ratio >= 1f;
    }

    internal void Complete()
    {
        onComplete?.Invoke();
        onCompleteObject?.Invoke(onCompleteParam);
    }

    // The target angle moved by whole turns to lie within half a turn of the start.
    private static float ClosestAngle(float fromAngle, float toAngle)
    {
        float best = toAngle;
        foreach (float candidate in new[] { toAngle - 360f, toAngle + 360f })
        {
            if (Math.Abs(candidate - fromAngle) < Math.Abs(best - fromAngle))
            {
                best = candidate;
            }
        }
        return best;
    }

    internal static float Ease(LeanTweenType type, float t)
    {
        const float overshoot = 1.70158f;
        switch (type)
        {
            case LeanTweenType.easeInQuad:
                return t * t;
            case LeanTweenType.easeOutQuad:
                return 1f - (1f - t) * (1f - t);
            case LeanTweenType.easeInOutQuad:
                return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
            case LeanTweenType.easeInBack:
                return t * t * ((overshoot + 1f) * t - overshoot);
            case LeanTweenType.easeOutBack:
                float u = t - 1f;
                return 1f + u * u * ((overshoot + 1f) * u + overshoot);
            case LeanTweenType.easeOutBounce:
                return Bounce(t);
            default:
                return t;
        }
    }

    // Four falling parabolas of shrinking height, touching 1 at their ends.
    private static float Bounce(float t)
    {
        const float k = 7.5625f;
        if (t < 1f / 2.75f)
        {
            return k * t * t;
        }
        if (t < 2f / 2.75f)
        {
            t -= 1.5f / 2.75f;
            return k * t * t + 0.75f;
        }
        if (t < 2.5f / 2.75f)
        {
            t -= 2.25f / 2.75f;
            return k * t * t + 0.9375f;
        }
        t -= 2.625f / 2.75f;
        return k * t * t + 0.984375f;
    }
}

public static class LeanTween
{
    private static readonly List<LTDescr> tweens = new List<LTDescr>();

    static LeanTween()
    {
        PlayerLoop.LateFrame += Update;
    }

    // StandIn.Reset.
    internal static void ResetState()
    {
        tweens.Clear();
    }

    public static LTDescr value(GameObject gameObject, Action<float> callOnUpdate, float from, float to, float time)
    {
        LTDescr d = Add(gameObject, LTDescr.Kind.ValueFloat, time);
        d.onFloat = callOnUpdate;
        d.from = new Vector3(from, 0f, 0f);
        d.to = new Vector3(to, 0f, 0f);
        return d;
    }

    public static LTDescr value(GameObject gameObject, Action<Color> callOnUpdate, Color from, Color to, float time)
    {
        LTDescr d = Add(gameObject, LTDescr.Kind.ValueColor, time);
        d.onColor = callOnUpdate;
        d.fromColor = from;
        d.toColor = to;
        return d;
    }

    public static LTDescr value(GameObject gameObject, Action<Vector3> callOnUpdate, Vector3 from, Vector3 to, float time)
    {
        LTDescr d = Add(gameObject, LTDescr.Kind.ValueVector3, time);
        d.onVector3 = callOnUpdate;
        d.from = from;
        d.to = to;
        return d;
    }

    public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
    {
        LTDescr d = Add(gameObject, LTDescr.Kind.Scale, time);
        d.to = to;
        return d;
    }

    public static LTDescr moveLocal(GameObject gameObject, Vector3 to, float time)
    {
        LTDescr d = Add(gameObject, LTDescr.Kind.MoveLocal, time);
        d.to = to;
        return d;
    }

    public static LTDescr rotateZ(GameObject gameObject, float to, float time)
    {
        LTDescr d = Add(gameObject, LTDescr.Kind.RotateZ, time);
        d.to = new Vector3(to, 0f, 0f);
        return d;
    }

    // Stops the object's tweens; their onComplete is not called.
    public static void cancel(GameObject gameObject)
    {
        foreach (LTDescr d in tweens)
        {
            if (ReferenceEquals(d.target, gameObject))
            {
                d.cancelled = true;
            }
        }
    }

    public static bool isTweening(GameObject gameObject = null)
    {
        foreach (LTDescr d in tweens)
        {
            if (!d.cancelled && d.target != null && (gameObject == null || ReferenceEquals(d.target, gameObject)))
            {
                return true;
            }
        }
        return false;
    }

    private static LTDescr Add(GameObject gameObject, LTDescr.Kind kind, float time)
    {
        LTDescr d = new LTDescr(gameObject, kind, time);
        tweens.Add(d);
        return d;
    }

    // Once a frame, after Update and the coroutines; a tween whose object was destroyed just stops.
    private static void Update()
    {
        foreach (LTDescr d in tweens.ToArray())
        {
            if (d.cancelled || d.target == null)
            {
                tweens.Remove(d);
                continue;
            }
            bool ended;
            try
            {
                // A tween that throws is dropped and the exception reported, so the frame's other
                // tweens still advance; LeanTween itself has no such catch, so there the exception
                // ends that frame's update.
                ended = d.Tick();
            }
            catch (Exception e)
            {
                tweens.Remove(d);
                PlayerLoop.ReportException(e);
                continue;
            }
            if (ended)
            {
                tweens.Remove(d);
                try
                {
                    d.Complete();
                }
                catch (Exception e)
                {
                    PlayerLoop.ReportException(e);
                }
            }
        }
    }
}
