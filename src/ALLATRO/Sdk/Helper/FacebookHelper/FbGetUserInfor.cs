/*
 * Fetches the logged-in user's name, email and id through the Graph API and downloads profile
 * pictures as sprites, keeping both on the FbController singleton. GetUserInfomation returns the
 * stored FbUserInfo while its Name is set; otherwise it queries /me, and GetUserInfoCallback
 * writes the result back into that shared object. Picture downloads run as coroutines on this
 * component, so it needs an active GameObject. Each routine turns the response into a sprite and
 * assigns it to an Image, passes it to callbacks, or both. The current user's sprite is stored
 * only when the downloaded URL equals the stored ProfileImageURL.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using UnityEngine.Networking;

namespace ALLATRO.Sdk.Helper.FacebookHelper
{
    public class FbGetUserInfor : MonoBehaviour
    {
        /// <summary>
        /// Get current user's information
        /// </summary>
        /// <param name="onSuccess">Callback when success</param>
        /// <param name="onFail">Callback when fail</param>
        public void GetUserInfomation(Action<FbUserInfo> onSuccess, Action<string> onFail)
        {
            // Name is filled only by UpdateInfo in GetUserInfoCallback. An empty Name, as after
            // FbLogin replaces LoggedInUserInfo with a fresh object on login, means the profile
            // has not been fetched yet.
            if (string.IsNullOrEmpty(Singleton<FbController>.Instance.LoggedInUserInfo.Name))
            {
                Facebook.Unity.FB.API (
                    "/me?fields=name,email,id",
                    Facebook.Unity.HttpMethod.GET,
                    delegate(Facebook.Unity.IGraphResult result) {
                        GetUserInfoCallback (result, onSuccess, onFail);
                    });
            }
            else
            {
                onSuccess.Invoke (Singleton<FbController>.Instance.LoggedInUserInfo);
            }
        }

        /// <summary>
        /// Get current user's profile pictures
        /// </summary>
        /// <param name="onSuccess">Callback when success</param>
        /// <param name="onFail">Callback when fail</param>
        public void GetCurrentUserProfilePicture(Action<Sprite> onSuccess, Action<string> onFail)
        {
            // A null sprite means no picture is stored yet; the download stores it when it
            // finishes, so later calls return it without a request.
            if (Singleton<FbController>.Instance.UserProfilePicture == null)
            {
                GetProfilePicture(Singleton<FbController>.Instance.LoggedInUserInfo.ProfileImageURL, onSuccess, onFail);
            }
            else
            {
                onSuccess.Invoke(Singleton<FbController>.Instance.UserProfilePicture);
            }
        }

        /// <summary>
        /// Get the profile picture of specific user
        /// </summary>
        /// <param name="imageURL">The URL of profile picture</param>
        public void GetProfilePicture(string imageURL, Action<Sprite> onSuccess, Action<string> onFail)
        {
            // The current user's URL is read here, when the routine starts, and compared with
            // imageURL after the download to decide whether to store the sprite.
            StartCoroutine(AsyncGetProfilePicture(imageURL,
                Singleton<FbController>.Instance.LoggedInUserInfo.ProfileImageURL, 
                Singleton<FbController>.Instance.UserProfilePicture,
                onSuccess, 
                onFail));
        }

        /// <summary>
        /// Assigns the downloaded sprite to avatar and reports neither success nor failure.
        /// </summary>
        public void GetProfilePicture(string imageURL, Image avatar)
        {
            StartCoroutine(AsyncGetProfilePicture(imageURL, avatar));
        }
        public void GetProfilePicture(string imageURL, Image avatar, Action<Image> onSuccess, Action<string> onFail)
        {
            StartCoroutine(AsyncGetProfilePicture(imageURL, avatar, onSuccess, onFail));
        }

        /// <summary>
        /// On success with a non-null avatar, replaces its sprite and passes the same Image to
        /// onSuccess. On a request error, passes the error text to onFail.
        /// </summary>
        private IEnumerator AsyncGetProfilePicture(string imageURL, Image avatar, Action<Image> onSuccess, Action<string> onFail)
        {
            UnityWebRequest www = UnityWebRequest.GetTexture(imageURL);
            // Suspends the coroutine until the request finishes, so the checks below run on a
            // later frame.
            yield return www.Send();
            if (!www.isError)
            {
                // Save to texture
                if(avatar != null)
                {
                    Texture2D webImage = DownloadHandlerTexture.GetContent(www);

                    // The sprite covers the whole texture and has its pivot at the bottom-left
                    // corner (Vector2.zero).
                    avatar.sprite = Sprite.Create(
                        webImage,
                        new Rect(0.0f, 0.0f, webImage.width, webImage.height),
                        Vector2.zero);

                    onSuccess.Invoke(avatar);
                }
            }
            else
            {
                if (onFail != null)
                {
                    onFail.Invoke(www.error);
                }
            }
            // Releases the request's resources on both the success path and the error path.
            www.Dispose();
        }

        private IEnumerator AsyncGetProfilePicture(string imageURL, string currentUserImageUrl, Sprite spriteCurrentUser,
            Action<Sprite> onSuccess, Action<string> onFail)
        {
            UnityWebRequest www = UnityWebRequest.GetTexture(imageURL);
            yield return www.Send();
            if (!www.isError)
            {
                Texture2D webImage = DownloadHandlerTexture.GetContent(www);
                Sprite newSprite = Sprite.Create(
                        webImage,
                        new Rect(0.0f, 0.0f, webImage.width, webImage.height),
                        Vector2.zero);

                // Only a download of the stored current-user URL updates UserProfilePicture; other
                // users' pictures are returned without being stored.
                if (imageURL.Equals(currentUserImageUrl))
                {
                    Singleton<FbController>.Instance.UserProfilePicture = newSprite;
                }

                if (onSuccess != null)
                {
                    onSuccess.Invoke(newSprite);
                }
            }
            else
            {
                if (onFail != null)
                {
                    onFail.Invoke(www.error);
                }
            }
            www.Dispose();
        }

        private IEnumerator AsyncGetProfilePicture(string imageURL, Image avatar)
        {
            UnityWebRequest www = UnityWebRequest.GetTexture(imageURL);
            yield return www.Send();
            if (!www.isError)
            {
                Texture2D webImage = DownloadHandlerTexture.GetContent(www);
                // Checks both the texture and the target Image, so a missing avatar just skips the
                // assignment.
                if (webImage != null && avatar != null)
                {
                    avatar.sprite = Sprite.Create(
                            webImage, 
                            new Rect(0.0f, 0.0f, webImage.width, webImage.height),
                            Vector2.zero);
                }
            }
            www.Dispose();
        }

        #region Private Functuons
        /// <summary>
        /// Turns the /me Graph result into the shared LoggedInUserInfo. Cancellation and API errors
        /// go to onFail with a prefixed message and end the method there.
        /// </summary>
        private void GetUserInfoCallback(Facebook.Unity.IGraphResult result, System.Action<FbUserInfo> onSuccess, Action<string> onFail)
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

                // Get user's Info
                string id = result.ResultDictionary["id"].ToString();
                string userName = result.ResultDictionary["name"].ToString();
                string userEmail = string.Empty;
                // The avatar URL is not taken from the response; it is built by inserting the id
                // into a fixed Graph picture address with width and height 130.
                string avatarURL = string.Format("https://graph.facebook.com/{0}/picture?width=130&height=130", id);

                // Email may be absent from the response, in which case it stays an empty string.
                if (result.ResultDictionary.ContainsKey("email"))
                {
                    userEmail = result.ResultDictionary["email"].ToString();
                }

                // Updates the object held by FbController in place, so every holder of that
                // reference sees the new name, email and URL. Id is left as FbLogin set it.
                Singleton<FbController>.Instance.LoggedInUserInfo.UpdateInfo(userName, userEmail, avatarURL);

                // This call is inside the try, so an exception thrown by onSuccess is also caught
                // and reported through onFail.
                onSuccess.Invoke(Singleton<FbController>.Instance.LoggedInUserInfo);

            }
            catch (Exception e)
            {
                // Any exception, such as a missing id or name key, is turned into a string and
                // passed to onFail.
                if (onFail != null)
                {
                    onFail.Invoke("Exception = " + e);
                }
            }
        }
        #endregion
    }
}
