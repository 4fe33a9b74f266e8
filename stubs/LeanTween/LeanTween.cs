// Stand-in for the LeanTween tweening library's static API: tweens advance each engine frame (Engine.FrameUpdate) by Time.deltaTime.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Headless;

public static class LeanTween
{
    private static readonly List<LTDescr> tweens = new List<LTDescr>();
    private static int lastId;

    static LeanTween()
    {
        Engine.FrameUpdate += Update;
        Engine.OnReset += () => tweens.Clear();
    }

    /// <summary>Nothing to set up; safe to call any number of times.</summary>
    public static void init() { }

    public static LTDescr move(GameObject go, Vector3 to, float time)
    {
        return Add(go, time, () => { Transform t = go.transform; Vector3 from = t.position; return r => t.position = from + (to - from) * r; });
    }

    /// <summary>Follows cubic bezier segments given as groups of four points (start, control, control, end).</summary>
    public static LTDescr move(GameObject go, Vector3[] path, float time)
    {
        return Add(go, time, () => { Transform t = go.transform; return r => t.position = Bezier(path, r); });
    }

    public static LTDescr moveLocal(GameObject go, Vector3 to, float time)
    {
        return Add(go, time, () => { Transform t = go.transform; Vector3 from = t.localPosition; return r => t.localPosition = from + (to - from) * r; });
    }

    public static LTDescr moveLocalX(GameObject go, float to, float time)
    {
        return Add(go, time, () =>
        {
            Transform t = go.transform;
            float from = t.localPosition.x;
            return r => { Vector3 p = t.localPosition; p.x = from + (to - from) * r; t.localPosition = p; };
        });
    }

    public static LTDescr rotateLocal(GameObject go, Vector3 to, float time)
    {
        return Add(go, time, () => { Transform t = go.transform; Vector3 from = t.localEulerAngles; return r => t.localEulerAngles = from + (to - from) * r; });
    }

    public static LTDescr scale(GameObject go, Vector3 to, float time)
    {
        return Add(go, time, () => { Transform t = go.transform; Vector3 from = t.localScale; return r => t.localScale = from + (to - from) * r; });
    }

    /// <summary>Fades the colour alpha of the object's SpriteRenderer.</summary>
    public static LTDescr alpha(GameObject go, float to, float time)
    {
        return Add(go, time, () =>
        {
            SpriteRenderer sr = go.GetComponent<SpriteRenderer>();
            if (sr == null) return r => { };
            float from = sr.color.a;
            return r => { Color c = sr.color; c.a = from + (to - from) * r; sr.color = c; };
        });
    }

    public static LTDescr alphaCanvas(CanvasGroup group, float to, float time)
    {
        return Add(group.gameObject, time, () => { float from = group.alpha; return r => group.alpha = from + (to - from) * r; });
    }

    /// <summary>Calls setOnUpdate's callback with a value going from <paramref name="from"/> to <paramref name="to"/>.</summary>
    public static LTDescr value(GameObject go, float from, float to, float time)
    {
        LTDescr d = null;
        d = Add(go, time, () => r => { if (d.onUpdate != null) d.onUpdate(from + (to - from) * r); });
        return d;
    }

    /// <summary>As value(GameObject, ...), but tied to no object, so cancel(GameObject) does not stop it.</summary>
    public static LTDescr value(float from, float to, float time)
    {
        return value(null, from, to, time);
    }

    /// <summary>Stops the tween with that id without calling its completion.</summary>
    public static void cancel(int uniqueId)
    {
        foreach (LTDescr d in tweens) if (d.id == uniqueId) d.done = true;
        tweens.RemoveAll(d => d.done);
    }

    /// <summary>Whether the tween with that id is still running.</summary>
    public static bool isTweening(int uniqueId)
    {
        return tweens.Exists(d => d.id == uniqueId && !d.done);
    }

    /// <summary>Stops every tween on the object; with <paramref name="callOnComplete"/> their completions run now.</summary>
    public static void cancel(GameObject go, bool callOnComplete)
    {
        List<LTDescr> hit = tweens.FindAll(d => d.hasTarget && (object)d.target == go && !d.done);
        foreach (LTDescr d in hit) d.done = true;
        tweens.RemoveAll(d => d.done);
        if (callOnComplete) foreach (LTDescr d in hit) if (d.onComplete != null) d.onComplete();
    }

    private static LTDescr Add(GameObject go, float time, Func<Action<float>> begin)
    {
        LTDescr d = new LTDescr { target = go, hasTarget = (object)go != null, time = time, begin = begin, id = ++lastId };
        tweens.Add(d);
        return d;
    }

    private static void Update()
    {
        float dt = Time.deltaTime;
        foreach (LTDescr d in tweens.ToArray())
        {
            if (d.done) continue;
            if (d.hasTarget && d.target == null) { d.done = true; continue; }   // target destroyed: dropped silently
            if (!d.Advance(dt)) continue;
            d.done = true;
            tweens.Remove(d);
            if (d.onComplete != null) d.onComplete();
        }
        tweens.RemoveAll(d => d.done);
    }

    private static Vector3 Bezier(Vector3[] p, float r)
    {
        int segments = Math.Max(1, p.Length / 4);
        float s = Mathf.Clamp(r, 0f, 1f) * segments;
        int i = Math.Min((int)s, segments - 1);
        float u = r * segments - i, v = 1f - u;
        return p[i * 4] * (v * v * v) + p[i * 4 + 1] * (3f * v * v * u) + p[i * 4 + 2] * (3f * v * u * u) + p[i * 4 + 3] * (u * u * u);
    }

    /// <summary>Eased ratio for <paramref name="t"/> in 0..1 (out and in-out forms are built from the in form).</summary>
    internal static float Ease(LeanTweenType type, float t)
    {
        string name = type.ToString();
        // Unlike the library, this stub gives easeSpring, easeShake, punch and animationCurve the
        // plain linear ratio, where LeanTween has its own curves for them.
        if (!name.StartsWith("ease") || type == LeanTweenType.easeSpring || type == LeanTweenType.easeShake) return t;
        string kind = name.Substring(4);
        bool inOut = kind.StartsWith("InOut"), outOnly = kind.StartsWith("Out");
        kind = kind.Substring(inOut ? 5 : outOnly ? 3 : 2);
        if (inOut) return t < 0.5f ? In(kind, 2f * t) / 2f : 1f - In(kind, 2f - 2f * t) / 2f;
        return outOnly ? 1f - In(kind, 1f - t) : In(kind, t);
    }

    private static float In(string kind, float t)
    {
        switch (kind)
        {
            case "Quad": return t * t;
            case "Cubic": return t * t * t;
            case "Quart": return t * t * t * t;
            case "Quint": return t * t * t * t * t;
            case "Sine": return 1f - (float)Math.Cos(t * Math.PI / 2);
            case "Expo": return t <= 0f ? 0f : (float)Math.Pow(2, 10 * (t - 1));
            case "Circ": return 1f - (float)Math.Sqrt(Math.Max(0f, 1f - t * t));
            case "Back": return t * t * (2.70158f * t - 1.70158f);
            case "Elastic": return t <= 0f || t >= 1f ? t : -(float)(Math.Pow(2, 10 * (t - 1)) * Math.Sin((t - 1.075) * 2 * Math.PI / 0.3));
            case "Bounce":
                float u = 1f - t;   // in form = 1 - bounce-out of (1 - t)
                float o = u < 1 / 2.75f ? 7.5625f * u * u : u < 2 / 2.75f ? 7.5625f * (u -= 1.5f / 2.75f) * u + 0.75f
                    : u < 2.5 / 2.75 ? 7.5625f * (u -= 2.25f / 2.75f) * u + 0.9375f : 7.5625f * (u -= 2.625f / 2.75f) * u + 0.984375f;
                return 1f - o;
            default: return t;
        }
    }
}
