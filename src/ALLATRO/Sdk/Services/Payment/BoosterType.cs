namespace ALLATRO.Sdk.Services.Payment
{
    /// <summary>
    /// Boosters a store product grants. The value is the PlayerDataManager booster index, i.e. an
    /// index into MasterChief.BoosterType's declared order.
    /// </summary>
    public enum BoosterType
    {
        BOOSTER_1 = 1,
        BOOSTER_2 = 2,
        BOOSTER_3 = 3,
        BOOSTER_4 = 4,
        BOOSTER_5 = 5
    }
}
