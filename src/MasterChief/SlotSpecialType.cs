namespace MasterChief
{
    /// <summary>
    /// Special-slot item type of the level data (layer 4); indexes ObjectPooler.specialSlotList.
    /// </summary>
    public enum SlotSpecialType
    {
        ConveyorRight = 1,
        ConveyorLeft = 2,
        ConveyorTop = 3,
        ConveyorBottom = 4,
        CollectTopping = 5,
        InputTeleport = 6,
        OutputTeleport = 7
    }
}
