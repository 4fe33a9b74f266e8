namespace MasterChief
{
    /// <summary>
    /// Shape of a match. Each special shape's value is the ChipType it creates, so a higher value
    /// sorts first and StraightFive (25) is the highest.
    /// </summary>
    public enum CombineShape
    {
        None = 0,
        StraightFourCheeseVer = 7,
        StraightFourChocolateVer = 8,
        StraightFourEggVer = 9,
        StraightFourWaterVer = 10,
        StraightFourMilkVer = 11,
        StraightFourFlourVer = 12,
        StraightFourCheeseHor = 13,
        StraightFourChocolateHor = 14,
        StraightFourEggHor = 15,
        StraightFourWaterHor = 16,
        StraightFourMilkHor = 17,
        StraightFourFlourHor = 18,
        TShapeCheese = 19,
        TShapeChocolate = 20,
        TShapeEgg = 21,
        TShapeWater = 22,
        TShapeMilk = 23,
        TShapeFlour = 24,
        StraightFive = 25
    }
}
