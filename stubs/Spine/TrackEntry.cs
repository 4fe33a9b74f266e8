// Stand-in for the Spine runtime's Spine.TrackEntry: one animation playing on a track, with its play time.
namespace Spine
{
    public class TrackEntry
    {
        public Animation animation;
        internal bool loop;
        internal float time;
        internal int completions;

        public Animation Animation { get { return animation; } }
    }
}
