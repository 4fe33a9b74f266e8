/*
 * Fans each analytics call out to a list of IAnalyticsHelper instances while implementing the same
 * interface itself, so G2Tracker can treat it as a single helper. Helpers run in list order. Each
 * call is wrapped in its own try/catch, so an exception from one helper is discarded and the
 * remaining helpers still receive the call.
 */
using System.Collections.Generic;

namespace ALLATRO.Sdk.Services.Tracking
{
    public class AnalyticsController : IAnalyticsHelper
    {
        /// <summary>
        /// Created empty by the constructor; with no entries, every method returns without doing
        /// anything.
        /// </summary>
        private List<IAnalyticsHelper> analyticsHelpers;

        public AnalyticsController()
        {
            analyticsHelpers = new List<IAnalyticsHelper>();
        }

        public void StartSession()
        {
            for (int i = 0; i < analyticsHelpers.Count; i++)
            {
                try
                {
                    // A failure is swallowed silently, so callers never learn that a helper
                    // failed.
                    analyticsHelpers[i].StartSession();
                }
                catch (System.Exception)
                {
                }
            }
        }

        public void StopSession()
        {
            for (int i = 0; i < analyticsHelpers.Count; i++)
            {
                try
                {
                    analyticsHelpers[i].StopSession();
                }
                catch (System.Exception)
                {
                }
            }
        }

        public void LogScreen(string screen)
        {
            for (int i = 0; i < analyticsHelpers.Count; i++)
            {
                try
                {
                    // The screen name reaches each helper unchanged.
                    analyticsHelpers[i].LogScreen(screen);
                }
                catch (System.Exception)
                {
                }
            }
        }

        /// <summary>
        /// The value argument is forwarded to every helper with the event.
        /// </summary>
        public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value = 0)
        {
            for (int i = 0; i < analyticsHelpers.Count; i++)
            {
                try
                {
                    analyticsHelpers[i].LogEvent(eventCategory, eventAction, eventLabel, value);
                }
                catch (System.Exception)
                {
                }
            }
        }

        public void LogTransaction(string transactionId, string store, float revenue, string currencyCode)
        {
            for (int i = 0; i < analyticsHelpers.Count; i++)
            {
                try
                {
                    // Revenue stays a float here; G2Tracker truncates it only for its own server
                    // event.
                    analyticsHelpers[i].LogTransaction(transactionId, store, revenue, currencyCode);
                }
                catch (System.Exception)
                {
                }
            }
        }
    }
}
