// Stand-in for Unity's UnityEngine.Handheld (headless engine): device-only calls are recorded in Engine.DeviceCalls.
using UnityEngine.Headless;

namespace UnityEngine
{
    public static class Handheld
    {
        /// <summary>No video plays here: the request is recorded and reported as started.</summary>
        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode)
        {
            Engine.DeviceCalls.Add("PlayFullScreenMovie " + path);
            return true;
        }
    }
}
