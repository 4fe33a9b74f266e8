/// <summary>
/// Payload-free game event; its type alone is the signal.
/// </summary>
public class UpdateUIBoosterEvent: GameEvent
{
    
}
