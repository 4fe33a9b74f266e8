namespace MasterChief
{
    /// <summary>
    /// Scene build indices. Home is the main menu.
    /// </summary>
    public enum ScenesID
    {
        Loading = 1,
        MainMenu = 2,
        Home = MainMenu,
        GameView = 4,
        GamePlay = 5
    }
}
