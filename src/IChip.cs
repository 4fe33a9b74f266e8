/// <summary>
/// Marks a board chip.
/// </summary>
public interface IChip
{
}
