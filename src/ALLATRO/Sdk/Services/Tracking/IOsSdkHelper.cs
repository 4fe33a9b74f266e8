/*
 * Static wrappers around native functions linked into the iOS app binary. The "__Internal" name
 * makes Unity's P/Invoke resolve them within the process itself instead of in a separate library.
 * Each public method forwards its arguments unchanged and returns the native result. On platforms
 * without these statically linked symbols, the calls find no entry point.
 */
using System.Runtime.InteropServices;

namespace ALLATRO.Sdk.Services.Tracking
{
    public class IOsSdkHelper
    {
        [DllImport("__Internal")]
        private static extern void initG2Sdk(string clientId, string gameObjectName, string methodName);

        [DllImport("__Internal")]
        private static extern void getDeepLink(string apiUrl);

        /// <summary>
        /// Takes three values; manufacturer is not among them.
        /// </summary>
        [DllImport("__Internal")]
        private static extern void cacheData(string deviceModel, string operatingSystemVersion, string gameVersion);

        [DllImport("__Internal")]
        private static extern void cacheAdsId(string adsId);

        [DllImport("__Internal")]
        private static extern void cacheDeviceToken(string deviceToken);

        [DllImport("__Internal")]
        private static extern bool isStartFromNotification();

        /// <summary>
        /// Returned as a string, which G2Tracker sends unchanged as the time field.
        /// </summary>
        [DllImport("__Internal")]
        private static extern string getNotificationTime();

        /// <summary>
        /// Its value is sent as noticeId in the notification-click event.
        /// </summary>
        [DllImport("__Internal")]
        private static extern string getNoticeId();

        public static void Init(string clientId, string gameObjectName, string methodName)
        {
            initG2Sdk(clientId, gameObjectName, methodName);
        }

        public static void CacheData(string deviceModel, string operatingSystemVersion, string gameVersion)
        {
            cacheData(deviceModel, operatingSystemVersion, gameVersion);
        }

        public static void CacheAdsId(string adsId)
        {
            cacheAdsId(adsId);
        }

        public static void CacheDeviceToken(string deviceToken)
        {
            cacheDeviceToken(deviceToken);
        }

        public static void GetDeepLink(string apiUrl)
        {
            getDeepLink(apiUrl);
        }

        public static bool IsStartFromNotification()
        {
            return isStartFromNotification();
        }

        public static string GetNotificationTime()
        {
            return getNotificationTime();
        }

        public static string GetNoticeId()
        {
            return getNoticeId();
        }
    }
}
