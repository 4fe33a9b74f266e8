namespace ALLATRO.Sdk.Services.Tracking
{
    /// <summary>
    /// How the player signed in (G2Tracker.LogLoginEvent).
    /// </summary>
    public enum AuthenticationProvider
    {
        SYSTEM,
        FACEBOOK,
        GOOGLE,
        GAME_CENTER
    }
}
