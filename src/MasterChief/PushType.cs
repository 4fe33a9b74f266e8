namespace MasterChief
{
    /// <summary>
    /// Offline push message; also the notification id. The values from THIRD to FIVE are
    /// contiguous.
    /// </summary>
    public enum PushType
    {
        THIRD_DAY_FROM_OFFLINE = 3,
        FOURTH_DAY_FROM_OFFLINE = 4,
        FIVE_DAY_FROM_OFFLINE = 5
    }
}
