/// <summary>
/// Game event with no fields; it signals listeners only by being raised.
/// </summary>
public class ShowBoosterEvent : GameEvent {
    
}
