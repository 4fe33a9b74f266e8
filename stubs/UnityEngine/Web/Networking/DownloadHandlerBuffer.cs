// Stand-in for Unity's UnityEngine.Networking.DownloadHandlerBuffer (headless engine): keeps the body in memory.
namespace UnityEngine.Networking
{
    public sealed class DownloadHandlerBuffer : DownloadHandler { }
}
