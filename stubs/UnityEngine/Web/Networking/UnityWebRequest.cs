// Stand-in for Unity's UnityEngine.Networking.UnityWebRequest (2017-era API, headless engine): real HTTP to
// GameServer.Rewrite(url) on a worker thread; Send() returns an operation a coroutine can yield.
using System;
using System.Collections.Generic;
using UnityEngine.Headless;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        readonly Dictionary<string, string> headers = new Dictionary<string, string>();
        WebTransfer transfer;

        public UnityWebRequest(string url) : this(url, "GET") { }

        public UnityWebRequest(string url, string method)
        {
            this.url = url;
            this.method = method;
        }

        public string url { get; set; }
        public string method { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        /// <summary>Seconds before the request gives up; 0 = no limit.</summary>
        public int timeout { get; set; }

        public static UnityWebRequest Get(string url) { return new UnityWebRequest(url) { downloadHandler = new DownloadHandlerBuffer() }; }
        public static UnityWebRequest GetTexture(string url) { return new UnityWebRequest(url) { downloadHandler = new DownloadHandlerTexture() }; }

        /// <summary>A bundle download (version and crc are cache keys in Unity; no cache here).</summary>
        public static UnityWebRequest GetAssetBundle(string url, uint version, uint crc)
        {
            return new UnityWebRequest(url) { downloadHandler = new DownloadHandlerAssetBundle() };
        }

        public void SetRequestHeader(string name, string value) { headers[name] = value; }

        /// <summary>Starts the request (once); the operation is done when the answer is in or the request failed.</summary>
        public AsyncOperation Send()
        {
            if (transfer == null)
            {
                transfer = WebTransfer.Start(method, url, null, headers, timeout);
                if (downloadHandler != null) downloadHandler.transfer = transfer;
            }
            return new UnityWebRequestAsyncOperation(this);
        }

        public bool isDone { get { return transfer != null && transfer.isDone; } }

        /// <summary>True for a failed transfer (no answer), not for HTTP error codes (2017 API).</summary>
        public bool isError { get { return isDone && transfer.error != null; } }

        public long responseCode { get { return isDone ? transfer.responseCode : 0; } }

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

        public void Abort() { if (transfer != null) transfer.Abort(); }

        public void Dispose() { Abort(); }
    }
}
