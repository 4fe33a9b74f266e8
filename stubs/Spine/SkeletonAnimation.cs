// Stand-in for spine-unity's Spine.Unity.SkeletonAnimation: a MonoBehaviour whose AnimationState advances in Update on the engine clock.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonAnimation : MonoBehaviour
    {
        /// <summary>Default clip length when the host set none.</summary>
        public const float DefaultClipDuration = 1f;
        private static readonly Dictionary<string, float> durations = new Dictionary<string, float>();

        /// <summary>The animation started when the component wakes up (empty: none).</summary>
        public string AnimationName;
        public bool loop;

        [NonSerialized] private AnimationState animationState;
        [NonSerialized] private SkeletonAnimation stateOwner;

        /// <summary>Host helper: the length of the named clip (kept across Engine.Reset, like asset data).</summary>
        public static void SetClipDuration(string animationName, float seconds)
        {
            durations[animationName] = seconds;
        }

        internal static float ClipDuration(string animationName)
        {
            float seconds;
            return animationName != null && durations.TryGetValue(animationName, out seconds) ? seconds : DefaultClipDuration;
        }

        public AnimationState state
        {
            get
            {
                // made per component, so a clone never shares its original's tracks
                if (animationState == null || (object)stateOwner != this) { animationState = new AnimationState(); stateOwner = this; }
                return animationState;
            }
        }

        private void Awake()
        {
            if (!string.IsNullOrEmpty(AnimationName)) state.SetAnimation(0, AnimationName, loop);
        }

        private void Update()
        {
            state.Update(Time.deltaTime);
        }
    }
}
