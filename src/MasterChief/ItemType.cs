namespace MasterChief
{
    /// <summary>
    /// The six plain chip families, numbered like their ChipType colours (1-6).
    /// </summary>
    public enum ItemType
    {
        Cheese = 1,
        Chocolate = 2,
        Egg = 3,
        Water = 4,
        Milk = 5,
        Flour = 6
    }
}
