/// <summary>
/// Empty game event; listeners respond only to it being raised.
/// </summary>
public class CompleteMoveCurEvent : GameEvent
{
  
}
