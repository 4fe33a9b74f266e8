/// <summary>
/// A booster that breaks everything in the one slot it is given.
/// </summary>
public class OneSlotClearBooster : IBooster
{
    public OneSlotClearBooster()
    {
        
    }
    public void ExecuteBooster(Slot slot)
    {

        slot.BreakEverything(true, false);
    }
}
