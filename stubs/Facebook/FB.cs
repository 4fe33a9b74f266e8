// Stand-in for the Facebook SDK for Unity's Facebook.Unity.FB: init, login as a local test user, Graph calls, app requests and shares, all answered on a later engine frame from the local state in FB.StandIn.
using System;
using System.Collections.Generic;
using StandIns;
using UnityEngine;

namespace Facebook.Unity
{
    public static partial class FB
    {
        public static bool IsInitialized { get; private set; }

        public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }

        static FB()
        {
            StandIn.Hook();
        }

        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null)
        {
            // onHideUnity and authResponse are ignored here.
            ServiceCallbacks.Later(() =>
            {
                IsInitialized = true;
                if (onInitComplete != null) onInitComplete();
            });
        }

        public static void ActivateApp()
        {
            // No app-activation event is logged here, unlike the real SDK; only init is checked.
            RequireInit();
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            LogIn(permissions, callback);
        }

        public static void LogInWithPublishPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            LogIn(permissions, callback);
        }

        public static void LogOut()
        {
            AccessToken.CurrentAccessToken = null;
        }

        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
        {
            RequireInit();
            Dictionary<string, string> form = formData == null ? null : new Dictionary<string, string>(formData);
            Deliver(callback, () => StandIn.Graph(query, method, form));
        }

        /// <summary>Form uploads (photos) are answered like the dictionary form; the form's content is not read.</summary>
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback, WWWForm formData)
        {
            API(query, method, callback, (IDictionary<string, string>)null);
        }

        public static void AppRequest(string message, IEnumerable<string> to = null, IEnumerable<object> filters = null, IEnumerable<string> excludeIds = null,
            int? maxRecipients = null, string data = "", string title = "", FacebookDelegate<IAppRequestResult> callback = null)
        {
            RequireInit();
            // No friend picker opens for a null to, unlike the real SDK; a logged-in user gets the
            // empty list back as cancelled. filters, excludeIds, maxRecipients and title are
            // ignored.
            List<string> recipients = to == null ? new List<string>() : new List<string>(to);
            Deliver(callback, () => StandIn.SendRequest(message, recipients, data));
        }

        public static void FeedShare(string toId = "", Uri link = null, string linkName = "", string linkCaption = "", string linkDescription = "",
            Uri picture = null, string mediaSource = "", FacebookDelegate<IShareResult> callback = null)
        {
            RequireInit();
            // No share dialog opens, unlike the real SDK, and every content argument is ignored;
            // the share is recorded and succeeds.
            Deliver(callback, () => StandIn.Share("feed"));
        }

        public static void ShareLink(Uri contentURL = null, string contentTitle = "", string contentDescription = "", Uri photoURL = null, FacebookDelegate<IShareResult> callback = null)
        {
            RequireInit();
            Deliver(callback, () => StandIn.Share("link"));
        }

        /// <summary>The app was not opened from a link here, so the url is empty.</summary>
        public static void GetAppLink(FacebookDelegate<IAppLinkResult> callback)
        {
            RequireInit();
            Deliver(callback, () => new Result(new Dictionary<string, object> { { "url", string.Empty } }) { Url = string.Empty });
        }

        private static void LogIn(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            RequireInit();
            List<string> asked = permissions == null ? new List<string>() : new List<string>(permissions);
            Deliver(callback, () =>
            {
                // No login dialog opens; nothing is declined or cancelled, and every asked
                // permission joins those already granted.
                List<string> granted = IsLoggedIn ? new List<string>(AccessToken.CurrentAccessToken.Permissions) : new List<string>();
                foreach (string p in asked)
                {
                    if (!granted.Contains(p)) granted.Add(p);
                }
                AccessToken token = new AccessToken("local-test-token-" + StandIn.UserId, StandIn.UserId, granted);
                AccessToken.CurrentAccessToken = token;
                Dictionary<string, object> d = new Dictionary<string, object>
                {
                    { "user_id", token.UserId },
                    { "access_token", token.TokenString },
                    { "granted_permissions", string.Join(",", granted) },
                    { "declined_permissions", string.Empty },
                };
                return new Result(d) { AccessToken = token };
            });
        }

        private static void Deliver<T>(FacebookDelegate<T> callback, Func<Result> answer) where T : IResult
        {
            ServiceCallbacks.Later(() =>
            {
                Result result = answer();
                if (callback != null) callback((T)(object)result);
            });
        }

        private static void RequireInit()
        {
            if (!IsInitialized) throw new InvalidOperationException("Facebook object is not yet loaded. Did you call FB.Init()?");
        }
    }
}
