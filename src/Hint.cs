/*
 * Pooled holder for the three chips of one possible match; an empty list means no pattern was
 * found.
 */
using System.Collections.Generic;

public class Hint : IPoolable
{
    public List<Item> ItemList
    {
        get;
        set;
    }

    public Hint()
    {
        ItemList = new List<Item>(3);
    }

    public void Reset()
    {
        ItemList.Clear();
    }

    public bool IsEmpty()
    {
        return ItemList.Count == 0;
    }
}
