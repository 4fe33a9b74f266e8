/// <summary>
/// An object kept in a MemoryPool; Reset clears it when it is returned.
/// </summary>
public interface IPoolable
{
    /// <summary>
    /// Clears the object for reuse.
    /// </summary>
    void Reset();
}
