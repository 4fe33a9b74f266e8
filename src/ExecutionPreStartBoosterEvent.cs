/// <summary>
/// Transition ids out of the ExecutionPreStartBooster state.
/// </summary>
public enum ExecutionPreStartBoosterEvent
{
    ToWaitingUser = 1
}
