namespace MasterChief
{
    /// <summary>
    /// In-game booster. Declared order = value = saved index; the names are the saved keys. None
    /// means no booster is selected.
    /// </summary>
    public enum BoosterType
    {
        None = 0,
        ClearOneBlock = 1,
        HandSwap = 2,
        Teeth = 3,
        Monster = 4,
        NoneBooster = 5
    }
}
