// Stand-in for Unity's UnityEngine.CircleCollider2D (headless engine): a circle of radius around offset, scaled with the transform.
namespace UnityEngine
{
    public sealed class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;

        float WorldRadius()
        {
            Vector3 s = transform.lossyScale;
            return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y));
        }

        public override bool OverlapPoint(Vector2 point)
        {
            Vector2 c = transform.TransformPoint(offset);
            float r = WorldRadius();
            return (point - c).sqrMagnitude <= r * r;
        }

        internal override void WorldBox(out Vector2 min, out Vector2 max)
        {
            Vector2 c = transform.TransformPoint(offset);
            float r = WorldRadius();
            min = new Vector2(c.x - r, c.y - r);
            max = new Vector2(c.x + r, c.y + r);
        }
    }
}
