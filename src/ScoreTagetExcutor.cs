/// <summary>
/// Target executor for score stages where every call does nothing and CheckFinishAllTargets always
/// returns false, so targets never report completion.
/// </summary>
public class ScoreTagetExcutor : ITargetExecutor
{
    private TargetController targetController;

    public ScoreTagetExcutor(TargetController _targetController)
    {
        targetController = _targetController;
    }

    public void Init()
    {
    }

    public void UpdateTarget(byte targetType, byte itemType, int count)
    {
    }

    public bool CheckFinishAllTargets()
    {
        return false;
    }

    public void StartMoveOrder()
    {
    }

    public void Destroy()
    {
    }
}
