namespace MasterChief
{
    /// <summary>
    /// State of an enemy chip.
    /// </summary>
    public enum EnemyState
    {
        Normal = 0,
        Stunned = 1
    }
}
