/// <summary>
/// Game event without fields; its type alone is what listeners receive.
/// </summary>
public class CharTakeCakeEvent : GameEvent
{
   
}
