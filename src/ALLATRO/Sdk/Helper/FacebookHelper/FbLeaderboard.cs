/*
 * Reads the app's score list from the Graph API into FbUserInfo entries and posts the current
 * user's score. FB.API returns at once. The private callbacks later turn the result into a list
 * for onSuccess, an error string for onFail, or a bool for the post.
 */
using Facebook.Unity;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ALLATRO.Sdk.Helper.FacebookHelper
{
    public class FbLeaderboard : MonoBehaviour
    {
        /// <summary>
        /// Get all friend scores (including this client)
        /// </summary>
        /// <param name="top">The number of displayed person</param>
        public void GetLeaderboardScoreData(int top, Action<List<FbUserInfo>> onSuccess, Action<string> onFail)
        {
            // top is appended as the limit value, so a top of 10 asks for at most 10 entries, in
            // whatever order the API returns them.
            FB.API(
                "/app/scores?limit=" + top,
                HttpMethod.GET,
                delegate(IGraphResult result) {
                    GetLeaderboardCallback(result, onSuccess, onFail);
                });
        }

        /// <summary>
        /// Set the score
        /// </summary>
        /// <param name="score">The score</param>
        public void PostScoreToFacebook(int score, Action<bool> callback = null)
        {
            Dictionary<string, string> pairs = new Dictionary<string, string>();
            // The score is sent as its decimal string in the POST body, under the key score.
            pairs.Add("score", score.ToString());
            FB.API(
                "/me/scores",
                HttpMethod.POST,
                delegate (IGraphResult result)
                {
                    PostScoreCallback(result, callback);
                },
                pairs
            );
        }

        #region Private functions
        /// <summary>
        /// The callback is called when getLeaderboardData finish, 
        /// fills the list of score entries
        /// </summary>
        /// <param name="result"></param>
        private void GetLeaderboardCallback(IGraphResult result, Action<List<FbUserInfo>> onSuccess, Action<string> onFail)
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

                // Initial return data
                List<FbUserInfo> friendsList = new List<FbUserInfo>();
                // Each entry holds a nested user object with id and name, plus a score. A missing
                // key or a non-integer score throws, which ends in onFail with no partial list.
                var dataList = result.ResultDictionary["data"] as List<object>;
                for (int i = 0; i < dataList.Count; i++)
                {
                    var dict = dataList[i] as Dictionary<string, object>;
                    var user = dict["user"] as Dictionary<string, object>;
                    string id = user["id"].ToString();
                    string name = user["name"].ToString();
                    int score = Int32.Parse(dict["score"].ToString());
                    // Email is left empty, and the avatar URL is built from the id at 130 by 130,
                    // in the same form FbGetUserInfor uses.
                    string avatarURL = string.Format("https://graph.facebook.com/{0}/picture?width=130&height=130", id);

                    friendsList.Add(new FbUserInfo(id, name, string.Empty, score, avatarURL));
                }

                onSuccess.Invoke(friendsList);
            }
            catch(Exception e)
            {
                if (onFail != null)
                {
                    onFail.Invoke("Exception = " + e);
                }
            }
        }

        private void PostScoreCallback(IGraphResult result, Action<bool> successAction)
        {
            // Reports true only when the request was not cancelled and returned no error text; the
            // callback is optional.
            if (!result.Cancelled && string.IsNullOrEmpty(result.Error))
            {
                if (successAction != null)
                {
                    successAction(true);
                }
            }
            else
            {
                if (successAction != null)
                {
                    successAction(false);
                }
            }
        }
        #endregion
    }
}
