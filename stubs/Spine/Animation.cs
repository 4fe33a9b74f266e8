// Stand-in for the Spine runtime's Spine.Animation: a named clip with a duration (no bones are posed).
namespace Spine
{
    public class Animation
    {
        public string name;
        private readonly float duration;

        public Animation(string name, float duration)
        {
            this.name = name;
            this.duration = duration;
        }

        public string Name { get { return name; } }
        public float Duration { get { return duration; } }
    }
}
