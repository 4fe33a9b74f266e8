// Stand-in for Unity's UnityEngine.Physics2D (headless engine): point queries over the live 2D colliders, and a per-frame
// step that moves Dynamic bodies and sends OnTriggerEnter2D when a body's collider starts touching a trigger.
using System.Collections.Generic;
using UnityEngine.Headless;

namespace UnityEngine
{
    public static class Physics2D
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        static Physics2D()
        {
            Engine.FrameUpdate += Step;
            Engine.OnReset += touching.Clear;
        }

        /// <summary>Runs the static constructor (colliders and bodies call it, so the frame step is on once any exists).</summary>
        internal static void EnsureStepping() { }

        public static Vector2 gravity { get; set; } = new Vector2(0f, -9.81f);

        public static Collider2D OverlapPoint(Vector2 point) { return OverlapPoint(point, DefaultRaycastLayers); }

        /// <summary>The first enabled collider on an active object in layerMask that contains the world point, else null.</summary>
        public static Collider2D OverlapPoint(Vector2 point, int layerMask)
        {
            foreach (Collider2D c in Live())
                if ((layerMask & (1 << c.gameObject.layer)) != 0 && c.OverlapPoint(point)) return c;
            return null;
        }

        static List<Collider2D> Live()
        {
            List<Collider2D> list = new List<Collider2D>();
            foreach (Object o in Engine.FindLive(typeof(Collider2D), false)) if (((Collider2D)o).enabled) list.Add((Collider2D)o);
            return list;
        }

        /// <summary>Moves Dynamic bodies, then pairs a body's colliders with other objects' colliders whose boxes meet,
        /// one of them a trigger; a new pair sends OnTriggerEnter2D(other) to both objects.</summary>
        static void Step()
        {
            foreach (Object o in Engine.FindLive(typeof(Rigidbody2D), false)) ((Rigidbody2D)o).Step(Time.deltaTime);
            List<Collider2D> all = Live();
            int n = all.Count;
            if (n == 0 && touching.Count == 0) return;
            Vector2[] min = new Vector2[n], max = new Vector2[n];
            bool[] body = new bool[n];
            for (int i = 0; i < n; i++) { all[i].WorldBox(out min[i], out max[i]); body[i] = all[i].attachedRigidbody != null; }
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            List<(Collider2D, Collider2D)> entered = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < n; i++)
                for (int j = i + 1; j < n; j++)
                {
                    Collider2D a = all[i], b = all[j];
                    if (!(body[i] || body[j]) || !(a.isTrigger || b.isTrigger) || a.gameObject == b.gameObject) continue;
                    if (min[i].x > max[j].x || min[j].x > max[i].x || min[i].y > max[j].y || min[j].y > max[i].y) continue;
                    now.Add((a, b));
                    if (!touching.Contains((a, b)) && !touching.Contains((b, a))) entered.Add((a, b));
                }
            touching.Clear();
            touching.UnionWith(now);
            foreach ((Collider2D a, Collider2D b) in entered)
            {
                Send(a, b);
                Send(b, a);
            }
        }

        static void Send(Collider2D to, Collider2D other)
        {
            if (to == null || other == null) return;
            foreach (MonoBehaviour mb in to.GetComponents<MonoBehaviour>())
                if (mb.isActiveAndEnabled) Messages.Send(mb, "OnTriggerEnter2D", other);
        }
    }
}
