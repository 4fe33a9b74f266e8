// Stand-in for the Spine runtime's Spine.AnimationState: tracks of animations whose Complete event fires when a clip's time is up (each loop for looping ones).
using System.Collections.Generic;

namespace Spine
{
    public class AnimationState
    {
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);

        public event TrackEntryDelegate Complete;

        private readonly List<TrackEntry> tracks = new List<TrackEntry>();

        /// <summary>Replaces what plays on the track; the new clip starts from its beginning.</summary>
        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            while (tracks.Count <= trackIndex) tracks.Add(null);
            TrackEntry entry = new TrackEntry { animation = new Animation(animationName, Unity.SkeletonAnimation.ClipDuration), loop = loop };
            tracks[trackIndex] = entry;
            return entry;
        }

        /// <summary>Advances every track by <paramref name="delta"/> seconds and raises Complete for clips that reached their end.</summary>
        public void Update(float delta)
        {
            for (int i = 0; i < tracks.Count; i++)
            {
                TrackEntry entry = tracks[i];
                if (entry == null || (!entry.loop && entry.completions > 0)) continue;
                entry.time += delta;
                float duration = entry.animation.Duration;
                bool fire = entry.time >= duration * (entry.completions + 1);
                // a handler may set a new animation on this track; the replaced entry fires no more
                while (fire && tracks[i] == entry)
                {
                    entry.completions++;
                    if (Complete != null) Complete(entry);
                    fire = entry.loop && duration > 0f && entry.time >= duration * (entry.completions + 1);
                }
            }
        }
    }
}
