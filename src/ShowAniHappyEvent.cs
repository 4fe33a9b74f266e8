/// <summary>
/// Empty game event; being raised is its entire signal.
/// </summary>
public class ShowAniHappyEvent : GameEvent
{
   
}
