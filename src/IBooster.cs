/// <summary>
/// Marks a booster that acts on one slot.
/// </summary>
public interface IBooster
{
}
