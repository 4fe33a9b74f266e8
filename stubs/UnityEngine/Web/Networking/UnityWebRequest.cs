// Stand-in for Unity's UnityEngine.Networking.UnityWebRequest (2017-era API, headless engine): real HTTP to
// GameServer.Rewrite(url) on a worker thread; Send() returns an operation a coroutine can yield.
using System;
using UnityEngine.Headless;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        readonly string url;
        WebTransfer transfer;

        /// <summary>A GET of url.</summary>
        public UnityWebRequest(string url) { this.url = url; }

        public DownloadHandler downloadHandler { get; set; }

        public static UnityWebRequest GetTexture(string url) { return new UnityWebRequest(url) { downloadHandler = new DownloadHandlerTexture() }; }

        /// <summary>A bundle download (version and crc are cache keys in Unity; no cache here).</summary>
        public static UnityWebRequest GetAssetBundle(string url, uint version, uint crc)
        {
            return new UnityWebRequest(url) { downloadHandler = new DownloadHandlerAssetBundle() };
        }

        /// <summary>Starts the request (once); the operation is done when the answer is in or the request failed.</summary>
        public AsyncOperation Send()
        {
            if (transfer == null)
            {
                transfer = WebTransfer.Start(url);
                if (downloadHandler != null) downloadHandler.transfer = transfer;
            }
            return new UnityWebRequestAsyncOperation(this);
        }

        public bool isDone { get { return transfer != null && transfer.isDone; } }

        /// <summary>True for a failed transfer (no answer), not for HTTP error codes (2017 API).</summary>
        public bool isError { get { return isDone && transfer.error != null; } }

        public string error
        {
            get
            {
                if (!isDone) return null;
                if (transfer.error != null) return transfer.error;
                return transfer.responseCode >= 400 ? "HTTP/1.1 " + transfer.responseCode + " " + transfer.reason : null;
            }
        }

        public ulong downloadedBytes { get { return isDone && transfer.data != null ? (ulong)transfer.data.Length : 0; } }

        /// <summary>Aborts a request still running.</summary>
        public void Dispose() { if (transfer != null) transfer.Abort(); }
    }
}
