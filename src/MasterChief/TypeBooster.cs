namespace MasterChief
{
    /// <summary>
    /// Another name for BoosterType values used by some callers.
    /// </summary>
    public static class TypeBooster
    {
        /// <summary>
        /// No booster selected.
        /// </summary>
        public const BoosterType None = BoosterType.None;
    }
}
