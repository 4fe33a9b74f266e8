/// <summary>
/// Special slot that adds nothing to the SpecialSlot base behavior.
/// </summary>
public class Teleport : SpecialSlot
{
    
}
