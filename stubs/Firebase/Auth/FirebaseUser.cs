// Stand-in for the Firebase Unity SDK's Firebase.Auth.FirebaseUser: the signed-in local user.
namespace Firebase.Auth
{
    public class FirebaseUser
    {
        public string UserId { get; private set; }
        public string DisplayName { get; private set; }
        public string Email { get; private set; }

        internal FirebaseUser(string userId, string displayName, string email)
        {
            UserId = userId;
            DisplayName = displayName;
            Email = email;
        }
    }
}
