namespace ALLATRO.Sdk.Constant
{
    /// <summary>
    /// Banner positions, with the same numbers as SDKDefine.BannerAlign.
    /// </summary>
    public enum AdPosition
    {
        TOP = 0,
        BOTTOM = 1
    }
}
