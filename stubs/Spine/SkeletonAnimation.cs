// Stand-in for spine-unity's Spine.Unity.SkeletonAnimation: a MonoBehaviour whose AnimationState advances in Update on the engine clock.
using System;
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonAnimation : MonoBehaviour
    {
        /// <summary>The length of every clip (no skeleton data is loaded here).</summary>
        internal const float ClipDuration = 1f;

        [NonSerialized] private AnimationState animationState;
        [NonSerialized] private SkeletonAnimation stateOwner;

        public AnimationState state
        {
            get
            {
                // made per component, so a clone never shares its original's tracks
                if (animationState == null || (object)stateOwner != this) { animationState = new AnimationState(); stateOwner = this; }
                return animationState;
            }
        }

        private void Update()
        {
            state.Update(Time.deltaTime);
        }
    }
}
