// Stand-in for Unity's UnityEngine.Rigidbody2D (headless engine): a body that moves its transform; a Dynamic body falls
// with gravity and moves by its velocity each frame (Physics2D's step).
namespace UnityEngine
{
    public sealed class Rigidbody2D : Component
    {
        static Rigidbody2D() { Physics2D.EnsureStepping(); }

        public Vector2 velocity { get; set; }

        /// <summary>Kinematic bodies move only when told; the others are Dynamic.</summary>
        public bool isKinematic { get; set; }

        /// <summary>Moves the body to the world position (x, y of its transform) at once.</summary>
        public void MovePosition(Vector2 position) { transform.position = new Vector3(position.x, position.y, transform.position.z); }

        internal void Step(float dt)
        {
            if (isKinematic) return;
            velocity += Physics2D.gravity * dt;
            MovePosition((Vector2)transform.position + velocity * dt);
        }
    }
}
