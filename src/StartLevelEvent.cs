/// <summary>
/// Empty game event; listeners react only when it is raised.
/// </summary>
public class StartLevelEvent : GameEvent
{
}
