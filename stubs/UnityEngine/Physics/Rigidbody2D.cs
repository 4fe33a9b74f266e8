// Stand-in for Unity's UnityEngine.Rigidbody2D (headless engine): a body that moves its transform; a Dynamic body falls
// with gravity and moves by its velocity each frame (Physics2D's step).
namespace UnityEngine
{
    public sealed class Rigidbody2D : Component
    {
        static Rigidbody2D() { Physics2D.EnsureStepping(); }

        public RigidbodyType2D bodyType { get; set; }
        public float gravityScale { get; set; } = 1f;
        public Vector2 velocity { get; set; }
        public bool simulated { get; set; } = true;

        public bool isKinematic
        {
            get { return bodyType == RigidbodyType2D.Kinematic; }
            set { bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; }
        }

        /// <summary>The body's world position (x, y of its transform).</summary>
        public Vector2 position
        {
            get { return transform.position; }
            set { transform.position = new Vector3(value.x, value.y, transform.position.z); }
        }

        /// <summary>Moves the body to the world position at once.</summary>
        public void MovePosition(Vector2 position) { this.position = position; }

        internal void Step(float dt)
        {
            if (!simulated || bodyType != RigidbodyType2D.Dynamic) return;
            velocity += Physics2D.gravity * gravityScale * dt;
            position += velocity * dt;
        }
    }
}
