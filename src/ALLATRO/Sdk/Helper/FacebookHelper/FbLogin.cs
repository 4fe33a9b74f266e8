/*
 * Wraps Facebook SDK initialization, login with read or publish permissions, and logout. Each
 * login first checks that the SDK is initialized; if it is not, the login initializes it and then
 * calls itself again. A successful login replaces FbController's LoggedInUserInfo with a new
 * object that holds only the token's user id. That makes FbGetUserInfor fetch the profile again.
 */
using Cat;
using Facebook.Unity;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ALLATRO.Sdk.Helper.FacebookHelper
{
    public class FbLogin : MonoBehaviour
    {
        /// <summary>
        /// Initialize Facebook SDK
        /// </summary>
        /// <param name="callback">Callback when initialization completed</param>
        public void InitFacebook(Action callback = null)
        {
            if (!FB.IsInitialized)
            {
                FB.Init(delegate
                {
                    OnInitComplete(callback);
                }, OnHideUnity);
            }
            else
            {
                // When the SDK is already initialized, only app activation runs and callback is
                // not invoked. The login methods call this only when FB.IsInitialized is false.
                FB.ActivateApp();
            }
        }

        /// <summary>
        /// Login with read permissions
        /// </summary>
        /// <param name="callback">Callback when login finished</param>
        public void LoginWithReadPermission(Action<bool> callback = null)
        {
            if (FB.IsInitialized)
            {
                List<string> permissions = new List<string>() { "public_profile", "email", "user_friends" };
                FB.LogInWithReadPermissions(permissions, delegate (ILoginResult result)
                {
                    FacebookLoginCallback(result, callback);
                });
            }
            else
            {
                // Retries the same login after initialization. If initialization does not
                // complete, OnInitComplete skips the callback and this login never reports a
                // result.
                InitFacebook(() =>
                {
                    LoginWithReadPermission(callback);
                });
            }
        }

        /// <summary>
        /// Login with publish permission
        /// </summary>
        /// <param name="callback">Callback when login finished</param>
        public void LoginWithPublishAction(Action<bool> callback = null)
        {
            if (FB.IsInitialized)
            {
                FB.LogInWithPublishPermissions(new List<string>() { "publish_actions" }, delegate (ILoginResult result)
                {
                    FacebookLoginCallback(result, callback);
                });
            }
            else
            {
                InitFacebook(() =>
                {
                    LoginWithPublishAction(callback);
                });
            }
        }

        /// <summary>
        /// Logout and clear current user data
        /// </summary>
        public void Logout()
        {
            // Signs out of Facebook, then out of the Firebase database session, then clears the
            // user data stored on FbController.
            FB.LogOut();
            FirebaseDB.Instance.SignOut();
            Singleton<FbController>.Instance.ClearCurrentData();
        }

        #region Private functions
        private void OnInitComplete(Action callback)
        {
            // callback runs before ActivateApp, and both are skipped if initialization did not
            // succeed.
            if (FB.IsInitialized)
            {
                if (callback != null)
                {
                    callback.Invoke();
                }
                FB.ActivateApp();
            }
        }

        private void OnHideUnity(bool isUnityShown)
        {
        }

        private void FacebookLoginCallback(ILoginResult result, Action<bool> successAction)
        {
            if (!result.Cancelled && string.IsNullOrEmpty(result.Error))
            {
                // The fresh object has no Name, so the next GetUserInfomation call queries the
                // Graph API instead of returning the previous user's data.
                Singleton<FbController>.Instance.LoggedInUserInfo = new FbUserInfo();
                Singleton<FbController>.Instance.LoggedInUserInfo.Id = AccessToken.CurrentAccessToken.UserId;
                if (successAction != null)
                {
                    successAction(true);
                }
            }
            else if (result.Error != null && result.Error.Contains("logged in as different Facebook user"))
            {
                Logout();
                LoginWithReadPermission(successAction);
            }
            else
            {
                // Cancellation or any other error reports false.
                if (successAction != null)
                {
                    successAction(false);
                }
            }
        }
        #endregion
    }
}
