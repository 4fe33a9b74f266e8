// Part of the headless Unity stand-in: one HTTP request for WWW/UnityWebRequest, sent with HttpClient to
// GameServer.Rewrite(url) on a worker thread; the engine sees the result through isDone.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Headless
{
    internal sealed class WebTransfer
    {
        static readonly HttpClient client = new HttpClient(new SocketsHttpHandler { UseProxy = false }) { Timeout = Timeout.InfiniteTimeSpan };

        readonly CancellationTokenSource cancel = new CancellationTokenSource();
        volatile bool done, aborted;

        internal long responseCode;
        internal string reason;
        internal byte[] data;
        /// <summary>Set when no answer came (server down, timeout, aborted), as with no internet.</summary>
        internal string error;

        internal bool isDone { get { return done; } }

        internal static WebTransfer Start(string method, string url, byte[] body, Dictionary<string, string> headers, int timeoutSeconds)
        {
            WebTransfer t = new WebTransfer();
            if (timeoutSeconds > 0) t.cancel.CancelAfter(TimeSpan.FromSeconds(timeoutSeconds));
            Task.Run(() => t.Run(method, url, body, headers));
            return t;
        }

        async Task Run(string method, string url, byte[] body, Dictionary<string, string> headers)
        {
            try
            {
                using (HttpRequestMessage message = new HttpRequestMessage(new HttpMethod(method), GameServer.Rewrite(url)))
                {
                    if (body != null) message.Content = new ByteArrayContent(body);
                    if (headers != null)
                        foreach (KeyValuePair<string, string> h in headers)
                            if (!message.Headers.TryAddWithoutValidation(h.Key, h.Value) && message.Content != null)
                                message.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                    using (HttpResponseMessage response = await client.SendAsync(message, cancel.Token))
                    {
                        responseCode = (long)response.StatusCode;
                        reason = response.ReasonPhrase;
                        data = await response.Content.ReadAsByteArrayAsync(cancel.Token);
                    }
                }
            }
            catch (OperationCanceledException) { error = aborted ? "Request aborted" : "Request timeout"; }
            catch (Exception) { error = "Cannot connect to destination host"; }
            finally { done = true; }
        }

        internal void Abort() { if (done) return; aborted = true; cancel.Cancel(); }
    }
}
