/*
 * Demo UI for the Facebook helper: each public method is a button handler that calls the shared
 * Singleton<FbController> instance. The results are written into the Text, Image, Toggle and
 * GameObject references set on the component. GetFriends stores the returned list in friends,
 * which InviteFriends then matches to the chooseInviteFriend toggles by index. The friend and
 * leaderboard views switch each other off, and the slot arrays must be at least as long as any
 * list shown in them.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace ALLATRO.Sdk.Helper.FacebookHelper
{
    public class FacebookExample : MonoBehaviour
    {
        public Text userInfo;
        public Image userProfilePic;
        public Toggle includeLinkWhenShare;

        public GameObject inviteDialog;
        public GameObject btnInvite;
        public GameObject leaderboard;
        public InputField inputField;

        public Image[] friendsProfileImage;
        public Text[] friendsNameLabel;
        public Toggle[] chooseInviteFriend;

        public Image[] leaderProfileImage;
        public Text[] leaderNameLabel;

        /// <summary>
        /// Set by OnGetFriendSuccess; entry i belongs to toggle, label and image slot i.
        /// </summary>
        private List<FbUserInfo> friends;

        public void LoginFacebook()
        {
            // After a successful login the user's information is fetched and shown; a failed login
            // only puts a message in userInfo.
            Singleton<FbController>.Instance.LoginWithReadPermission(delegate (bool result) {
                if (result)
                {
                    Singleton<FbController>.Instance.GetUserInfomation(OnGetUserInforSuccess, OnGetUserInforFail);
                }
                else
                {
                    userInfo.text = "Login Fail";
                }
            });
        }

        public void GetUserInfo()
        {
            Singleton<FbController>.Instance.GetUserInfomation(OnGetUserInforSuccess, OnGetUserInforFail);
        }

        public void GetUserProfilePicture()
        {
            Singleton<FbController>.Instance.GetCurrentUserProfilePicture(OnGetCurrentUserProfilePictureSuccess, OnGetCurrentUserProfilePictureFail);
        }

        public void TakeScreenShot()
        {
            Singleton<FbController>.Instance.TakeScreenshotForShare();
        }

        public void ShareScreenshot()
        {
            string msg = "Hello Facebook!";
            // When the toggle is on, a link is appended on a new line of the share message.
            if (includeLinkWhenShare.isOn)
            {
                msg += "\n" + "https://www.google.com.vn/";
            }

            Singleton<FbController>.Instance.ShareScreenshot(msg, delegate (bool result) {
                if (result)
                {

                }
            });
        }

        public void FeedShare()
        {
            Singleton<FbController>.Instance.FeedShare("https://www.google.com.vn/", "Google", "This is Google", "This is Google Description", "https://storage.googleapis.com/gweb-uniblog-publish-prod/static/blog/images/google-200x200.7714256da16f.png",
                delegate (bool result) {
                    if (result)
                    {

                    }
                });
        }

        public void ShareLink()
        {
            Singleton<FbController>.Instance.ShareLink("https://storage.googleapis.com/gweb-uniblog-publish-prod/static/blog/images/google-200x200.7714256da16f.png", delegate (bool result) {
                if (result)
                {

                }
            });
        }

        public void GetFriends()
        {
            leaderboard.SetActive(false);
            // Hides the leaderboard before requesting friends, passing 20 and false to GetFriends.
            Singleton<FbController>.Instance.GetFriends(20, false, OnGetFriendSuccess, OnGetFriendFail);
        }

        public void InviteFriends()
        {
            List<string> ids = new List<string>();
            for (int i = 0; i < chooseInviteFriend.Length; i++)
            {
                // Only toggles that show a loaded friend count; none do before GetFriends succeeds.
                if (chooseInviteFriend[i].isOn && friends != null && i < friends.Count)
                {
                    ids.Add(friends[i].Id);
                }
            }

            // The collected ids may be empty when no toggle is on; the call is made anyway.
            Singleton<FbController>.Instance.InviteFriends("Play with me", ids, delegate (int numberInvited) {

            });
        }

        public void ShowLeaderboard()
        {
            Singleton<FbController>.Instance.GetLeaderboardScoreData(5, OnGetLeaderBoardSuccess, OnGetLeaderBoardFail);
        }

        public void SendScoreToFacebook()
        {
            int score = 0;
            // Input that is not an integer is ignored and nothing is posted.
            if (int.TryParse(inputField.text, out score))
            {
                Singleton<FbController>.Instance.PostScoreToFacebook(score, delegate (bool result) {
                    if (result)
                    {
                        // The cached user info is updated locally only after the post reports
                        // success, then shown again.
                        Singleton<FbController>.Instance.LoggedInUserInfo.Score = score;
                        userInfo.text = Singleton<FbController>.Instance.LoggedInUserInfo.ToString();
                    }
                });
            }
        }

        #region Event function

        private void OnGetCurrentUserProfilePictureSuccess(Sprite sprite)
        {
            userProfilePic.sprite = sprite;
        }

        private void OnGetCurrentUserProfilePictureFail(string msg)
        {

        }

        private void OnGetUserInforSuccess(FbUserInfo info)
        {
            userInfo.text = info.ToString();
        }

        private void OnGetUserInforFail(string msg)
        {

        }

        /// <summary>
        /// Needs leaderNameLabel and leaderProfileImage to have at least leaders.Count entries,
        /// since slot i is indexed for each leader; ShowLeaderboard passes 5.
        /// </summary>
        private void OnGetLeaderBoardSuccess(List<FbUserInfo> leaders)
        {
            // An empty result leaves the invite and leaderboard views as they were.
            if (leaders.Count > 0)
            {
                inviteDialog.SetActive(false);
                btnInvite.SetActive(false);
                leaderboard.SetActive(true);
            }

            // Slots past leaders.Count are hidden, so no row from an earlier, longer result
            // remains visible.
            for (int i = leaders.Count; i < leaderNameLabel.Length; i++)
            {
                leaderNameLabel[i].transform.parent.gameObject.SetActive(false);
            }
            for (int i = 0; i < leaders.Count; i++)
            {
                leaderNameLabel[i].text = string.Format("{0} : {1}", leaders[i].Name, leaders[i].Score);
                Singleton<FbController>.Instance.GetProfilePicture(leaders[i].ProfileImageURL, leaderProfileImage[i]);
                // Each row's parent object is shown, which the loop above may have hidden on an
                // earlier call.
                leaderNameLabel[i].transform.parent.gameObject.SetActive(true);
            }

        }

        private void OnGetLeaderBoardFail(string msg)
        {

        }

        /// <summary>
        /// Keeps the list for InviteFriends. friendsNameLabel and friendsProfileImage need at least
        /// friends.Count entries. Unlike the leaderboard, slots beyond the list are not hidden and
        /// keep earlier names.
        /// </summary>
        private void OnGetFriendSuccess(List<FbUserInfo> listFriends)
        {
            friends = listFriends;

            Debug.Log("friends.Count " + friends.Count);
            if (friends.Count > 0)
            {
                inviteDialog.SetActive(true);
                btnInvite.SetActive(true);
                for (int i = 0; i < friends.Count; i++)
                {
                    friendsNameLabel[i].text = friends[i].Name;
                    Singleton<FbController>.Instance.GetProfilePicture(friends[i].ProfileImageURL, friendsProfileImage[i]);
                }
            }
        }

        private void OnGetFriendFail(string msg)
        {

        }
        #endregion
    }
}
