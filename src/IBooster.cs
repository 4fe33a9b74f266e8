/// <summary>
/// A booster that acts on one slot.
/// </summary>
public interface IBooster
{
    /// <summary>
    /// Applies the booster to slot.
    /// </summary>
    void ExecuteBooster(Slot slot);
}
