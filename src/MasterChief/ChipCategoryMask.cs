using System;

namespace MasterChief
{
    /// <summary>
    /// Set of chip categories: bit n stands for ChipCategory n.
    /// </summary>
    [Flags]
    public enum ChipCategoryMask
    {
        SimpleChipMask = 1 << (int)ChipCategory.SimpleChip,
        SpeicialChipMask = 1 << (int)ChipCategory.SpeicialChip
    }
}
