/// <summary>
/// Transition ids out of the WaitingUser state.
/// </summary>
public enum WaitingUserEvent
{
    ToExecution = 1,
    ToShuffle = 2
}
