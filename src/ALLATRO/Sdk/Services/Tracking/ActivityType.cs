namespace ALLATRO.Sdk.Services.Tracking
{
    /// <summary>
    /// Activity kinds sent to the tracking server as their int.
    /// </summary>
    public enum ActivityType
    {
        OTHER = 0,
        INSTALLED = 1,
        FIRST_OPEN = 2,
        OPEN_APP = 3,
        CLOSE_APP = 4,
        LOGIN_MIRALIO = 5,
        LOGIN_FB = 6,
        LOGIN_GOOGLE = 7
    }
}
