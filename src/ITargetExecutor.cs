/// <summary>
/// Level-goal logic that TargetController delegates to (simple targets, orders or score).
/// </summary>
public interface ITargetExecutor
{
    /// <summary>
    /// Sets up the goal views for the level.
    /// </summary>
    void Init();

    /// <summary>
    /// Counts count items of itemType against targets of targetType.
    /// </summary>
    void UpdateTarget(byte targetType, byte itemType, int count);

    /// <summary>
    /// Starts the order queue moving (order stages only).
    /// </summary>
    void StartMoveOrder();

    /// <summary>
    /// Releases what Init made.
    /// </summary>
    void Destroy();
}
