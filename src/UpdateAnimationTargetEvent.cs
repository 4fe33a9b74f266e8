/// <summary>
/// Game event carrying a float PercentCake value to its listeners.
/// </summary>
public class UpdateAnimationTargetEvent:GameEvent
{
    public float PercentCake
    {
        get;set;
    }
}
