namespace MasterChief
{
    /// <summary>
    /// Level gravity setting (unused by the code; chips fall down).
    /// </summary>
    public enum GravityDirection
    {
        Down = 0
    }
}
