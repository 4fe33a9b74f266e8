/// <summary>
/// Game event carrying no data; only its type signals listeners.
/// </summary>
public class CompletedMoveNextEvent : GameEvent
{
   
}
