/*
 * On entry, shows the pre-end panel, raises a CompletedTargetEvent with false and stops the
 * gameplay background track.
 */
using Common.FSM;

public class PreGameOverAction : FSMAction
{
    public PreGameOverAction(FSMState owner) : base(owner)
    {
    }

    public override void OnEnter()
    {
        Singleton<UIController>.Instance.ShowPreEndPanel(true);
        EventManager.Instance.Raise(new CompletedTargetEvent(false));
        Singleton<AudioManager>.Instance.StopAudio(StringParameters.BGgameplay1);
    }
    
}
