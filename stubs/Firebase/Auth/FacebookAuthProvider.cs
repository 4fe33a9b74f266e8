// Stand-in for the Firebase Unity SDK's Firebase.Auth.FacebookAuthProvider: wraps a Facebook access token as a sign-in credential.
namespace Firebase.Auth
{
    public static class FacebookAuthProvider
    {
        public const string ProviderId = "facebook.com";

        public static Credential GetCredential(string accessToken)
        {
            return new Credential(ProviderId, accessToken);
        }
    }
}
