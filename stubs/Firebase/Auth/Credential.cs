// Stand-in for the Firebase Unity SDK's Firebase.Auth.Credential: a provider id and its token.
namespace Firebase.Auth
{
    public class Credential
    {
        public string Provider { get; private set; }
        internal string Token { get; private set; }

        internal Credential(string provider, string token)
        {
            Provider = provider;
            Token = token;
        }
    }
}
