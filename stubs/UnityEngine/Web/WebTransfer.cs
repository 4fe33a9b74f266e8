// Part of the headless Unity stand-in: one HTTP request for WWW/UnityWebRequest, sent with HttpClient to
// GameServer.Rewrite(url) on a worker thread; the engine sees the result through isDone.
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Headless
{
    internal sealed class WebTransfer
    {
        static readonly HttpClient client = new HttpClient(new SocketsHttpHandler { UseProxy = false }) { Timeout = Timeout.InfiniteTimeSpan };

        readonly CancellationTokenSource cancel = new CancellationTokenSource();
        volatile bool done;

        internal long responseCode;
        internal string reason;
        internal byte[] data;
        /// <summary>Set when no answer came (server down, aborted), as with no internet.</summary>
        internal string error;

        internal bool isDone { get { return done; } }

        /// <summary>Starts a GET of url (no time limit).</summary>
        internal static WebTransfer Start(string url)
        {
            WebTransfer t = new WebTransfer();
            Task.Run(() => t.Run(url));
            return t;
        }

        async Task Run(string url)
        {
            try
            {
                using (HttpRequestMessage message = new HttpRequestMessage(HttpMethod.Get, GameServer.Rewrite(url)))
                {
                    using (HttpResponseMessage response = await client.SendAsync(message, cancel.Token))
                    {
                        responseCode = (long)response.StatusCode;
                        reason = response.ReasonPhrase;
                        data = await response.Content.ReadAsByteArrayAsync(cancel.Token);
                    }
                }
            }
            catch (OperationCanceledException) { error = "Request aborted"; }
            catch (Exception) { error = "Cannot connect to destination host"; }
            finally { done = true; }
        }

        internal void Abort() { if (!done) cancel.Cancel(); }
    }
}
