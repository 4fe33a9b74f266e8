/*
 * Base for special board cells, holding the target slot and the start and end flags that conveyors
 * use. Destroy does nothing, and Execute yields once.
 */
using System.Collections;

public class SpecialSlot : Item, ISpecialSlot
{
    public Slot SlotTarget;
    public bool IsStartConveyor;
    public bool IsEndConveyor;

    public MasterChief.TYPE_SLOT_SPECIAL typeSlotSpecial = MasterChief.TYPE_SLOT_SPECIAL.CONVEYOR_RIGHT;
    public override void Destroy(bool isCalculateScore = false, bool destroyBySpecialItem = false)
    {
    }

    public virtual IEnumerator Execute(Slot slot)
    {
        yield return 0;
    }
    
}
