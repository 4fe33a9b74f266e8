// Stand-in for Unity's UnityEngine.WWW (headless engine): a GET to GameServer.Rewrite(url); a coroutine yielding it waits
// until the answer is in.
using UnityEngine.Headless;

namespace UnityEngine
{
    public sealed class WWW : CustomYieldInstruction, System.IDisposable
    {
        readonly WebTransfer transfer;

        public WWW(string url) { transfer = WebTransfer.Start(url); }

        public bool isDone { get { return transfer.isDone; } }
        public override bool keepWaiting { get { return !isDone; } }

        /// <summary>Null on success; "Cannot connect ..." with no answer; "404 Not Found" style for HTTP errors.</summary>
        public string error
        {
            get
            {
                if (!isDone) return null;
                if (transfer.error != null) return transfer.error;
                return transfer.responseCode >= 400 ? transfer.responseCode + " " + transfer.reason : null;
            }
        }

        public int bytesDownloaded { get { return isDone && transfer.data != null ? transfer.data.Length : 0; } }

        /// <summary>Aborts a request still running.</summary>
        public void Dispose() { transfer.Abort(); }
    }
}
