/// <summary>
/// Transition ids out of the Execution state.
/// </summary>
public enum ExecuteEvent
{
    BackWaitForUser = 1,
    CheckOtherFunc = 2
}
