// Stand-in for Unity's UnityEngine.FullScreenMovieScalingMode enum (headless engine).
namespace UnityEngine
{
    public enum FullScreenMovieScalingMode
    {
        Fill = 3
    }
}
