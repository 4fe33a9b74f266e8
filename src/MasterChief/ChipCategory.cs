namespace MasterChief
{
    /// <summary>
    /// Kind of chip. The value is stored in Block.chipCategoryList and used as a bit position of
    /// ChipCategoryMask.
    /// </summary>
    public enum ChipCategory
    {
        SimpleChip = 0,
        SpeicialChip = 1,
        SpecialRainbowChip = 2,
        Topping = 3,
        Enemy = 4
    }
}
