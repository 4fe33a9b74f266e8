/*
 * Fulfils the IAnalyticsHelper contract with empty method bodies, so calls routed here return
 * without effect.
 */
using System.Text.RegularExpressions;

namespace ALLATRO.Sdk.Services.Tracking
{
    public class FirebaseAnalyticsHelper : IAnalyticsHelper
    {
        /// <summary>
        /// Matches any single character that is not an ASCII letter or digit.
        /// </summary>
        private Regex regex = new Regex("[^a-zA-Z0-9]");

        public FirebaseAnalyticsHelper()
        {

        }

        public void StartSession()
        {
        }

        public void StopSession()
        {
        }

        public void LogScreen(string screen)
        {
        }

        public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value = 0)
        {
        }

        public void LogTransaction(string transactionId, string store, float revenue, string currencyCode)
        {
        }
    }
}
