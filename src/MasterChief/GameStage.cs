namespace MasterChief
{
    /// <summary>
    /// Level goal: targets (Normal), customer orders (Order) or a score (Score).
    /// </summary>
    public enum GameStage
    {
        Normal = 0,
        Order = 1,
        Score = 2
    }
}
