/// <summary>
/// Kind of item a store product grants (IapConfig.ItemCollect.type).
/// </summary>
public enum ItemIap
{
    Gold,
    Booster1,
    Booster2,
    Booster3,
    Booster4,
    Booster5,
    Free_Wheel,
    InfinityLives2hours,
    Lives
}
