/// <summary>
/// Game event carrying a single byte Type value to its listeners.
/// </summary>
public class CompletedMoveTarget : GameEvent
{
    public byte Type {
        get;set;
    }
}
