// Stand-in for Unity's UnityEngine.Collider2D (headless engine): a 2D shape on the object, tested in world space.
namespace UnityEngine
{
    public abstract class Collider2D : Behaviour
    {
        /// <summary>Whether the world point lies inside the shape.</summary>
        public abstract bool OverlapPoint(Vector2 point);
    }
}
