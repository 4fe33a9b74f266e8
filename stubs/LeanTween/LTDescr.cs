// Stand-in for LeanTween's LTDescr: one tween (target, timing, ease, loops, callbacks), advanced by LeanTween on the engine clock.
using System;
using UnityEngine;

public class LTDescr
{
    internal GameObject target;
    internal bool hasTarget;
    internal float time, passed;
    internal Func<Action<float>> begin;   // captures start values on the first frame, returns the setter for an eased ratio
    internal Action<float> apply;
    internal LeanTweenType ease = LeanTweenType.linear, loopType = LeanTweenType.once;
    internal int loopCount;               // legs left; negative or 0 with a loop type = endless
    internal bool backward, done;
    internal Action onComplete;
    internal Action<float> onUpdate;

    public int id { get; internal set; }

    public LTDescr setEase(LeanTweenType easeType) { ease = easeType; return this; }
    public LTDescr setEaseInOutQuad() { return setEase(LeanTweenType.easeInOutQuad); }
    public LTDescr setOnComplete(Action onComplete) { this.onComplete = onComplete; return this; }
    public LTDescr setOnUpdate(Action<float> onUpdate) { this.onUpdate = onUpdate; return this; }
    public LTDescr setLoopType(LeanTweenType loopType) { this.loopType = loopType; return this; }

    /// <summary>There and back <paramref name="loops"/> times (-1: endless).</summary>
    public LTDescr setLoopPingPong(int loops)
    {
        loopType = LeanTweenType.pingPong;
        loopCount = loops < 0 ? -1 : loops * 2;
        return this;
    }

    /// <summary>One frame of <paramref name="dt"/> seconds; true when the tween has ended.</summary>
    internal bool Advance(float dt)
    {
        if (apply == null) apply = begin();
        passed += dt;
        float ratio = time <= 0f ? 1f : Mathf.Min(passed / time, 1f);
        apply(LeanTween.Ease(ease, backward ? 1f - ratio : ratio));
        if (ratio < 1f) return false;
        bool loops = loopType == LeanTweenType.pingPong || loopType == LeanTweenType.clamp;
        if (!loops || loopCount == 1) return true;
        if (loopCount > 1) loopCount--;
        passed = time <= 0f ? 0f : passed - time;
        if (loopType == LeanTweenType.pingPong) backward = !backward;
        return false;
    }
}
