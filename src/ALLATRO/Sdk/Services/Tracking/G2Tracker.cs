/*
 * Front end of the tracking service. Each public log call goes first to an AnalyticsController,
 * then to the tracking endpoint through RequestHelper as a JSON body built from the event plus
 * device and account data. The constructor builds DeviceInfo, AccountInfo, RequestHelper and the
 * controller, so cached device and account values are loaded before any event. StartSession lets
 * DeviceInfo.Init pick up a UTM from the Facebook app link for later events. LogOpenAppEvent also
 * reports a notification-started launch to a separate endpoint.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using UnityEngine;

namespace ALLATRO.Sdk.Services.Tracking
{
    public class G2Tracker
    {
        private string clientId;
        private DeviceInfo deviceInfo;
        private AccountInfo accountInfo;
        private RequestHelper requestHelper;
        private IAnalyticsHelper analyticsController;

        public G2Tracker(string clientId, string oneSignalAppId, string version, bool isSandbox)
        {
            this.clientId = clientId;
            deviceInfo = new DeviceInfo(oneSignalAppId, isSandbox, version);
            accountInfo = new AccountInfo();
            requestHelper = new RequestHelper(clientId, isSandbox);
            analyticsController = new AnalyticsController();
        }

        public void StartSession()
        {
            analyticsController.StartSession();
            deviceInfo.Init();
        }

        public void StopSession()
        {
            analyticsController.StopSession();
            // The category is "Close " followed by the OS name, with OS version and resolution as
            // action and label.
            LogEvent(ActivityType.CLOSE_APP, "Close " + deviceInfo.operatingSystem, deviceInfo.operatingSystemVersion, deviceInfo.screenResolution);
        }

        public void SetAccount(string accountName, long accountId)
        {
            accountInfo.SaveAccount(accountName, accountId);
        }

        public void LogScreen(string screen)
        {
            analyticsController.LogScreen(screen);
            // Only the category "Screen " plus the name reaches the server; the empty action and
            // label matter only to the helpers.
            LogEvent(ActivityType.OTHER, "Screen " + screen, string.Empty, string.Empty);
        }

        public void LogOpenAppEvent()
        {
            // Stored count of opens; 0 means this is the first launch seen on this install.
            int numberOpen = PlayerPrefs.GetInt(Constants.NUMBER_OPEN_KEY, 0);
            if (numberOpen == 0)
            {
                numberOpen = 1;
                // First launch: the count becomes 1 and FIRST_OPEN is sent with amount 0.
                LogEvent(ActivityType.FIRST_OPEN, "First open " + deviceInfo.operatingSystem, deviceInfo.operatingSystemVersion, deviceInfo.screenResolution);
            }
            else
            {
                numberOpen++;
                // Later launches: a stored 4 becomes 5, and OPEN_APP carries 5 as its amount.
                LogEvent(ActivityType.OPEN_APP, "Open " + deviceInfo.operatingSystem, deviceInfo.operatingSystemVersion, deviceInfo.screenResolution, numberOpen);
            }
            PlayerPrefs.SetInt(Constants.NUMBER_OPEN_KEY, numberOpen);

            // INSTALLED is sent on every call, not only the first, and without account fields.
            LogEvent(ActivityType.INSTALLED, "Install " + deviceInfo.operatingSystem, deviceInfo.operatingSystemVersion, deviceInfo.screenResolution);

            // Runs last, after the open events have been sent.
            HandleOnStartFromNotification();
        }

        public void LogLoginEvent(AuthenticationProvider provider, string eventAction, string eventLabel)
        {
            // Providers with no case of their own fall back to LOGIN_MIRALIO.
            ActivityType actitvityType = ActivityType.LOGIN_MIRALIO;

            switch (provider)
            {
                case AuthenticationProvider.GOOGLE:
                    actitvityType = ActivityType.LOGIN_GOOGLE;
                    break;
                case AuthenticationProvider.GAME_CENTER:
                    actitvityType = ActivityType.LOGIN_MIRALIO;
                    break;
                case AuthenticationProvider.FACEBOOK:
                    actitvityType = ActivityType.LOGIN_FB;
                    break;
                case AuthenticationProvider.SYSTEM:
                    actitvityType = ActivityType.LOGIN_MIRALIO;
                    break;
            }

            // The category is "Login " plus the enum name, for example "Login FACEBOOK".
            LogEvent(actitvityType, "Login " + provider, eventAction, eventLabel);
        }

        public void LogPaymentEvent(string transactionId, string store, float revenue, string currencyCode)
        {
            analyticsController.LogTransaction(transactionId, store, revenue, currencyCode);
            // The cast truncates toward zero, so revenue 9.99 sends amount 9; the helpers got the
            // exact float through LogTransaction above.
            LogEvent(ActivityType.OTHER, Constants.PAYMENT_TYPE_EXTEND, (long)revenue);
        }

        /// <summary>
        /// The helpers get action and label, but the server payload keeps only the category (as
        /// activityTypeExtend) and the value.
        /// </summary>
        public void LogEvent(ActivityType activityType, string eventCategory, string eventAction, string eventLabel, long value = 0)
        {
            analyticsController.LogEvent(eventCategory, eventAction, eventLabel, value);
            LogEvent(activityType, eventCategory, value);
        }

        private void LogEvent(ActivityType activityType, string activityTypeExtend, long value)
        {
            Dictionary<string, object> rawDictionary = new Dictionary<string, object>();
            rawDictionary.Add("activityType", (int)activityType);
            rawDictionary.Add("activityTypeExtend", activityTypeExtend);
            rawDictionary.Add("amount", value);
            // INSTALLED events omit accountName and accountId; all other events carry whatever
            // AccountInfo holds at send time.
            if (activityType != ActivityType.INSTALLED)
            {
                rawDictionary.Add("accountName", accountInfo.accountName);
                rawDictionary.Add("accountId", accountInfo.accountId.ToString());
            }
            rawDictionary.Add("manufacture", deviceInfo.manufacturer);
            rawDictionary.Add("modelName", deviceInfo.deviceModel);
            rawDictionary.Add("operatingSystem", deviceInfo.operatingSystem);
            rawDictionary.Add("operatingSystemVersion", deviceInfo.operatingSystemVersion);
            rawDictionary.Add("utm", deviceInfo.utm);
            rawDictionary.Add("clientId", clientId);
            rawDictionary.Add("deviceType", (int)deviceInfo.deviceType);
            rawDictionary.Add("deviceToken", deviceInfo.deviceToken);
            rawDictionary.Add("adsId", deviceInfo.adsId);
            rawDictionary.Add("version", deviceInfo.gameVersion);
            rawDictionary.Add("screenResolution", deviceInfo.screenResolution);

            // Serialized per event, so a UTM or token that arrives later shows up only in later
            // events.
            string rawData = JsonConvert.SerializeObject(rawDictionary);
            requestHelper.MakeApiCall(rawData);
        }

        private void HandleOnStartFromNotification()
        {
            // Only a launch that the native layer reports as started from a notification sends
            // this event.
            if (NativeHelper.IsStartFromNotification())
            {
                string timestamp = NativeHelper.GetNotificationTime();
                string noticeId = NativeHelper.GetNoticeId();

                Dictionary<string, object> rawDictionary = new Dictionary<string, object>();
                rawDictionary.Add("accountName", accountInfo.accountName);
                rawDictionary.Add("accountId", accountInfo.accountId.ToString());
                rawDictionary.Add("manufacture", deviceInfo.manufacturer);
                rawDictionary.Add("modelName", deviceInfo.deviceModel);
                rawDictionary.Add("operatingSystem", deviceInfo.operatingSystem);
                rawDictionary.Add("operatingSystemVersion", deviceInfo.operatingSystemVersion);
                rawDictionary.Add("clientId", clientId);
                rawDictionary.Add("deviceType", (int)deviceInfo.deviceType);
                rawDictionary.Add("deviceToken", deviceInfo.deviceToken);
                rawDictionary.Add("adsId", deviceInfo.adsId);
                // Unlike the activity payload, this one uses the gameVersion and sdkVersion keys
                // and omits utm, amount and screenResolution.
                rawDictionary.Add("gameVersion", deviceInfo.gameVersion);
                rawDictionary.Add("sdkVersion", Constants.SDK_VERSION);
                rawDictionary.Add("time", timestamp);
                rawDictionary.Add("noticeId", noticeId);
                rawDictionary.Add("type", Constants.NOTIFICATION_CLICKED);

                string rawData = JsonConvert.SerializeObject(rawDictionary);
                requestHelper.MakeNotificationEventCall(rawData);
            }
        }

        public void OnReceiveUtmFromiOSNative(string urlReceived)
        {
            // SetUtm keeps only the part after the last "cookie=", and only when no UTM is stored
            // yet.
            deviceInfo.SetUtm(urlReceived);
        }
    }
}
