namespace MasterChief
{
    /// <summary>
    /// Chip type a bomb booster turns a plain chip into (a striped ChipType).
    /// </summary>
    public enum NormalItemType
    {
        Stripped = 7
    }
}
