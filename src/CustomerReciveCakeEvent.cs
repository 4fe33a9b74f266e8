/// <summary>
/// Game event with no fields; being raised is its only signal.
/// </summary>
public class CustomerReciveCakeEvent : GameEvent
{
   
}
