/// <summary>
/// Payload-free game event; listeners respond to its type alone.
/// </summary>
public class ShowAniYearEvent : GameEvent
{
}
