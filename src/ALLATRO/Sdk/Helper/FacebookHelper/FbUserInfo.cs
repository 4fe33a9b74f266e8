namespace ALLATRO.Sdk.Helper.FacebookHelper
{
    /// <summary>
    /// Holds one user's data for the logged-in user, friends and leaderboard entries. Name, Email
    /// and ProfileImageURL change only through the constructor or UpdateInfo.
    /// </summary>
    public class FbUserInfo
    {
        /// <summary>
        /// unique indentifier for the user
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// Display Name
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Email of the user
        /// </summary>
        public string Email { get; private set; }

        /// <summary>
        /// The score user achieved
        /// </summary>
        public int Score { get; set; }

        /// <summary>
        /// Profile image url of the user
        /// </summary>
        public string ProfileImageURL { get; private set; }

        /// <summary>
        /// Boolean flag indicates has error for get user info
        /// </summary>
        public bool hasError;

        /// <summary>
        /// Initialize data
        /// </summary>
        public FbUserInfo(string id, string name, string email, int score, string profileImageURL)
        {
            this.Id = id;
            this.Name = name;
            this.Email = email;
            this.Score = score;
            this.ProfileImageURL = profileImageURL;
        }

        /// <summary>
        /// Intialize empty data with default value
        /// </summary>
        public FbUserInfo()
        {
            
        }

        /// <summary>
        /// Update info
        /// </summary>
        /// <param name="name"></param>
        /// <param name="email"></param>
        /// <param name="profileImageUrl"></param>
        public void UpdateInfo(string name, string email, string profileImageUrl)
        {
            // Id and Score are left unchanged.
            this.Name = name;
            this.Email = email;
            this.ProfileImageURL = profileImageUrl;
        }

        /// <summary>
        /// Convert user info to string
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // ProfileImageURL is not included.
            return string.Format("ID: {0}\nName: {1}\nEmail: {2}\nScore: {3}", Id, Name, Email, Score);
        }
    }
}
