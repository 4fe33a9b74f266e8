/// <summary>
/// One player's result at one level, as a leaderboard row (FirebaseDB.GetHighScoreAtLevel).
/// </summary>
public class UserDataFlatten
{
    /// <summary>
    /// Facebook id of the player.
    /// </summary>
    public string fbid;

    /// <summary>
    /// Display name stored with the player's cloud data.
    /// </summary>
    public string name;

    /// <summary>
    /// Level index (0-based).
    /// </summary>
    public int level;

    /// <summary>
    /// Best score at the level.
    /// </summary>
    public int score;

    /// <summary>
    /// Best stars at the level.
    /// </summary>
    public int star;
}
