// Stand-in for Unity's UnityEngine.Networking.UnityWebRequestAsyncOperation (headless engine): done when its request is.
namespace UnityEngine.Networking
{
    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        readonly UnityWebRequest webRequest;

        internal UnityWebRequestAsyncOperation(UnityWebRequest request) { webRequest = request; }

        public override bool isDone { get { return webRequest.isDone; } }
        public override float progress { get { return isDone ? 1f : 0f; } }
    }
}
