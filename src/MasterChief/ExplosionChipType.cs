namespace MasterChief
{
    /// <summary>
    /// Plain chip explosion; cast from the chip's item type, so numbered like ChipType 0-6; indexes
    /// ObjectPooler.explosionChipSimpleList.
    /// </summary>
    public enum ExplosionChipType
    {
        None = 0,
        Yellow = 1,
        Brown = 2,
        Orange = 3,
        Blue = 4,
        White = 5,
        Red = 6
    }
}
