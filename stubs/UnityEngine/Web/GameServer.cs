// Host API of the headless Unity stand-in: every web request goes to GAME_SERVER (default a loopback port), and this small
// HttpListener server is a plain stand-in for the game's remote servers answering there.
using System;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;

namespace UnityEngine.Headless
{
    public static class GameServer
    {
        const string DefaultUrl = "http://127.0.0.1:18765";
        static HttpListener listener;

        /// <summary>The setting GAME_SERVER (scheme, host and port), default http://127.0.0.1:18765.</summary>
        public static string BaseUrl
        {
            get
            {
                string v = Environment.GetEnvironmentVariable("GAME_SERVER");
                return (string.IsNullOrWhiteSpace(v) ? DefaultUrl : v.Trim()).TrimEnd('/');
            }
        }

        /// <summary>The url with its scheme, host and port swapped for BaseUrl's; path and query kept.</summary>
        public static string Rewrite(string url)
        {
            Uri u;
            if (!Uri.TryCreate(url, UriKind.Absolute, out u) || (u.Scheme != Uri.UriSchemeHttp && u.Scheme != Uri.UriSchemeHttps))
                Uri.TryCreate("http://" + (url ?? "").TrimStart('/'), UriKind.Absolute, out u);
            return BaseUrl + (u == null ? "/" : u.PathAndQuery);
        }

        /// <summary>Starts the stand-in server on BaseUrl (no-op if it runs).</summary>
        public static void Start()
        {
            if (listener != null) return;
            HttpListener l = new HttpListener();
            l.Prefixes.Add(BaseUrl + "/");
            l.Start();
            listener = l;
            Task.Run(() => Serve(l));
        }

        public static void Stop()
        {
            HttpListener l = listener;
            listener = null;
            if (l != null) l.Close();
        }

        static async Task Serve(HttpListener l)
        {
            while (l.IsListening)
            {
                HttpListenerContext context;
                try { context = await l.GetContextAsync(); }
                catch (Exception) { return; }
                try { Answer(context); }
                catch (Exception) { }
                finally { context.Response.Close(); }
            }
        }

        /// <summary>
        /// Payment validation → 403 {"status":"invalid"} (never passes); tracking routes → 200 {"status":"ok"};
        /// a profile picture → a small PNG; any other GET (connectivity checks) → 200 "OK"; anything else → 404.
        /// </summary>
        static void Answer(HttpListenerContext context)
        {
            string path = context.Request.Url.AbsolutePath.TrimEnd('/').ToLowerInvariant();
            bool get = context.Request.HttpMethod == "GET";
            if (path == "/payment/iap/verify") Reply(context, 403, "application/json", "{\"status\":\"invalid\"}");
            else if (path.StartsWith("/tracking") || path.StartsWith("/api/track") || path == "/sdk/app/activity"
                || path == "/pushnoti/push-notice/comfirm-notice-reveive")
                Reply(context, 200, "application/json", "{\"status\":\"ok\"}");
            else if (get && path.EndsWith("/picture")) Reply(context, 200, "image/png", Picture(context.Request));
            else if (get) Reply(context, 200, "text/plain", "OK");
            else Reply(context, 404, "application/json", "{\"status\":\"not found\"}");
        }

        static byte[] Picture(HttpListenerRequest request)
        {
            int w, h;
            if (!int.TryParse(request.QueryString["width"], out w) || w <= 0 || w > 1024) w = 50;
            if (!int.TryParse(request.QueryString["height"], out h) || h <= 0 || h > 1024) h = 50;
            return new Texture2D(w, h).EncodeToPNG();
        }

        static void Reply(HttpListenerContext context, int status, string type, string body) { Reply(context, status, type, Encoding.UTF8.GetBytes(body)); }

        static void Reply(HttpListenerContext context, int status, string type, byte[] body)
        {
            context.Response.StatusCode = status;
            context.Response.ContentType = type;
            context.Response.ContentLength64 = body.Length;
            context.Response.OutputStream.Write(body, 0, body.Length);
        }
    }
}
