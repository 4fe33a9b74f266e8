namespace ALLATRO.Sdk.Services.Manager
{
    /// <summary>
    /// Shared SDK definitions.
    /// </summary>
    public class SDKDefine
    {
        /// <summary>
        /// Banner positions; the int is what AdManager.HideBanner takes.
        /// </summary>
        public enum BannerAlign
        {
            Top = 0,
            Bottom = 1
        }
    }
}
