using UnityEngine;

namespace ALLATRO.Sdk.Services.Tracking
{
    /// <summary>
    /// Bridge to the native SDK part. Only the iOS player links it (IOsSdkHelper); on every other
    /// platform the calls do nothing and the getters answer "not from a notification".
    /// </summary>
    public static class NativeHelper
    {
        private static bool IsNative
        {
            get { return Application.platform == RuntimePlatform.IPhonePlayer; }
        }

        /// <summary>
        /// Hands the device fields to the native side.
        /// </summary>
        public static void CacheDataToNative(string deviceModel, string manufacturer, string operatingSystemVersion, string gameVersion)
        {
            if (IsNative)
            {
                IOsSdkHelper.CacheData(deviceModel, operatingSystemVersion, gameVersion);
            }
        }

        /// <summary>
        /// Asks the native side for the deep-link page; its answer comes back through
        /// G2Tracker.OnReceiveUtmFromiOSNative.
        /// </summary>
        public static void GetUtm(DeviceInfo deviceInfo)
        {
            if (IsNative)
            {
                IOsSdkHelper.GetDeepLink(deviceInfo.isSandbox ? Constants.GET_UTM_SANDBOX_API_URL_IOS : Constants.GET_UTM_RELEASE_API_URL_IOS);
            }
        }

        /// <summary>
        /// Hands the push token to the native side.
        /// </summary>
        public static void CacheDeviceToken(string deviceToken)
        {
            if (IsNative)
            {
                IOsSdkHelper.CacheDeviceToken(deviceToken);
            }
        }

        /// <summary>
        /// Hands the advertising id to the native side.
        /// </summary>
        public static void CacheAdsId(string adsId)
        {
            if (IsNative)
            {
                IOsSdkHelper.CacheAdsId(adsId);
            }
        }

        /// <summary>
        /// True when this launch came from tapping a notification.
        /// </summary>
        public static bool IsStartFromNotification()
        {
            return IsNative && IOsSdkHelper.IsStartFromNotification();
        }

        /// <summary>
        /// Time of the notification that started this launch, or empty.
        /// </summary>
        public static string GetNotificationTime()
        {
            return IsNative ? IOsSdkHelper.GetNotificationTime() : string.Empty;
        }

        /// <summary>
        /// Id of the notification that started this launch, or empty.
        /// </summary>
        public static string GetNoticeId()
        {
            return IsNative ? IOsSdkHelper.GetNoticeId() : string.Empty;
        }
    }
}
