namespace ALLATRO.Sdk.Services.Ads
{
    /// <summary>
    /// The promo image for bundleId could not be loaded.
    /// </summary>
    public delegate void OnImageFailedToLoad(string bundleId);
}
