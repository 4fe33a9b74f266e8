// Stand-in for the Firebase Unity SDK's Firebase.Messaging.TokenReceivedEventArgs.
using System;

namespace Firebase.Messaging
{
    public sealed class TokenReceivedEventArgs : EventArgs
    {
        public string Token { get; private set; }

        public TokenReceivedEventArgs(string token)
        {
            Token = token;
        }
    }
}
