namespace MasterChief
{
    /// <summary>
    /// Scene build indices used by the back-button handling; PIG_FARM is a scene this build does
    /// not have.
    /// </summary>
    public enum SceneBuilds
    {
        MAIN_MENU = 2,
        LEVEL_SELECTION = 4,
        LEVEL_PLAYING = 5,
        PIG_FARM = 6
    }
}
