namespace MasterChief
{
    /// <summary>
    /// Directions a match search runs in.
    /// </summary>
    public enum FindDirection
    {
        Horizontal = 0,
        Vertical = 1,
        Both = 2
    }
}
