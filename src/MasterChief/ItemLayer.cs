namespace MasterChief
{
    /// <summary>
    /// Layer key of SlotInfo.itemList and ItemInfo.layer.
    /// </summary>
    public enum ItemLayer
    {
        Obstacle = 0,
        Chip = 1,
        Block = 2,
        ChipBlock = 3,
        SpecialSlot = 4
    }
}
