namespace ALLATRO.Sdk.Services.Tracking
{
    /// <summary>
    /// One analytics back end fed by G2Tracker.
    /// </summary>
    public interface IAnalyticsHelper
    {
        /// <summary>
        /// Starts a session.
        /// </summary>
        void StartSession();

        /// <summary>
        /// Ends the session.
        /// </summary>
        void StopSession();

        /// <summary>
        /// Logs a screen view.
        /// </summary>
        void LogScreen(string screen);

        /// <summary>
        /// Logs an event with an optional value.
        /// </summary>
        void LogEvent(string eventCategory, string eventAction, string eventLabel, long value = 0);

        /// <summary>
        /// Logs a purchase transaction.
        /// </summary>
        void LogTransaction(string transactionId, string store, float revenue, string currencyCode);
    }
}
