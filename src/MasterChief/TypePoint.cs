namespace MasterChief
{
    /// <summary>
    /// Score popup kind; indexes ItemScore.objScores.
    /// </summary>
    public enum TypePoint
    {
        SimpleChipPoint = 0,
        ToppingPoint = 1,
        Enemy1Point = 2,
        Enemy2Point = 3,
        Enemy3Point = 4,
        Enemy4Point = 5
    }
}
