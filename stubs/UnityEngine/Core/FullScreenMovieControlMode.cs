// Stand-in for Unity's UnityEngine.FullScreenMovieControlMode enum (headless engine).
namespace UnityEngine
{
    public enum FullScreenMovieControlMode
    {
        CancelOnInput = 2
    }
}
