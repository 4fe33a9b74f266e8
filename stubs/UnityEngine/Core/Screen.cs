// Stand-in for Unity's UnityEngine.Screen (headless engine): a 1080x1920 portrait screen.
using UnityEngine.Headless;

namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; private set; } = 1080;
        public static int height { get; private set; } = 1920;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;

        /// <summary>Recorded in Engine.DeviceCalls as "SetResolution w h"; width/height follow.</summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Engine.DeviceCalls.Add("SetResolution " + width + " " + height);
            Screen.width = width;
            Screen.height = height;
        }

        internal static void ResetState()
        {
            width = 1080;
            height = 1920;
            sleepTimeout = SleepTimeout.SystemSetting;
        }
    }
}
