namespace MasterChief
{
    /// <summary>
    /// Key of the tutorial text, the 1-based level number.
    /// </summary>
    public enum LevelTutorial
    {
        Level1 = 1
    }
}
