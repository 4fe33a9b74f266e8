namespace ALLATRO.Sdk.Services.Interfaces
{
    /// <summary>
    /// A service that registers itself with SdkManager.
    /// </summary>
    public interface IG2Service
    {
    }
}
