namespace MasterChief
{
    /// <summary>
    /// Kind of special chip: none, striped (line) or wrapped (bomb).
    /// </summary>
    public enum TypeSpecialChip
    {
        None = 0,
        SpecialStriped = 1,
        SpecialWrap = 2
    }
}
