/// <summary>
/// Game event with no data; only its type reaches listeners.
/// </summary>
public class NextCustomerMoveEvent : GameEvent
{
   
}
