namespace MasterChief
{
    /// <summary>
    /// Obstacle item type of the level data (layer 0); indexes ObjectPooler.obstacleList.
    /// </summary>
    public enum ObstacleType
    {
        Empty = 0
    }
}
