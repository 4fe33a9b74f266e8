namespace MasterChief
{
    /// <summary>
    /// Chip item type; indexes ObjectPooler.chipList. 1-6 plain colours (ItemType order), +6
    /// vertical-striped, +12 horizontal-striped, +18 wrapped, 25 rainbow, 26 and up toppings, then
    /// enemies.
    /// </summary>
    public enum ChipType
    {
        None = 0,
        Yellow = 1,
        Brown = 2,
        Orange = 3,
        Blue = 4,
        White = 5,
        Red = 6,
        YellowVertical = 7,
        BrownVertical = 8,
        OrangeVertical = 9,
        BlueVertical = 10,
        WhiteVertical = 11,
        RedVertical = 12,
        YellowHorizontal = 13,
        BrownHorizontal = 14,
        OrangeHorizontal = 15,
        BlueHorizontal = 16,
        WhiteHorizontal = 17,
        RedHorizontal = 18,
        YellowWrapped = 19,
        BrownWrapped = 20,
        OrangeWrapped = 21,
        BlueWrapped = 22,
        WhiteWrapped = 23,
        RedWrapped = 24,
        SevenColor = 25,
        Topping8 = 26,
        Enemy1 = 27,
        Enemy2 = 28,
        Enemy3 = 29,
        Enemy4 = 30
    }
}
