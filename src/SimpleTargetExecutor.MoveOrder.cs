/// <summary>
/// The part of SimpleTargetExecutor that ITargetExecutor asks for and simple targets do not need.
/// </summary>
public partial class SimpleTargetExecutor
{
    /// <summary>
    /// Simple targets have no order queue, so there is nothing to move.
    /// </summary>
    public void StartMoveOrder()
    {
    }
}
