using Facebook.Unity;
using System;
using System.Linq;
using UnityEngine;

namespace ALLATRO.Sdk.Helper.FacebookHelper
{
    /// <summary>
    /// Posts photos and links. Photo posts first make sure publish_actions is granted.
    /// </summary>
    public class FbShare : MonoBehaviour
    {
        /// <summary>
        /// Share screenshot to Facebook
        /// </summary>
        /// <param name="message">The message you want to post</param>
        /// <param name="callback">Callback when completed share</param>
        public void ShareScreenshot(string message, FbLogin fbLogin, Action<bool> callback = null)
        {
            // Without a token or publish_actions the user is sent through publish login and the share is
            // retried. If that login fails, callback is never invoked.
            if (AccessToken.CurrentAccessToken == null || !AccessToken.CurrentAccessToken.Permissions.Contains("publish_actions"))
            {
                fbLogin.LoginWithPublishAction((bool loginStatus) =>
                {
                    if (loginStatus)
                    {
                        ShareScreenshot(message, fbLogin, callback);
                    }
                });
                return;
            }
            // Set before the upload and cleared in ShareScreenshotCallback once the request
            // finishes, whatever the result.
            Singleton<FbController>.Instance.IsSendingDataToFacebook = true;
            // The image is the file saved on disk, not a fresh capture. See FBUtils.GetScreenshot.
            byte[] screenshot = FBUtils.GetScreenshot().EncodeToJPG();
            WWWForm wwwForm = new WWWForm();
            wwwForm.AddBinaryData("image", screenshot);
            wwwForm.AddField("message", message);
            FB.API("/me/photos", HttpMethod.POST, delegate (IGraphResult result) {
                ShareScreenshotCallback(result, callback);
            }, wwwForm);
        }

        /// <summary>
        /// Share image you want to Facebook
        /// </summary>
        /// <param name="message">The message you want to post</param>
        /// <param name="image">The image you want to share</param>
        /// <param name="callback">Callback when completed share</param>
        public void ShareImage(string message, Texture2D image, FbLogin fbLogin, Action<bool> callback = null)
        {
            if (AccessToken.CurrentAccessToken == null || !AccessToken.CurrentAccessToken.Permissions.Contains("publish_actions"))
            {
                fbLogin.LoginWithPublishAction((bool loginStatus) =>
                {
                    if (loginStatus)
                    {
                        ShareImage(message, image, fbLogin, callback);
                    }
                });
                return;
            }
            Singleton<FbController>.Instance.IsSendingDataToFacebook = true;
            // EncodeToJPG needs a texture readable from script.
            byte[] img = image.EncodeToJPG();
            WWWForm wwwForm = new WWWForm();
            wwwForm.AddBinaryData("image", img);
            wwwForm.AddField("message", message);
            FB.API("/me/photos", HttpMethod.POST, delegate (IGraphResult result) {
                ShareScreenshotCallback(result, callback);
            }, wwwForm);
        }

        /// <summary>
        /// Share link
        /// </summary>
        /// <param name="link">link you want to share</param>
        /// <param name="linkName">The link's name</param>
        /// <param name="linkCaption">The link's caption</param>
        /// <param name="linkDescription">The description</param>
        /// <param name="linkPicture">The picture's url belong to the link</param>
        /// <param name="callback">Callback when share link finished</param>
        public void FeedShare(string link, string linkName, string linkCaption,
            string linkDescription, string linkPicture, Action<bool> callback = null)
        {
            // Both Uri constructors throw on a null or malformed string before anything is sent,
            // and callback is not invoked.
            Uri uriLink = new Uri(link);
            FB.FeedShare(string.Empty, uriLink, linkName, linkCaption, linkDescription,
                new Uri(linkPicture), string.Empty, delegate (IShareResult result) {
                    FeedsShareCallback(result, callback);
                });
        }

        /// <summary>
        /// Share link to feeds
        /// </summary>
        /// <param name="link">The lick you want to share</param>
        /// <param name="callback">Callback when share is complete</param>
        public void ShareLink(string link, Action<bool> callback = null)
        {
            // When logged out, the share fails immediately with false and no dialog.
            if (FB.IsLoggedIn)
            {
                FB.ShareLink(new Uri(link), string.Empty, string.Empty, null,
                    delegate (IShareResult result)
                    {
                        FeedsShareCallback(result, callback);
                    });
            }
            else
            {
                if (callback != null)
                {
                    callback(false);
                }
            }
        }

        #region Private functions

        /// <summary>
        /// Callback when share complete
        /// </summary>
        /// <param name="result">Facebook SDK result object</param>
        /// <param name="successAction">Callback when sharing Screenshot</param>
        private void ShareScreenshotCallback(IGraphResult result, Action<bool> successAction)
        {
            if(!result.Cancelled && string.IsNullOrEmpty(result.Error))
            {
                if(successAction != null)
                {
                    successAction(true);
                }
            }
            else
            {
                if(successAction != null)
                {
                    successAction(false);
                }
            }
            // Cleared after the caller's callback, so the flag is still true while that callback
            // runs.
            Singleton<FbController>.Instance.IsSendingDataToFacebook = false;
        }

        private void FeedsShareCallback(IShareResult result, Action<bool> successAction)
        {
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
