namespace ALLATRO.Sdk.Services.Manager
{
    /// <summary>
    /// Kinds of service registered with SdkManager.
    /// </summary>
    public enum ServiceType
    {
        PAYMENT,
        ADS,
        TRACKING
    }
}
