// Stand-in for Best HTTP's BestHTTP.HTTPRequest: real HTTP through HttpClient, but always to the GAME_SERVER address
// (UnityEngine.Headless.GameServer.Rewrite keeps path and query); the callback is delivered on an engine frame.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using StandIns;
using UnityEngine.Headless;

namespace BestHTTP
{
    public class HTTPRequest
    {
        private static readonly HttpClient client = new HttpClient(new HttpClientHandler { UseProxy = false }) { Timeout = System.Threading.Timeout.InfiniteTimeSpan };
        private readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        private readonly List<KeyValuePair<string, string>> headers = new List<KeyValuePair<string, string>>();

        public Uri Uri { get; private set; }
        public HTTPMethods MethodType { get; set; }
        public OnRequestFinishedDelegate Callback { get; set; }
        public byte[] RawData { get; set; }
        /// <summary>Kept for the caller; the transport here is .NET's.</summary>
        public bool UseAlternateSSL { get; set; }
        public TimeSpan Timeout { get; set; }
        public HTTPRequestStates State { get; private set; }
        public HTTPResponse Response { get; private set; }
        public Exception Exception { get; private set; }

        public HTTPRequest(Uri uri) : this(uri, HTTPMethods.Get, null) { }

        public HTTPRequest(Uri uri, OnRequestFinishedDelegate callback) : this(uri, HTTPMethods.Get, callback) { }

        public HTTPRequest(Uri uri, HTTPMethods methodType) : this(uri, methodType, null) { }

        public HTTPRequest(Uri uri, HTTPMethods methodType, OnRequestFinishedDelegate callback)
        {
            Uri = uri;
            MethodType = methodType;
            Callback = callback;
            Timeout = TimeSpan.FromSeconds(60);
        }

        /// <summary>A form field; fields are sent url-encoded unless RawData is set.</summary>
        public void AddField(string fieldName, string value)
        {
            fields.Add(new KeyValuePair<string, string>(fieldName, value));
        }

        public void AddHeader(string name, string value)
        {
            headers.Add(new KeyValuePair<string, string>(name, value));
        }

        public void SetHeader(string name, string value)
        {
            headers.RemoveAll(h => string.Equals(h.Key, name, StringComparison.OrdinalIgnoreCase));
            AddHeader(name, value);
        }

        public HTTPRequest Send()
        {
            HttpRequestMessage message = new HttpRequestMessage(new HttpMethod(MethodType.ToString().ToUpperInvariant()), GameServer.Rewrite(Uri.ToString()));
            message.Content = RawData != null ? new ByteArrayContent(RawData) : fields.Count > 0 ? new FormUrlEncodedContent(fields) : null;
            foreach (KeyValuePair<string, string> h in headers)
            {
                if (!h.Key.StartsWith("Content-", StringComparison.OrdinalIgnoreCase)) message.Headers.TryAddWithoutValidation(h.Key, h.Value);
                else if (message.Content != null && !string.Equals(h.Key, "Content-Length", StringComparison.OrdinalIgnoreCase))
                {
                    message.Content.Headers.Remove(h.Key);
                    message.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                }
            }
            State = HTTPRequestStates.Processing;
            TimeSpan timeout = Timeout;
            Task.Run(async () =>
            {
                HTTPResponse response = null;
                HTTPRequestStates state = HTTPRequestStates.Finished;
                Exception error = null;
                using (CancellationTokenSource cancel = new CancellationTokenSource(timeout))
                {
                    try
                    {
                        using (HttpResponseMessage answer = await client.SendAsync(message, cancel.Token))
                        {
                            response = new HTTPResponse((int)answer.StatusCode, answer.ReasonPhrase, await answer.Content.ReadAsByteArrayAsync(cancel.Token));
                        }
                    }
                    catch (OperationCanceledException e)
                    {
                        state = HTTPRequestStates.TimedOut;
                        error = e;
                    }
                    catch (Exception e)
                    {
                        state = HTTPRequestStates.Error;
                        error = e;
                    }
                }
                message.Dispose();
                ServiceCallbacks.Post(() =>
                {
                    State = state;
                    Response = response;
                    Exception = error;
                    if (Callback != null) Callback(this, response);
                });
            });
            return this;
        }
    }
}
