/// <summary>
/// Game event carrying a move count in its moves property.
/// </summary>
public class UpdateMovesEvent : GameEvent
{
    

    public int moves {
        get;set;
    }
}
