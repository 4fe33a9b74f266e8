// Stand-in for Unity's UnityEngine.WWW (headless engine): a GET to GameServer.Rewrite(url); a coroutine yielding it waits
// until the answer is in.
using System;
using System.Text;
using UnityEngine.Headless;

namespace UnityEngine
{
    public sealed class WWW : CustomYieldInstruction, IDisposable
    {
        readonly WebTransfer transfer;

        public WWW(string url)
        {
            this.url = url;
            transfer = WebTransfer.Start("GET", url, null, null, 0);
        }

        public string url { get; private set; }
        public bool isDone { get { return transfer.isDone; } }
        public override bool keepWaiting { get { return !isDone; } }
        public float progress { get { return isDone ? 1f : 0f; } }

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

        public byte[] bytes { get { return isDone && transfer.data != null ? transfer.data : new byte[0]; } }
        public string text { get { return Encoding.UTF8.GetString(bytes); } }
        public int bytesDownloaded { get { return bytes.Length; } }

        public void Dispose() { transfer.Abort(); }
    }
}
