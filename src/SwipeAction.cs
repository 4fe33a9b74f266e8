/*
 * Commits a swipe gesture started in WaitForInputAction. OnEnter turns the press point and the
 * last pointer position into a neighbouring target slot and checks it. It then tweens the two
 * chips into each other's places, and WaitForUserAction.FinishSwap runs when the tween ends. Any
 * failed check sends the shared input state straight back to WaitForInput.
 */
using Common.FSM;
using MasterChief;
using UnityEngine;

public class SwipeAction : FSMAction
{
    private WaitForUserAction waitForUserAction;
    private Slot tempItem;
    public SwipeAction(FSMState owner) : base(owner)
    {
    }

    public void Init(WaitForUserAction _waitForUserAction)
    {
        waitForUserAction = _waitForUserAction;
    }

    public override void OnEnter()
    {
        if (waitForUserAction.firstItem == null)
        {
            waitForUserAction.ChangeState(UserInputState.WaitForInput);
            return;
        }
        FindSecondItem();

        if (waitForUserAction.secondItem == null)
        {
            waitForUserAction.ChangeState(UserInputState.WaitForInput);
            return;
        }
        // In the match tutorial only chips flagged isKeySwap may be swapped with; an empty target
        // slot passes here but is caught in SwapItem.
        if (Helper.isShowTutMatchElement)
        {
            if (waitForUserAction.secondItem.chip != null)
            {
                if (!waitForUserAction.secondItem.chip.isKeySwap)
                {
                    waitForUserAction.ChangeState(UserInputState.WaitForInput);
                    return;
                }
            }
        }
        SwapItem();
    }

    private void SwapItem()
    {
        if (waitForUserAction.firstItem == null || waitForUserAction.secondItem == null || waitForUserAction.secondItem.chip == null || !waitForUserAction.secondItem.IsContainMovableChip())
        {
            waitForUserAction.ChangeState(UserInputState.WaitForInput);
            return;
        }
        Singleton<AudioManager>.Instance.PlaySwapItem();
        LeanTween.move(waitForUserAction.firstItem.chip.gameObject, waitForUserAction.secondItem.chip.transform.position, Singleton<GameManager>.Instance.gameConfig.swapTime).setEase(Singleton<GameManager>.Instance.gameConfig.swapEaseType);
        // Only the second tween calls FinishSwap; both use swapTime, so the chips arrive together,
        // and isSwaping is set as soon as they start.
        LeanTween.move(waitForUserAction.secondItem.chip.gameObject, waitForUserAction.firstItem.chip.transform.position, Singleton<GameManager>.Instance.gameConfig.swapTime).setEase(Singleton<GameManager>.Instance.gameConfig.swapEaseType).setOnComplete(waitForUserAction.FinishSwap);
        waitForUserAction.isSwaping = true;
    }

    private void FindSecondItem()
    {
        lastInputWorldPos = Camera.main.ScreenToWorldPoint(waitForUserAction.lasInputPosition);

        lastInputWorldPos.z = 0;
        // The offset is measured from the recorded press point, not from the first slot's centre
        // as in the hold preview.
        direction = lastInputWorldPos - waitForUserAction.startPosWorldPos;

        // A release closer than 0.2 units to the press point counts as a tap and yields no target.
        if (direction.magnitude < 0.2f)
        {
            waitForUserAction.secondItem = null;
            return;
        }
        // The dominant axis chooses the neighbour, and equal components fall to the vertical
        // branch. Example: offset (-0.4, 0.1) picks the left neighbour.
        if (Mathf.Abs(direction.x) > Mathf.Abs(direction.y))
        {
            if (direction.x > 0)
                waitForUserAction.secondItem = waitForUserAction.firstItem.RightNeighbor();
            else
                waitForUserAction.secondItem = waitForUserAction.firstItem.LeftNeighbor();
        }
        else
        {
            if (direction.y > 0)
                waitForUserAction.secondItem = waitForUserAction.firstItem.TopNeighbor();
            else
                waitForUserAction.secondItem = waitForUserAction.firstItem.BottomNeighbor();
        }
    }

    private Vector3 direction;
    Vector3 lastInputWorldPos;
}
