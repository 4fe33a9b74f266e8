using Facebook.Unity;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ALLATRO.Sdk.Helper.FacebookHelper
{
    /// <summary>
    /// Lists friends with their picture URLs and sends app requests (invites) to chosen friend ids.
    /// </summary>
    public class FbInviteFriend : MonoBehaviour
    {
        /// <summary>
        /// Get friend list
        /// </summary>
        /// <param name="numberFriend">The number of friends</param>
        /// <param name="justFriendPlayedGame">Get just friend played game</param>
        /// <param name="onSuccess">Callback when success</param>
        /// <param name="onFail">Callback when error</param>
        public void GetFriends(int numberFriend, bool justFriendPlayedGame, Action<List<FbUserInfo>> onSuccess, Action<string> onFail)
        {
            // Only the played-game path asks for score. Both paths request one page of up to 1000
            // entries, and no further pages are fetched.
            string path = justFriendPlayedGame ? "/me/friends?fields=id,name,score,picture.width(100).height(100)&limit=1000" : "/me/invitable_friends?fields=id,name,picture.width(100).height(100)&limit=1000";
            FB.API(
                path,
                HttpMethod.GET,
                delegate (IGraphResult result)
                {
                    GetFriendsCallback(numberFriend, result, onSuccess, onFail);
                }
            );
        }

        /// <summary>
        /// Invite friends to play game on this app
        /// </summary>
        /// <param name="message">The message when invite</param>
        /// <param name="friendList">Friend ID list</param>
        /// <param name="callback">Callback when invite complete</param>
        public void InviteFriends(string message, List<string> friendList, Action<int> callback = null)
        {
            // When not logged in, nothing is sent and callback is never invoked.
            if (FB.IsLoggedIn)
            {
                FB.AppRequest(
                    message,
                    friendList,
                    null,
                    null,
                    null,
                    string.Empty,
                    Application.productName,
                    delegate (IAppRequestResult result)
                    {
                        InviteFriendsCallback(result, callback);
                    }
                );
            }
        }

        #region Private Functions

        /// <summary>
        /// The callback is called when getFriend complete
        /// </summary>
        /// <param name="numberFriendInvite">The number friend maximum</param>
        /// <param name="result">Facebook SDK result</param>
        /// <param name="onSuccess">Callback when success</param>
        /// <param name="onFail">Callback when fail</param>
        private void GetFriendsCallback(int numberFriendInvite, IGraphResult result, Action<List<FbUserInfo>> onSuccess, Action<string> onFail)
        {
            try
            {
                if (result.Cancelled)
                {
                    if (onFail != null)
                    {
                        onFail.Invoke("Cancelled == true");
                    }
                    return;
                }

                if (!string.IsNullOrEmpty(result.Error))
                {
                    if (onFail != null)
                    {
                        onFail.Invoke("Error = " + result.Error);
                    }
                    return;
                }

                // Initial friends list
                List<FbUserInfo> friendsList = new List<FbUserInfo>();

                List<object> listFriends = (List<object>)result.ResultDictionary["data"];
                int startIndex = 0;
                int endIndex = 0;
                // Picks a contiguous window of at most numberFriendInvite entries. With 250
                // friends and 10 wanted, start is drawn from 0..240 (the int Range max is
                // exclusive, hence the + 1) and end is start+10. With fewer friends than wanted,
                // all are returned from index 0.
                if (listFriends.Count > numberFriendInvite)
                {
                    startIndex = UnityEngine.Random.Range(0, listFriends.Count - numberFriendInvite + 1);
                    endIndex = startIndex + numberFriendInvite;
                }
                else if (listFriends.Count == numberFriendInvite)
                {
                    endIndex = numberFriendInvite;
                }
                else
                {
                    endIndex = listFriends.Count;
                }

                for (int i = startIndex; i < endIndex; ++i)
                {
                    // A non-dictionary entry or a missing key throws here. That is caught below
                    // and reported through onFail, and no partial list is delivered.
                    var dict = listFriends[i] as Dictionary<string, object>;
                    string id = dict["id"].ToString();
                    string name = dict["name"].ToString();
                    string pictureUrl = string.Empty;
                    int score = 0;
                    // Get friend score
                    if (dict.ContainsKey("score"))
                    {
                        var friendScore = dict["score"] as Dictionary<string, object>;

                        List<object> listFriendsScore = (List<object>)friendScore["data"];
                        for (int j = 0; j < listFriendsScore.Count; j++)
                        {
                            var scoreData = listFriendsScore[j] as Dictionary<string, object>;
                            // Every entry overwrites score, so the last one in score.data wins. A
                            // parse failure fails the whole call.
                            score = Int32.Parse(scoreData["score"].ToString());
                        }
                    }
                    // Get friend avatar picture
                    var picture = dict["picture"] as Dictionary<string, object>;
                    var pictureData = picture["data"] as Dictionary<string, object>;
                    // The friend's Email is always empty.
                    pictureUrl = pictureData["url"].ToString();

                    friendsList.Add(new FbUserInfo(id, name, string.Empty, score, pictureUrl));
                }

                onSuccess.Invoke(friendsList);
            }
            catch (Exception e)
            {
                if (onFail != null)
                {
                    onFail.Invoke("Exception = " + e);
                }
            }
        }

        /// <summary>
        /// Callback when inviteFriends finish
        /// </summary>
        /// <param name="result"></param>
        private void InviteFriendsCallback(IAppRequestResult result, Action<int> callback)
        {
            // On success the callback gets the number of recipients in the comma-separated "to"
            // value, e.g. "1,2,3" gives 3. A success without "to" invokes nothing. Cancel or error
            // gives 0.
            if (!result.Cancelled && string.IsNullOrEmpty(result.Error))
            {
                if (callback != null)
                {
                    if (result.ResultDictionary.ContainsKey("to"))
                    {
                        string friendsInvited = result.ResultDictionary["to"] as string;
                        string[] arrayFriends = friendsInvited.Split(',');
                        callback.Invoke(arrayFriends.Length);
                    }
                }
            }
            else
            {
                if (callback != null)
                {
                    callback.Invoke(0);
                }
            }
        }
        #endregion
    }
}
