/// <summary>
/// Transition ids out of the PreparingLevel state.
/// </summary>
public enum PreparingLevelEvent
{
    ToWaitingUser = 1,
    ToExecutionPreStartBooster = 2
}
