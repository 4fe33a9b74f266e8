/// <summary>
/// Payload-free game event; listeners act on its type alone.
/// </summary>
public class CurrentCustomerMoveEvent: GameEvent
{
  
}
