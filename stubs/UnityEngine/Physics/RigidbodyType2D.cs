// Stand-in for Unity's UnityEngine.RigidbodyType2D (headless engine).
namespace UnityEngine
{
    public enum RigidbodyType2D { Dynamic = 0, Kinematic = 1, Static = 2 }
}
