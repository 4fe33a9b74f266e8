using System.Collections.Generic;

/// <summary>
/// The items of one editor cell, keyed by layer (0 obstacle, 1 chip, 2 block, 3 block over chip,
/// 4 special slot).
/// </summary>
public class LevelPiece
{
    /// <summary>
    /// One placed item.
    /// </summary>
    public class Item
    {
        /// <summary>
        /// Layer, type and id of the item.
        /// </summary>
        public ItemInfo itemInfo;
    }

    /// <summary>
    /// Items of the cell by layer.
    /// </summary>
    public Dictionary<byte, Item> itemList = new Dictionary<byte, Item>();
}
