/*
 * CollectTopping runs the base SpecialSlot execution unchanged for a slot.
 */
using System.Collections;

public class CollectTopping : SpecialSlot
{
    #region Methods
    public override IEnumerator Execute(Slot slot)
    {
        return base.Execute(slot);
    }
    #endregion
}
