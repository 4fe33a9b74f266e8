namespace MasterChief
{
    /// <summary>
    /// Saved state of a map chest.
    /// </summary>
    public enum ChestStage
    {
        NotUnlocked = 1,
        Unlocked = 2,
        Claimed = 3
    }
}
