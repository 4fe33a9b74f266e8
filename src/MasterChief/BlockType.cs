namespace MasterChief
{
    /// <summary>
    /// Block item type; indexes ObjectPooler.blockList. 3 (Cream) is the collected block, 6 a
    /// locked cell that counts as Cream.
    /// </summary>
    public enum BlockType
    {
        None = 0,
        Jelly = 1,
        Ice = 2,
        Cream = 3,
        Brick = 4,
        Brick2 = 5,
        Locked = 6
    }
}
