/// <summary>
/// Payload-free game event; raising it is the whole message to listeners.
/// </summary>
public class ChangeTextTutLevel9Event: GameEvent
{
   
}
