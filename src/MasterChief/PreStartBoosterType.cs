namespace MasterChief
{
    /// <summary>
    /// Booster a level grants before play; indexes the booster sprite arrays and is shown by name.
    /// </summary>
    public enum PreStartBoosterType
    {
        None = 0,
        Candy7mau = 1,
        candyboc = 2,
        candySoc = 3
    }
}
