/*
 * GAHelper fulfils IAnalyticsHelper with empty bodies, so calls to it return without effect.
 * GATrackingModel describes one hit as JSON. JsonProperty renames each field, and the defaults are
 * empty strings, zero and the event hit type.
 */
using Newtonsoft.Json;

namespace ALLATRO.Sdk.Services.Tracking
{
    public class GAHelper : IAnalyticsHelper
    {
        public GAHelper()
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

    public class GATrackingModel
    {
        [JsonProperty("gaTrackingId")]
        public string trackingId = string.Empty;

        [JsonProperty("gaClientId")]
        public string clientId = string.Empty;

        /// <summary>
        /// A new model describes an event hit unless hitType is changed.
        /// </summary>
        [JsonProperty("hitType")]
        public string hitType = "event";

        [JsonProperty("category")]
        public string category = string.Empty;

        [JsonProperty("action")]
        public string action = string.Empty;

        [JsonProperty("label")]
        public string label = string.Empty;

        [JsonProperty("value")]
        public long value = 0;
    }
}
