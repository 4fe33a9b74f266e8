namespace MasterChief
{
    /// <summary>
    /// Saved unlock flag per booster: declared index = BoosterType index, name = the PlayerPrefs
    /// key.
    /// </summary>
    public enum CheckUnlockBooster
    {
        UNLOCK_NONE = 0,
        UNLOCK_CLEAR_ONE_BLOCK = 1,
        UNLOCK_HAND_SWAP = 2,
        UNLOCK_TEETH = 3,
        UNLOCK_MONSTER = 4,
        UNLOCK_NONE_BOOSTER = 5
    }
}
