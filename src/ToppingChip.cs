using MasterChief;

/// <summary>
/// A topping (chip type 26): it falls like a chip, matches with nothing and is collected at the
/// bottom row or a collector slot.
/// </summary>
public class ToppingChip : Chip
{
    public override ChipCategory GetChipCategory()
    {
        return ChipCategory.Topping;
    }
}
