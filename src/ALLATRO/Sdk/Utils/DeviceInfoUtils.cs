using System;
using UnityEngine;

namespace ALLATRO.Sdk.Utils
{
    /// <summary>
    /// Device facts read from the engine for tracking.
    /// </summary>
    public static class DeviceInfoUtils
    {
        /// <summary>
        /// The device's unique id.
        /// </summary>
        public static string GetDeviceId()
        {
            return SystemInfo.deviceUniqueIdentifier;
        }

        /// <summary>
        /// Maker of the device: "Apple" on iOS, elsewhere the first word of the model name
        /// ("samsung SM-G960F" gives "samsung").
        /// </summary>
        public static string GetDeviceManufacturer()
        {
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                return "Apple";
            }
            string model = SystemInfo.deviceModel ?? string.Empty;
            int space = model.IndexOf(' ');
            return space > 0 ? model.Substring(0, space) : model;
        }

        /// <summary>
        /// Operating system name: "Android", "iOS", or the engine's description elsewhere.
        /// </summary>
        public static string GetOperatingSystem()
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                return "Android";
            }
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                return "iOS";
            }
            return SystemInfo.operatingSystem;
        }

        /// <summary>
        /// Operating system description as the engine reports it.
        /// </summary>
        public static string GetOperatingSystemVersion()
        {
            return SystemInfo.operatingSystem;
        }

        /// <summary>
        /// Asks for the advertising id; callback gets it, or an empty string when the platform has
        /// none or tracking is limited.
        /// </summary>
        public static void StartGetAdsId(Action<string> callback)
        {
            bool supported = Application.RequestAdvertisingIdentifierAsync((string advertisingId, bool trackingEnabled, string error) =>
            {
                callback(trackingEnabled && string.IsNullOrEmpty(error) ? advertisingId : string.Empty);
            });
            if (!supported)
            {
                callback(string.Empty);
            }
        }
    }
}
