using UnityEngine;

namespace ALLATRO.Sdk.Services.Ads
{
    /// <summary>
    /// A promo image for bundleId is ready as sprite.
    /// </summary>
    public delegate void OnImageLoaded(string bundleId, Sprite sprite);
}
