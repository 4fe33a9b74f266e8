// Stand-in for Unity's UnityEngine.Physics2D (headless engine): point queries over the live 2D colliders, and a per-frame
// step that moves Dynamic bodies.
using UnityEngine.Headless;

namespace UnityEngine
{
    public static class Physics2D
    {
        static Physics2D() { Engine.FrameUpdate += Step; }

        /// <summary>Runs the static constructor (bodies call it, so the frame step is on once any exists).</summary>
        internal static void EnsureStepping() { }

        public static Vector2 gravity { get; set; } = new Vector2(0f, -9.81f);

        /// <summary>The first enabled collider on an active object in layerMask that contains the world point, else null.</summary>
        public static Collider2D OverlapPoint(Vector2 point, int layerMask)
        {
            foreach (Object o in Engine.FindLive(typeof(Collider2D), false))
            {
                Collider2D c = (Collider2D)o;
                if (c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0 && c.OverlapPoint(point)) return c;
            }
            return null;
        }

        static void Step()
        {
            foreach (Object o in Engine.FindLive(typeof(Rigidbody2D), false)) ((Rigidbody2D)o).Step(Time.deltaTime);
        }
    }
}
