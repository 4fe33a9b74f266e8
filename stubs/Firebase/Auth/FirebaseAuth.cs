// Stand-in for the Firebase Unity SDK's Firebase.Auth.FirebaseAuth: signs in locally with a Facebook credential issued by the Facebook stand-in.
// API (what Cat.FirebaseDB may rely on; tasks are already completed when returned):
//   FirebaseAuth.DefaultInstance, CurrentUser (null when signed out), SignInWithCredentialAsync(Credential) : Task<FirebaseUser>, SignOut()
//   FacebookAuthProvider.GetCredential(string accessToken) : Credential
//   FirebaseUser: UserId ("local-uid-<facebook id>"), DisplayName, Email
//   A token that is not the Facebook stand-in's current session token gives a faulted task (FirebaseException).
using System.Threading.Tasks;
using Facebook.Unity;
using UnityEngine.Headless;

namespace Firebase.Auth
{
    public class FirebaseAuth
    {
        private static FirebaseAuth defaultInstance;

        static FirebaseAuth()
        {
            Engine.OnReset += () => { if (defaultInstance != null) defaultInstance.CurrentUser = null; };
        }

        public static FirebaseAuth DefaultInstance
        {
            get { return defaultInstance ?? (defaultInstance = new FirebaseAuth()); }
        }

        public FirebaseUser CurrentUser { get; private set; }

        public Task<FirebaseUser> SignInWithCredentialAsync(Credential credential)
        {
            AccessToken token = AccessToken.CurrentAccessToken;
            if (credential == null || token == null || credential.Provider != FacebookAuthProvider.ProviderId || credential.Token != token.TokenString)
            {
                return Task.FromException<FirebaseUser>(new FirebaseException("The supplied auth credential is malformed or has expired."));
            }
            CurrentUser = new FirebaseUser("local-uid-" + token.UserId, FB.StandIn.UserName, FB.StandIn.UserEmail);
            return Task.FromResult(CurrentUser);
        }

        public void SignOut()
        {
            CurrentUser = null;
        }
    }
}
