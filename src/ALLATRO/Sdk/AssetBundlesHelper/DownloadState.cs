namespace ALLATRO.Sdk.AssetBundlesHelper
{
    /// <summary>
    /// Progress of an asset bundle download.
    /// </summary>
    public enum DownloadState
    {
        NOT_START,
        DOWNLOADING,
        COMPLETED,
        FAILED
    }
}
