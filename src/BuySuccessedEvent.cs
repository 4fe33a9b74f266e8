/// <summary>
/// Game event with no payload; listeners react only to its type.
/// </summary>
public class BuySuccessedEvent : GameEvent
{
   
}
