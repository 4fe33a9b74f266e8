// Stand-in for Unity's UnityEngine.Networking.DownloadHandler (headless engine): the body a request received.
using System.Text;
using UnityEngine.Headless;

namespace UnityEngine.Networking
{
    public abstract class DownloadHandler
    {
        internal WebTransfer transfer;

        public bool isDone { get { return transfer != null && transfer.isDone; } }

        /// <summary>The received bytes (null until the request is done).</summary>
        public byte[] data { get { return isDone ? transfer.data : null; } }

        public string text { get { byte[] d = data; return d == null ? null : Encoding.UTF8.GetString(d); } }
    }
}
