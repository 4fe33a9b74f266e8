// Stand-in for Unity's legacy UnityEngine.Network connection test (headless engine): asks GameServer whether it answers.
using UnityEngine.Headless;

namespace UnityEngine
{
    public static class Network
    {
        static WWW probe;

        /// <summary>Undetermined while the probe runs (the first call starts it), then PublicIPIsConnectable or Error.</summary>
        public static ConnectionTesterStatus TestConnection()
        {
            if (probe == null) probe = new WWW(GameServer.BaseUrl + "/");
            if (!probe.isDone) return ConnectionTesterStatus.Undetermined;
            return probe.error == null ? ConnectionTesterStatus.PublicIPIsConnectable : ConnectionTesterStatus.Error;
        }

        /// <summary>As TestConnection: the stand-in server is reached directly, never through NAT.</summary>
        public static ConnectionTesterStatus TestConnectionNAT() { return TestConnection(); }
    }
}
