namespace ALLATRO.Sdk.Services.Tracking
{
    /// <summary>
    /// Device platform as the tracking server numbers it (the same order as ServerStore).
    /// </summary>
    public enum DeviceType
    {
        ANDROID = 0,
        IOS = 1,
        OTHER = 2
    }
}
