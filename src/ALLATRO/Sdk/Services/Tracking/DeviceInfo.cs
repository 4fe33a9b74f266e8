/*
 * Collects the device and attribution data attached to every tracking event. Hardware and OS
 * fields are read once at construction. The UTM string, push token and advertising id start from
 * PlayerPrefs caches and are replaced when later callbacks deliver values. Construction runs the
 * three lookups, then passes model, manufacturer, OS version and game version to native code. Init
 * initializes the Facebook SDK if needed. SetUtm and the app-link callback each save a UTM only
 * while none is stored.
 */
using ALLATRO.Sdk.Utils;
using Firebase.Messaging;
using Facebook.Unity;
using UnityEngine;

namespace ALLATRO.Sdk.Services.Tracking
{
    public class DeviceInfo
    {
        public DeviceType deviceType { get; private set; }

        public string deviceModel { get; private set; }

        public string manufacturer { get; private set; }

        public string screenResolution { get; private set; }

        public string operatingSystem { get; private set; }

        public string operatingSystemVersion { get; private set; }

        public string utm { get; private set; }

        public string deviceToken { get; private set; }

        public string adsId { get; private set; }

        public bool isSandbox { get; private set; }

        public string gameVersion { get; private set; }

        public DeviceInfo(string oneSignalAppId, bool isSandbox, string gameVersion)
        {
            this.isSandbox = isSandbox;
            this.gameVersion = gameVersion;

            deviceType = Utils.GetDeviceType();

            deviceModel = SystemInfo.deviceModel;
            manufacturer = DeviceInfoUtils.GetDeviceManufacturer();
            // Height comes first: a screen 1080 wide and 1920 tall gives "1920x1080".
            screenResolution = Screen.height + "x" + Screen.width;
            operatingSystem = DeviceInfoUtils.GetOperatingSystem();
            operatingSystemVersion = DeviceInfoUtils.GetOperatingSystemVersion();
            
            TryGetUtm();
            TryGetDeviceToken(oneSignalAppId);
            TryGetAdsId();

            NativeHelper.CacheDataToNative(deviceModel, manufacturer, operatingSystemVersion, gameVersion);
        }

        public void Init()
        {
            if (!FB.IsInitialized)
            {
                FB.Init(() =>
                {
                    OnInitFacebook();
                }, null);
            }
            else
            {
                OnInitFacebook();
            }
        }

        private void TryGetUtm()
        {
            // The cached value is loaded before the native request starts, so a UTM saved on an
            // earlier run keeps SetUtm from replacing it.
            utm = PlayerPrefs.GetString("ALLATRO.Sdk.Tracking_Utm", string.Empty);
            NativeHelper.GetUtm(this);
        }

        private void TryGetDeviceToken(string oneSignalAppId)
        {
            string cachedDeviceToken = PlayerPrefs.GetString("ALLATRO.Sdk.Tracking_DeviceToken", string.Empty);

            if (!string.IsNullOrEmpty(cachedDeviceToken))
            {
                deviceToken = cachedDeviceToken;
            }
            else
            {
                // Without a cached token, the device id stands in until Firebase delivers a real
                // token.
                deviceToken = DeviceInfoUtils.GetDeviceId();
            }

            // Every later token delivery replaces the field, the cache and the native copy; null
            // or empty tokens are ignored.
            FirebaseMessaging.TokenReceived += (object sender, TokenReceivedEventArgs tokenParam) =>
            {
                if (tokenParam != null && !string.IsNullOrEmpty(tokenParam.Token))
                {
                    deviceToken = tokenParam.Token;
                    PlayerPrefs.SetString("ALLATRO.Sdk.Tracking_DeviceToken", tokenParam.Token);
                    NativeHelper.CacheDeviceToken(tokenParam.Token);
                }
            };
        }

        private void TryGetAdsId()
        {
            string cachedAdsId = PlayerPrefs.GetString("ALLATRO.Sdk.Tracking_AdsId", string.Empty);
            if (!string.IsNullOrEmpty(cachedAdsId))
            {
                adsId = cachedAdsId;
            } 
            else 
            {
                adsId = DeviceInfoUtils.GetDeviceId();
            }

            // The callback may arrive later; a non-empty id overwrites the fallback and is cached
            // for the next run.
            DeviceInfoUtils.StartGetAdsId((string id) =>
            {
                if (!string.IsNullOrEmpty(id))
                {
                    adsId = id;
                    PlayerPrefs.SetString("ALLATRO.Sdk.Tracking_AdsId", id);
                    NativeHelper.CacheAdsId(adsId);
                }
            });
        }

        public void SetUtm(string urlReceived)
        {
            if (!string.IsNullOrEmpty(urlReceived))
            {
                // Example: "x?cookie=abc" splits into "x?" and "abc", and the last piece becomes
                // the UTM. A string without "cookie=" yields one piece, so the whole string is
                // used.
                string[] split = urlReceived.Split(new string[] { "cookie=" }, System.StringSplitOptions.None);
                if (split.Length > 0)
                {
                    string receiveUtm = split[split.Length - 1];
                    if (string.IsNullOrEmpty(utm))
                    {
                        // The literal strings undefined and null are rejected.
                        if (receiveUtm != "undefined" && receiveUtm != "null")
                        {
                            SaveUtm(receiveUtm);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Unlike SetUtm, this overwrites any stored UTM; only empty input is ignored.
        /// </summary>
        public void SaveUtm(string newUtm)
        {
            if (!string.IsNullOrEmpty(newUtm))
            {
                utm = newUtm;
                PlayerPrefs.SetString("ALLATRO.Sdk.Tracking_Utm", newUtm);
            }
        }

        private void OnInitFacebook()
        {
            // Checked again because this also runs from the FB.Init callback.
            if (FB.IsInitialized)
            {
                FB.ActivateApp();
                FB.GetAppLink((IAppLinkResult result) =>
                {
                    if (!string.IsNullOrEmpty(result.Url) && string.IsNullOrEmpty(utm))
                    {
                        // The whole app-link URL is stored, without the cookie extraction that
                        // SetUtm applies.
                        SaveUtm(result.Url);
                    }
                });
            }
        }
    }
}
