/// <summary>
/// Reward values an ad reports; FAIL means the player is not rewarded.
/// </summary>
public enum AdConfigReward
{
    FAIL = 0,
    SUCCESS = 1
}
