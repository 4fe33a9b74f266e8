namespace MasterChief
{
    /// <summary>
    /// Direction a chip falls in during a drop pass.
    /// </summary>
    public enum DropDirection
    {
        Bottom = 0,
        Left = 1,
        Right = 2
    }
}
