// Stand-in for Unity's UnityEngine.Application (headless engine): a Linux desktop player; device-only calls are recorded.
using System.IO;
using UnityEngine.Headless;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Application
    {
        public delegate void AdvertisingIdentifierCallback(string advertisingId, bool trackingEnabled, string errorMsg);

        /// <summary>Set by Engine.Reset (the host's --data folder).</summary>
        public static string persistentDataPath { get; internal set; } = Path.Combine(Path.GetTempPath(), "headless-player");
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static string identifier { get { return "com.headless.player"; } }
        public static string productName { get { return "Headless Player"; } }
        public static string version { get { return "1.0"; } }
        public static int targetFrameRate { get; set; } = -1;
        public static bool genuineCheckAvailable { get { return false; } }
        public static bool isLoadingLevel { get { return SceneManager.IsLoading; } }

        public static void OpenURL(string url) { Engine.DeviceCalls.Add("OpenURL " + url); }
        public static void Quit() { Engine.DeviceCalls.Add("Quit"); }

        /// <summary>This platform has no advertising identifier: returns false and never calls back (as on desktop players).</summary>
        public static bool RequestAdvertisingIdentifierAsync(AdvertisingIdentifierCallback delegateMethod) { return false; }
    }
}
