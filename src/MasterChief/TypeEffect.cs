namespace MasterChief
{
    /// <summary>
    /// Booster effect; equal to the matching EffectType value.
    /// </summary>
    public enum TypeEffect
    {
        BoosterTeeth = EffectType.Teeth,
        BoosterMonster = EffectType.Monster
    }
}
