/// <summary>
/// Game event whose constructor sets IsCompleted; the flag stays settable afterwards.
/// </summary>
public class CompletedTargetEvent : GameEvent
{
    public CompletedTargetEvent(bool isComplete)
    {
        IsCompleted = isComplete;
    }

    public bool IsCompleted
    {
        get;set;
    }
}
