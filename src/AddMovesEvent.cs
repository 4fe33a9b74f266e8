/// <summary>
/// Game event that carries an integer count in addMoves for its listeners.
/// </summary>
public class AddMovesEvent : GameEvent
{
    public int addMoves
    {
        get; set;
    }
}
