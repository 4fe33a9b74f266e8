/// <summary>
/// Game event carrying a byte ItemType and an integer Quantity together.
/// </summary>
public class UpdateTargetEvent : GameEvent
{
    public byte ItemType
    {
        get;set;
    }

    public int Quantity
    {
        get;set;
    }


}
