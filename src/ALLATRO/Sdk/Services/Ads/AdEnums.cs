namespace ALLATRO.Sdk.Services.Ads
{
    /// <summary>
    /// Enums of the ads and cross-promotion parts.
    /// </summary>
    public class AdEnums
    {
        /// <summary>
        /// Kind of promo image; each is cached under its own file name.
        /// </summary>
        public enum ImageType
        {
            MORE_GAME_BACKGROUND,
            MORE_GAME_ICON,
            POPUP,
            BUBBLE
        }
    }
}
