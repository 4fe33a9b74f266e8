// Stand-in for Unity's UnityEngine.Collider2D (headless engine): a 2D shape on the object, tested in world space.
namespace UnityEngine
{
    public abstract class Collider2D : Behaviour
    {
        static Collider2D() { Physics2D.EnsureStepping(); }

        public bool isTrigger { get; set; }
        public Vector2 offset { get; set; }

        public Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(); } }

        /// <summary>Whether the world point lies inside the shape.</summary>
        public abstract bool OverlapPoint(Vector2 point);

        /// <summary>The world-space box around the shape (min, max).</summary>
        internal abstract void WorldBox(out Vector2 min, out Vector2 max);
    }
}
