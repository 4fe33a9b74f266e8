namespace MasterChief
{
    /// <summary>
    /// Target type a booster reports; NormalItem is TargetType.Chip.
    /// </summary>
    public enum TypeTarget
    {
        NormalItem = 1
    }
}
