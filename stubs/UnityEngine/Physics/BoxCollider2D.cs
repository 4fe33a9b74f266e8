// Stand-in for Unity's UnityEngine.BoxCollider2D (headless engine): a box of size around offset, scaled and turned with the transform.
namespace UnityEngine
{
    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;

        public override bool OverlapPoint(Vector2 point)
        {
            Vector3 local = transform.InverseTransformPoint(new Vector3(point.x, point.y, transform.position.z));
            return Mathf.Abs(local.x - offset.x) <= size.x / 2f && Mathf.Abs(local.y - offset.y) <= size.y / 2f;
        }

        internal override void WorldBox(out Vector2 min, out Vector2 max)
        {
            min = new Vector2(float.MaxValue, float.MaxValue);
            max = new Vector2(float.MinValue, float.MinValue);
            for (int i = 0; i < 4; i++)
            {
                Vector3 c = transform.TransformPoint(new Vector3(offset.x + size.x * ((i & 1) - 0.5f), offset.y + size.y * ((i >> 1) - 0.5f), 0f));
                min = new Vector2(Mathf.Min(min.x, c.x), Mathf.Min(min.y, c.y));
                max = new Vector2(Mathf.Max(max.x, c.x), Mathf.Max(max.y, c.y));
            }
        }
    }
}
