// Stand-in for Best HTTP's BestHTTP.HTTPRequest: real HTTP through HttpClient, but always to the GAME_SERVER address
// (UnityEngine.Headless.GameServer.Rewrite keeps path and query); the callback is delivered on an engine frame.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using StandIns;
using UnityEngine.Headless;

namespace BestHTTP
{
    public class HTTPRequest
    {
        private static readonly HttpClient client = new HttpClient(new HttpClientHandler { UseProxy = false }) { Timeout = TimeSpan.FromSeconds(60) };
        private readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        private readonly List<KeyValuePair<string, string>> headers = new List<KeyValuePair<string, string>>();
        private readonly Uri uri;
        private readonly HTTPMethods method;
        private readonly OnRequestFinishedDelegate callback;

        public byte[] RawData { get; set; }
        /// <summary>Kept for the caller; the transport here is .NET's.</summary>
        public bool UseAlternateSSL { get; set; }

        public HTTPRequest(Uri uri, OnRequestFinishedDelegate callback) : this(uri, HTTPMethods.Get, callback) { }

        public HTTPRequest(Uri uri, HTTPMethods methodType, OnRequestFinishedDelegate callback)
        {
            this.uri = uri;
            method = methodType;
            this.callback = callback;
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

        public HTTPRequest Send()
        {
            HttpRequestMessage message = new HttpRequestMessage(new HttpMethod(method.ToString().ToUpperInvariant()), GameServer.Rewrite(uri.ToString()));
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
            Task.Run(async () =>
            {
                HTTPResponse response = null;
                try
                {
                    using (HttpResponseMessage answer = await client.SendAsync(message))
                    {
                        response = new HTTPResponse((int)answer.StatusCode, answer.ReasonPhrase, await answer.Content.ReadAsByteArrayAsync());
                    }
                }
                catch (Exception)
                {
                    // No answer (refused, failed or timed out): the callback gets a null response.
                }
                message.Dispose();
                ServiceCallbacks.Post(() =>
                {
                    // The callback gets only a null response on failure; Best HTTP's HTTPRequest
                    // also reports the failure on the request itself, through its State and
                    // Exception properties, and this stub has neither, so callers cannot tell a
                    // timeout from a refused or failed connection.
                    if (callback != null) callback(this, response);
                });
            });
            return this;
        }
    }
}
