using UnityEngine;

namespace ALLATRO.Sdk.Services.Ads
{
    /// <summary>
    /// Helpers for cross-promotion rewards (a reward for installing a promoted game).
    /// </summary>
    public static class AdHelper
    {
        private const string RECEIVED_REWARD_KEY = "ALLATRO.Sdk.Ads_ReceivedReward_";

        /// <summary>
        /// True when the reward for the promoted game bundleId was already given (PlayerPrefs
        /// flag under "ALLATRO.Sdk.Ads_ReceivedReward_" + bundleId).
        /// </summary>
        public static bool IsReceivedReward(string bundleId)
        {
            return PlayerPrefs.GetInt(RECEIVED_REWARD_KEY + bundleId, 0) == 1;
        }

        /// <summary>
        /// Reward text for the coin label, e.g. 1500 gives "+1,500".
        /// </summary>
        public static string CreateMoneyText(int reward)
        {
            return "+" + reward.ToString("N0", System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
