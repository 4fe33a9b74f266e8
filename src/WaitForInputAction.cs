/*
 * Handles the idle board state, where the player picks a chip and starts a move. Each unpaused
 * frame checks the pointer and advances the idle-hint timer. A press over a layer-10 collider
 * either applies an active non-HandSwap booster to that slot by moving GameController to
 * Execution, or selects a movable chip as WaitForUserAction.firstItem. Holding a special chip for
 * timeToSwipe seconds leads to HoldOn, while dragging any other chip, or releasing the button,
 * leads to Swipe.
 */
using Common.FSM;
using MasterChief;
using UnityEngine;

public class WaitForInputAction : FSMAction
{
    private float timer;
    private float timeToSwipe;
    private Slot tempItem;
    private WaitForUserAction waitForUserAction;

    public WaitForInputAction(FSMState owner) : base(owner)
    {
        // Read once at construction, so GameManager's config must exist by then, and later changes
        // are not seen.
        timeToSwipe = Singleton<GameManager>.Instance.gameConfig.timeToSwipe;
    }

    public void Init(WaitForUserAction _waitForUserAction)
    {
        waitForUserAction = _waitForUserAction;
    }

    public override void OnEnter()
    {
        waitForUserAction.Reset();
        Singleton<GameController>.Instance.DeHighlightChip();
        timer = 0f;
        if (Helper.isCheckOffNPC)
        {
            // A zero start time marks the NPC timer as unset, so it starts on the first entry
            // after the flag is armed and is kept on later entries.
            if (Helper.timeToCheckStart == 0)
            {
                Helper.timeToCheckStart = Time.time;
            }
        }
    }
    /// <summary>
    /// Seconds after timeToCheckStart before a tap clears isCheckOffNPC.
    /// </summary>
    float timeWaitToOffNPC = 3f;
    public override void OnUpdate()
    {
        if (Singleton<GameController>.Instance.IsPause)
            return;
        CheckUserInput();
        CheckShowHint();
    }

    private void CheckShowHint()
    {
        if (Helper.isUseBooster)
            return;
        // Counts only while unpaused and no booster is in use. Example: with waitShowHintTime at
        // 5, the hint appears on the first frame past 5 s of idling, and the timer starts again
        // from zero.
        waitForUserAction.showHintTimer += Time.deltaTime;
        if (waitForUserAction.showHintTimer > Singleton<GameManager>.Instance.gameConfig.waitShowHintTime)
        {
            waitForUserAction.ShowHint();
            waitForUserAction.showHintTimer = 0f;
            Singleton<AudioManager>.Instance.PlayHint();
        }
    }

    private void CheckUserInput()
    {
        if (!Singleton<GameController>.Instance.IsCanTakeInput)
            return;
        if (!waitForUserAction.canTakeInput)
            return;
        if (Input.GetMouseButtonDown(0))
        {
            if (Helper.isCheckOffNPC)
            {
                // The first tap later than 3 s after the start time clears the flag and raises
                // TutorialEvent with the one-based level; earlier taps leave it armed.
                if (Time.time - Helper.timeToCheckStart > timeWaitToOffNPC)
                {
                    Helper.isCheckOffNPC = false;
                    TutorialEvent ev = new TutorialEvent();
                    ev.Level = Singleton<GameManager>.Instance.currentPlayLevel + 1;
                    EventManager.Instance.Raise(ev);
                }
            }
            // Each press restarts the hold timer and records the press point on the z = 0 plane,
            // even on a miss; SwipeAction measures its offset from here.
            timer = 0;
            var rayOrigin = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            Collider2D hit = Physics2D.OverlapPoint(rayOrigin, 1 << 10);
            waitForUserAction.startPosWorldPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            waitForUserAction.startPosWorldPos.z = 0f;
            if (hit != null)
            {
                waitForUserAction.CancelHint();

                tempItem = hit.gameObject.GetComponent<Slot>();
                // Under the tutorial or a booster, a chip without isKeySwap is ignored; an empty
                // slot is not filtered here.
                if (Helper.isShowTutMatchElement || Helper.isUseBooster)
                {
                    if (tempItem.chip != null)
                    {
                        if (!tempItem.chip.isKeySwap)
                            return;
                    }
                }
                // A booster other than HandSwap acts on the tapped slot at once, with
                // ShouldDecreaseMove and IsExcuteConveyor cleared before Execution takes over.
                if (Singleton<GameController>.Instance.BoosterController.CurrentBooster != BoosterType.None)
                {
                    if (tempItem != null)
                    {
                        if (Singleton<GameController>.Instance.BoosterController.CurrentBooster != BoosterType.HandSwap)
                        {
                            Singleton<GameController>.Instance.ShouldDecreaseMove = false;
                            Singleton<GameController>.Instance.IsExcuteConveyor = false;
                            Singleton<GameController>.Instance.FirstSwapItem = tempItem;
                            Singleton<GameController>.Instance.ChangeState(GameState.Execution);
                            return;
                        }
                    }
                }
                if (tempItem.chip != null)
                {
                    if (tempItem.chip.IsMovable())
                    {
                        waitForUserAction.firstItem = tempItem;
                        Singleton<GameController>.Instance.HighlightChip(waitForUserAction.firstItem.chip);
                        if (waitForUserAction.firstItem.chip.GetChipCategory() == ChipCategory.SpeicialChip)
                        {
                            waitForUserAction.firstItem.chip.Highlight(true);
                        }
                        waitForUserAction.isSelected = true;
                    }
                }
            }
        }
        else if (Input.GetMouseButton(0))
        {
            // While a non-HandSwap booster is active, dragging does nothing here.
            if (Singleton<GameController>.Instance.BoosterController.CurrentBooster != BoosterType.None)
            {
                if (Singleton<GameController>.Instance.BoosterController.CurrentBooster != BoosterType.HandSwap)
                {
                    return;
                }
            }
            if (waitForUserAction.isSelected)
            {
                // A special chip is never swiped by dragging; holding it for timeToSwipe seconds
                // enters HoldOn, and a release before that goes through Swipe with the release
                // point.
                if (waitForUserAction.firstItem.chip.GetChipCategory() == ChipCategory.SpeicialChip)
                {
                    timer += Time.deltaTime;
                    if (timer >= timeToSwipe)
                    {
                        waitForUserAction.ChangeState(UserInputState.HoldOn);

                    }
                }
                else
                {
                    waitForUserAction.lasInputPosition = Input.mousePosition;
                    Vector3 curPos = Camera.main.ScreenToWorldPoint(waitForUserAction.lasInputPosition);
                    curPos.z = 0f;

                    // Other chips enter Swipe once the pointer is more than 0.2 units from the
                    // press point; isSelected is cleared so later frames do not repeat the switch.
                    if ((curPos - waitForUserAction.startPosWorldPos).magnitude > 0.2f)
                    {
                        waitForUserAction.ChangeState(UserInputState.Swipe);
                        waitForUserAction.isSelected = false;
                    }
                }
            }
        }
        else if (Input.GetMouseButtonUp(0))
        {
            if (Singleton<GameController>.Instance.BoosterController.CurrentBooster != BoosterType.None)
            {
                if (Singleton<GameController>.Instance.BoosterController.CurrentBooster != BoosterType.HandSwap)
                {
                    return;
                }
            }
            if (waitForUserAction.isSelected)
            {
                waitForUserAction.lasInputPosition = Input.mousePosition;
                // A release without enough movement still goes through Swipe, which returns to
                // WaitForInput when the offset is under 0.2 units.
                waitForUserAction.ChangeState(UserInputState.Swipe);
            }
        }
    }
}
