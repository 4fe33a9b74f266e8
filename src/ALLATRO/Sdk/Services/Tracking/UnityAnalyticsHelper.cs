/*
 * Fulfils IAnalyticsHelper with empty method bodies, so each call returns without effect; the
 * constructor only creates an empty dictionary for custom event data.
 */
using System.Collections.Generic;

namespace ALLATRO.Sdk.Services.Tracking
{
    public class UnityAnalyticsHelper : IAnalyticsHelper
    {
        private Dictionary<string, object> customEventData;

        public UnityAnalyticsHelper()
        {
            customEventData = new Dictionary<string, object>();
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
