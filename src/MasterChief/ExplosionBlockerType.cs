namespace MasterChief
{
    /// <summary>
    /// Block explosion; cast from the block's item type, so numbered like BlockType; indexes
    /// ObjectPooler.explosionBlockerList.
    /// </summary>
    public enum ExplosionBlockerType
    {
        None = 0,
        Explosion_Jelly = 1,
        Explosion_Ice = 2,
        Explosion_Cream = 3,
        Explosion_Brick = 4,
        Explosion_Brick2 = 5,
        Explosion_Locked = 6
    }
}
