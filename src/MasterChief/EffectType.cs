namespace MasterChief
{
    /// <summary>
    /// Effect prefab; indexes ObjectPooler.effectList.
    /// </summary>
    public enum EffectType
    {
        BonusEffect = 0,
        Teeth = 1,
        Monster = 2
    }
}
