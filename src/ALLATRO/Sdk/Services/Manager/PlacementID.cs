namespace ALLATRO.Sdk.Services.Manager
{
    /// <summary>
    /// Ad placement ids passed to AdManager; REWARDED_VIDEO (5) pays a reward when watched to the
    /// end.
    /// </summary>
    public static class PlacementID
    {
        /// <summary>
        /// Interstitial shown after a level ends.
        /// </summary>
        public const int LEVEL_COMPLETE = 1;

        /// <summary>
        /// Rewarded video (wheel spin, free booster, extra moves).
        /// </summary>
        public const int REWARDED_VIDEO = 5;
    }
}
