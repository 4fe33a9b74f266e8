/// <summary>
/// Marks a special slot (conveyor, topping collector, teleport).
/// </summary>
public interface ISpecialSlot
{
}
