using UnityEngine;

namespace ALLATRO.Sdk.Services.Tracking
{
    /// <summary>
    /// Tracking helpers.
    /// </summary>
    public static class Utils
    {
        /// <summary>
        /// The server's device type for the running platform.
        /// </summary>
        public static DeviceType GetDeviceType()
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                return DeviceType.ANDROID;
            }
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                return DeviceType.IOS;
            }
            return DeviceType.OTHER;
        }
    }
}
