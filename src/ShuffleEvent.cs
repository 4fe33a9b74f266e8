/// <summary>
/// Transition ids out of the Shuffle state.
/// </summary>
public enum ShuffleEvent
{
    ToWaitingForUser = 1
}
