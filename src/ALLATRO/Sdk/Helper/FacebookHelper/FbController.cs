using Cat;
using Facebook.Unity;
using MasterChief;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static Cat.FirebaseDB;

namespace ALLATRO.Sdk.Helper.FacebookHelper
{
    /// <summary>
    /// Front end of the Facebook helpers (FbLogin, FbGetUserInfor, FbInviteFriend, FbShare,
    /// FbLeaderboard, added to this object) and holder of the logged-in player's data: profile,
    /// picture, friends who play and their cloud progress. Logging in also signs in to Firebase,
    /// merges the cloud save with the local one, and then loads the scene asked for.
    /// </summary>
    [Singleton("FbController", true)]
    public class FbController : Singleton<FbController>
    {
        private const int MAX_FRIENDS = 1000;
        private const string INVITE_MESSAGE = "Come and play with me!";
        private const string SCREENSHOT_FILE = "/FbCaptureImage.png";

        /// <summary>
        /// The logged-in player (Id from login, the rest from GetUserInfomation); null when logged
        /// out.
        /// </summary>
        public FbUserInfo LoggedInUserInfo { get; set; }

        /// <summary>
        /// The logged-in player's picture once GetCurrentUserProfilePicture fetched it.
        /// </summary>
        public Sprite UserProfilePicture { get; set; }

        /// <summary>
        /// True while a photo is being posted.
        /// </summary>
        public bool IsSendingDataToFacebook { get; set; }

        /// <summary>
        /// Holds the logged-in player's picture (downloaded after login).
        /// </summary>
        public Image userProfilePic;

        /// <summary>
        /// Pictures of the friends who play, by Facebook id.
        /// </summary>
        public Dictionary<string, Image> friendsPhotoProfiles = new Dictionary<string, Image>();

        /// <summary>
        /// Names of the friends who play, by Facebook id.
        /// </summary>
        public Dictionary<string, string> friendsNames = new Dictionary<string, string>();

        /// <summary>
        /// Facebook ids of the friends who play.
        /// </summary>
        public List<string> ListFacebookFriendID = new List<string>();

        /// <summary>
        /// Cloud progress of the friends who play (those with a cloud save).
        /// </summary>
        public List<UserData> listUserData = new List<UserData>();

        private FbLogin fbLogin;
        private FbGetUserInfor fbGetUserInfor;
        private FbInviteFriend fbInviteFriend;
        private FbShare fbShare;
        private FbLeaderboard fbLeaderboard;

        /// <summary>
        /// Registers the singleton and adds the Facebook helpers and the picture holder.
        /// </summary>
        public override void Awake()
        {
            base.Awake();
            fbLogin = Worker<FbLogin>();
            fbGetUserInfor = Worker<FbGetUserInfor>();
            fbInviteFriend = Worker<FbInviteFriend>();
            fbShare = Worker<FbShare>();
            fbLeaderboard = Worker<FbLeaderboard>();
            if (userProfilePic == null)
            {
                userProfilePic = NewImage("userProfilePic");
            }
        }

        #region Login
        /// <summary>
        /// True while a Facebook session is open and the player's data is held.
        /// </summary>
        public bool IsLoggedIn()
        {
            return LoggedInUserInfo != null && FB.IsLoggedIn;
        }

        /// <summary>
        /// Logs in with read permissions, then fetches the profile and friends, signs in to
        /// Firebase, merges the cloud save and loads sceneToLoad (ScenesID.Loading reloads the
        /// current scene). On failure GameManager shows the login-failed popup.
        /// </summary>
        public void Login(ScenesID sceneToLoad)
        {
            fbLogin.LoginWithReadPermission(success => OnLoginResult(success, sceneToLoad, false));
        }

        /// <summary>
        /// Login for a returning player at start-up (the permissions are granted already, so no
        /// dialog shows); on failure the main menu loads instead of sceneToLoad.
        /// </summary>
        public void LoginFromSplash(ScenesID sceneToLoad)
        {
            fbLogin.LoginWithReadPermission(success => OnLoginResult(success, sceneToLoad, true));
        }

        /// <summary>
        /// Logs in with read permissions only.
        /// </summary>
        public void LoginWithReadPermission(Action<bool> callback)
        {
            fbLogin.LoginWithReadPermission(callback);
        }

        /// <summary>
        /// Logs out of Facebook and Firebase and drops the player's data.
        /// </summary>
        public void Logout()
        {
            fbLogin.Logout();
        }

        /// <summary>
        /// Logs out, then loads sceneToLoad (ScenesID.Loading reloads the current scene).
        /// </summary>
        public void Logout(ScenesID sceneToLoad)
        {
            Logout();
            LoadScene(sceneToLoad);
        }

        /// <summary>
        /// Drops the held player data: profile, pictures, friends and their progress.
        /// </summary>
        public void ClearCurrentData()
        {
            LoggedInUserInfo = null;
            UserProfilePicture = null;
            IsSendingDataToFacebook = false;
            if (userProfilePic != null)
            {
                userProfilePic.sprite = null;
            }
            foreach (Image image in friendsPhotoProfiles.Values)
            {
                if (image != null)
                {
                    Destroy(image.gameObject);
                }
            }
            friendsPhotoProfiles.Clear();
            friendsNames.Clear();
            ListFacebookFriendID.Clear();
            listUserData.Clear();
        }

        private void OnLoginResult(bool success, ScenesID scene, bool fromSplash)
        {
            if (!success)
            {
                OnLoginFailed(scene, fromSplash);
                return;
            }
            Singleton<PlayerDataManager>.Instance.setLoggedInFacebookOnce(true);
            PlayerPrefs.SetString("fbidcache", LoggedInUserInfo.Id);
            GetUserInfomation(info =>
            {
                GetProfilePicture(info.ProfileImageURL, userProfilePic);
                GetFriends(MAX_FRIENDS, true, friends =>
                {
                    SetFriends(friends);
                    SyncCloudSave(scene);
                }, error => SyncCloudSave(scene));
            }, error =>
            {
                fbLogin.Logout();
                OnLoginFailed(scene, fromSplash);
            });
        }

        private void OnLoginFailed(ScenesID scene, bool fromSplash)
        {
            if (fromSplash)
            {
                Singleton<LoadingManager>.Instance.LoadLevelAsync((int)ScenesID.MainMenu);
            }
            else
            {
                Singleton<GameManager>.Instance.ShowPopupInfoFromFail((int)PopupInfoType.NO_CONNECTION, (int)scene);
            }
        }

        private void SetFriends(List<FbUserInfo> friends)
        {
            foreach (FbUserInfo friend in friends)
            {
                if (friendsNames.ContainsKey(friend.Id))
                {
                    continue;
                }
                ListFacebookFriendID.Add(friend.Id);
                friendsNames[friend.Id] = friend.Name;
                Image photo = NewImage("friend_" + friend.Id);
                friendsPhotoProfiles[friend.Id] = photo;
                GetProfilePicture(friend.ProfileImageURL, photo);
            }
        }

        /// <summary>
        /// Signs in to Firebase, reads the player's and the friends' cloud saves, merges the
        /// player's with the local progress (uploading the local one when there is none yet), then
        /// loads the scene. A Firebase failure skips the merge.
        /// </summary>
        private void SyncCloudSave(ScenesID scene)
        {
            FirebaseDB.Instance.SignInWithFacebook(AccessToken.CurrentAccessToken.TokenString, signedIn =>
            {
                if (!signedIn || LoggedInUserInfo == null)
                {
                    LoadScene(scene);
                    return;
                }
                string id = LoggedInUserInfo.Id;
                List<string> ids = new List<string>(ListFacebookFriendID);
                ids.Add(id);
                FirebaseDB.Instance.GetUsersData(ids, users =>
                {
                    if (users != null && IsLoggedIn())
                    {
                        UserData own = users.Find(u => u.fbid == id);
                        users.Remove(own);
                        listUserData = users;
                        PlayerDataManager playerData = Singleton<PlayerDataManager>.Instance;
                        playerData.SyncPlayerStarsAndScores(own ?? new UserData(id, LoggedInUserInfo.Name, LoggedInUserInfo.Email, null, null, null));
                        playerData.AddFirstGold();
                        playerData.saveUploadedUserDataToServer(true);
                    }
                    LoadScene(scene);
                });
            });
        }

        private void LoadScene(ScenesID scene)
        {
            int index = scene == ScenesID.Loading ? SceneManager.GetActiveScene().buildIndex : (int)scene;
            Singleton<LoadingManager>.Instance.LoadLevelAsync(index);
        }
        #endregion

        #region Profile
        /// <summary>
        /// The player's name, e-mail and picture URL (cached after the first fetch).
        /// </summary>
        public void GetUserInfomation(Action<FbUserInfo> onSuccess, Action<string> onFail)
        {
            fbGetUserInfor.GetUserInfomation(onSuccess, onFail);
        }

        /// <summary>
        /// The player's picture as a Sprite, kept in UserProfilePicture.
        /// </summary>
        public void GetCurrentUserProfilePicture(Action<Sprite> onSuccess, Action<string> onFail)
        {
            fbGetUserInfor.GetCurrentUserProfilePicture(sprite =>
            {
                UserProfilePicture = sprite;
                if (onSuccess != null)
                {
                    onSuccess(sprite);
                }
            }, onFail);
        }

        /// <summary>
        /// Downloads the picture at url into avatar.
        /// </summary>
        public void GetProfilePicture(string url, Image avatar)
        {
            fbGetUserInfor.GetProfilePicture(url, avatar);
        }

        /// <summary>
        /// Puts a user's picture into avatar: a friend's held picture, else downloaded by id.
        /// </summary>
        public void SetProfilePictureById(string fbId, Image avatar)
        {
            Image held;
            if (friendsPhotoProfiles.TryGetValue(fbId, out held) && held != null && held.sprite != null)
            {
                avatar.sprite = held.sprite;
                return;
            }
            GetProfilePicture(string.Format("https://graph.facebook.com/{0}/picture?width=130&height=130", fbId), avatar);
        }
        #endregion

        #region Share
        /// <summary>
        /// Saves the current screen, at the end of this frame, as the picture ShareScreenshot
        /// posts.
        /// </summary>
        public void TakeScreenshotForShare()
        {
            StartCoroutine(CaptureScreenshot());
        }

        /// <summary>
        /// Posts the saved screenshot with a message; false when not logged in or it failed.
        /// </summary>
        public void ShareScreenshot(string message, Action<bool> callback)
        {
            if (CheckLoggedIn(callback))
            {
                fbShare.ShareScreenshot(message, fbLogin, Refetched(callback));
            }
        }

        /// <summary>
        /// Posts an image with a message; false when not logged in or it failed.
        /// </summary>
        public void ShareImage(string message, Texture2D image, Action<bool> callback)
        {
            if (CheckLoggedIn(callback))
            {
                fbShare.ShareImage(message, image, fbLogin, Refetched(callback));
            }
        }

        /// <summary>
        /// Shares a link with its name, caption, description and picture to the feed.
        /// </summary>
        public void FeedShare(string link, string linkName, string linkCaption, string linkDescription, string linkPicture, Action<bool> callback)
        {
            if (CheckLoggedIn(callback))
            {
                fbShare.FeedShare(link, linkName, linkCaption, linkDescription, linkPicture, callback);
            }
        }

        /// <summary>
        /// Shares a link.
        /// </summary>
        public void ShareLink(string link, Action<bool> callback)
        {
            if (CheckLoggedIn(callback))
            {
                fbShare.ShareLink(link, callback);
            }
        }

        /// <summary>
        /// The share's callback, after asking for the profile again: the publish-permission login
        /// before a photo post keeps only the player's id.
        /// </summary>
        private Action<bool> Refetched(Action<bool> callback)
        {
            return shared =>
            {
                GetUserInfomation(info => { }, error => { });
                if (callback != null)
                {
                    callback(shared);
                }
            };
        }

        private IEnumerator CaptureScreenshot()
        {
            yield return new WaitForEndOfFrame();
            Texture2D screenshot = new Texture2D(Screen.width, Screen.height);
            screenshot.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
            screenshot.Apply();
            File.WriteAllBytes(Application.persistentDataPath + SCREENSHOT_FILE, screenshot.EncodeToPNG());
        }
        #endregion

        #region Friends
        /// <summary>
        /// Up to count friends: those who play (with score) when justPlayers, else those who can be
        /// invited.
        /// </summary>
        public void GetFriends(int count, bool justPlayers, Action<List<FbUserInfo>> onSuccess, Action<string> onFail)
        {
            fbInviteFriend.GetFriends(count, justPlayers, onSuccess, onFail);
        }

        /// <summary>
        /// Invites friends to the game with the standard message.
        /// </summary>
        public void InviteFriends(List<string> friendIds)
        {
            InviteFriends(INVITE_MESSAGE, friendIds, null);
        }

        /// <summary>
        /// Invites friends to the game; callback gets the number invited (0 on failure).
        /// </summary>
        public void InviteFriends(string message, List<string> friendIds, Action<int> callback)
        {
            fbInviteFriend.InviteFriends(message, friendIds, callback);
        }

        /// <summary>
        /// The app's top scores among the player and friends.
        /// </summary>
        public void GetLeaderboardScoreData(int top, Action<List<FbUserInfo>> onSuccess, Action<string> onFail)
        {
            fbLeaderboard.GetLeaderboardScoreData(top, onSuccess, onFail);
        }

        /// <summary>
        /// Posts the player's score.
        /// </summary>
        public void PostScoreToFacebook(int score, Action<bool> callback)
        {
            fbLeaderboard.PostScoreToFacebook(score, callback);
        }
        #endregion

        #region App requests
        /// <summary>
        /// The app requests friends sent to the player (lives asked or given); null on failure.
        /// </summary>
        public void GetDataFromFriendAppRequest(Action<List<FbAppRequestData>> callback)
        {
            if (!IsLoggedIn())
            {
                callback(null);
                return;
            }
            FB.API("/me/apprequests?fields=id,data,from", HttpMethod.GET, result =>
            {
                List<FbAppRequestData> requests = null;
                if (!result.Cancelled && string.IsNullOrEmpty(result.Error))
                {
                    try
                    {
                        requests = new List<FbAppRequestData>();
                        foreach (object entry in (List<object>)result.ResultDictionary["data"])
                        {
                            Dictionary<string, object> request = (Dictionary<string, object>)entry;
                            Dictionary<string, object> from = (Dictionary<string, object>)request["from"];
                            object data;
                            request.TryGetValue("data", out data);
                            requests.Add(new FbAppRequestData(request["id"].ToString(), data == null ? string.Empty : data.ToString(), from["name"].ToString(), from["id"].ToString()));
                        }
                    }
                    catch (Exception)
                    {
                        requests = null;
                    }
                }
                callback(requests);
            });
        }

        /// <summary>
        /// Deletes app requests by id; callback gets the id prefix (text before '_') of each one
        /// deleted, or null when none could be deleted.
        /// </summary>
        public void DeleteDataFromFriendAppRequest(List<string> requestIds, Action<List<string>> callback)
        {
            if (!IsLoggedIn() || requestIds.Count == 0)
            {
                callback(IsLoggedIn() ? new List<string>() : null);
                return;
            }
            List<string> deleted = new List<string>();
            int answered = 0;
            foreach (string requestId in requestIds)
            {
                string id = requestId;
                FB.API("/" + id, HttpMethod.DELETE, result =>
                {
                    if (!result.Cancelled && string.IsNullOrEmpty(result.Error))
                    {
                        deleted.Add(id.Split('_')[0]);
                    }
                    if (++answered == requestIds.Count)
                    {
                        callback(deleted.Count > 0 ? deleted : null);
                    }
                });
            }
        }

        /// <summary>
        /// Sends an app request carrying data ("livesend", "liverequest") to friends; callback gets
        /// the number of recipients (0 on failure).
        /// </summary>
        public void SendDataToFriendViaAppRequest(string message, List<string> friendIds, string data, Action<int> callback)
        {
            if (!IsLoggedIn())
            {
                callback(0);
                return;
            }
            FB.AppRequest(message, friendIds, null, null, null, data, Application.productName, result =>
            {
                int sent = 0;
                if (!result.Cancelled && string.IsNullOrEmpty(result.Error) && result.ResultDictionary.ContainsKey("to"))
                {
                    sent = result.ResultDictionary["to"].ToString().Split(',').Length;
                }
                callback(sent);
            });
        }
        #endregion

        private bool CheckLoggedIn(Action<bool> callback)
        {
            if (IsLoggedIn())
            {
                return true;
            }
            if (callback != null)
            {
                callback(false);
            }
            return false;
        }

        private T Worker<T>() where T : Component
        {
            T worker = GetComponent<T>();
            if (worker == null)
            {
                worker = gameObject.AddComponent<T>();
            }
            return worker;
        }

        private Image NewImage(string name)
        {
            GameObject holder = new GameObject(name);
            holder.transform.parent = transform;
            return holder.AddComponent<Image>();
        }
    }
}
