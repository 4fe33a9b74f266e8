// Stand-in for Unity's UnityEngine.SystemInfo (headless engine): a fixed desktop-like machine.
namespace UnityEngine
{
    public static class SystemInfo
    {
        public static string deviceModel { get { return "Headless"; } }
        public static string deviceName { get { return "headless-player"; } }
        public static string deviceUniqueIdentifier { get { return "00000000000000000000000000000000"; } }
        public static string operatingSystem { get { return System.Environment.OSVersion.ToString(); } }
    }
}
