namespace MasterChief
{
    /// <summary>
    /// Level limit: moves or time.
    /// </summary>
    public enum GameMode
    {
        Move = 0,
        Time = 1
    }
}
