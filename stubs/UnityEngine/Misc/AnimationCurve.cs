// Stand-in for Unity's UnityEngine.AnimationCurve (headless engine): Hermite curve through keyframes.
using System;

namespace UnityEngine
{
    [Serializable]
    public class AnimationCurve
    {
        Keyframe[] keyframes;

        /// <summary>A curve through the keys, kept sorted by time.</summary>
        public AnimationCurve(params Keyframe[] keys)
        {
            keyframes = (Keyframe[])keys.Clone();
            Array.Sort(keyframes, (p, q) => p.time.CompareTo(q.time));
        }

        /// <summary>A straight line from (timeStart, valueStart) to (timeEnd, valueEnd).</summary>
        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            float s = timeEnd == timeStart ? 0f : (valueEnd - valueStart) / (timeEnd - timeStart);
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, s), new Keyframe(timeEnd, valueEnd, s, 0f));
        }

        /// <summary>Value at time (clamped to the first and last key), cubic Hermite between keys.</summary>
        public float Evaluate(float time)
        {
            int n = keyframes.Length;
            if (n == 0) return 0f;
            if (time <= keyframes[0].time) return keyframes[0].value;
            if (time >= keyframes[n - 1].time) return keyframes[n - 1].value;
            int i = 1;
            while (keyframes[i].time < time) i++;
            Keyframe k0 = keyframes[i - 1], k1 = keyframes[i];
            float dt = k1.time - k0.time;
            if (dt <= 0f) return k1.value;
            float t = (time - k0.time) / dt, t2 = t * t, t3 = t2 * t;
            return (2f * t3 - 3f * t2 + 1f) * k0.value + (t3 - 2f * t2 + t) * dt * k0.outTangent
                 + (-2f * t3 + 3f * t2) * k1.value + (t3 - t2) * dt * k1.inTangent;
        }
    }
}
