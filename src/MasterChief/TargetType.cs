namespace MasterChief
{
    /// <summary>
    /// LevelTarget.Type: collect chips (1), remove blocks (2), destroy enemies (3); the upper-case
    /// names are aliases.
    /// </summary>
    public enum TargetType
    {
        Chip = 1,
        Block = 2,
        Enemy = 3,
        COLLECT = Chip,
        REMOVE_CHIP = Block,
        DESTROY_ENEMY = Enemy
    }
}
