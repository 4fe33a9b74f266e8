namespace MasterChief
{
    /// <summary>
    /// Side of a slot; indexes the slot's four border renderers.
    /// </summary>
    public enum SlotBorderDirection
    {
        Top = 0,
        Bottom = 1,
        Left = 2,
        Right = 3
    }
}
