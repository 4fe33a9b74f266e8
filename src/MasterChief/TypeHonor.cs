namespace MasterChief
{
    /// <summary>
    /// Praise shown after a big turn; the index of its threshold in GameConfig.listScoreHonor and
    /// of ObjectPooler.listEffHonor.
    /// </summary>
    public enum TypeHonor
    {
        Great = 0,
        Excellent = 1,
        Wonderful = 2,
        Fantastic = 3,
        Awesome = 4,
        Incredible = 5
    }
}
