// Stand-in for the Firebase Unity SDK's Firebase.Messaging.FirebaseMessaging: each TokenReceived handler gets the local registration token on a later engine frame; no messages arrive.
using System;
using StandIns;
using UnityEngine.Headless;

namespace Firebase.Messaging
{
    public static class FirebaseMessaging
    {
        /// <summary>The registration token this machine's stand-in hands out.</summary>
        public const string LocalToken = "local-messaging-token";

        private static EventHandler<TokenReceivedEventArgs> tokenReceived;

        static FirebaseMessaging()
        {
            Engine.OnReset += () => tokenReceived = null;
        }

        public static event EventHandler<TokenReceivedEventArgs> TokenReceived
        {
            add
            {
                tokenReceived += value;
                ServiceCallbacks.Later(() =>
                {
                    if (tokenReceived != null && Array.IndexOf(tokenReceived.GetInvocationList(), value) >= 0) value(null, new TokenReceivedEventArgs(LocalToken));
                });
            }
            remove { tokenReceived -= value; }
        }
    }
}
