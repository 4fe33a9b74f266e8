/// <summary>
/// Transition ids out of the PreGameOver state.
/// </summary>
public enum PrevGameOverEvent
{
    BackWaitForUser = 1,
    GameOver = 2
}
