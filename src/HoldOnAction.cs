/*
 * Lets the player drag a held chip around its neighbours and watch each candidate swap play before
 * committing it. While the button stays down, CheckUserInput passes the pointer to
 * CheckPreviewSwap. CheckPreviewSwap throttles updates, finds the target neighbour with
 * FindItemSecond and queues tween steps in PreviewSwap, and FinishPreviewSwap drains that queue
 * one step at a time. All selection state (firstItem, secondItem, curSwapPair, isSelected,
 * isSwaping, canTakeInput) lives on the shared WaitForUserAction, so Init must run before the
 * first update. Releasing the button hands control back through WaitForUserAction.FinishSwap,
 * either at once or after the last queued tween ends.
 */
using System.Collections.Generic;
using Common.FSM;
using MasterChief;
using UnityEngine;

public class HoldOnAction : FSMAction


{
    private WaitForUserAction waitForUserAction;

    public HoldOnAction(FSMState owner) : base(owner)
    {
        swapQueue = new Queue<KeyValuePair<Slot, Slot>>(5);
    }

    public void Init(WaitForUserAction _waitForUserAction)
    {
        waitForUserAction = _waitForUserAction;
    }
    Slot tempItem;
    public override void OnUpdate()
    {
        if (Singleton<GameController>.Instance.IsPause)
            return;
        CheckUserInput();
    }

    private void CheckUserInput()
    {
        // Input is blocked here after a release while a preview is still animating, so a new press
        // cannot start before FinishSwap runs.
        if (!waitForUserAction.canTakeInput)
            return;
        if (Input.GetMouseButton(0))
        {
            if (!waitForUserAction.isSelected)
                return;
            // Only colliders on layer 10 count; a miss still calls CheckPreviewSwap with null, so
            // the drag keeps working while the pointer is off the board.
            var rayOrigin = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            Collider2D hit = Physics2D.OverlapPoint(rayOrigin, 1 << 10);

            if (hit != null)
            {
                tempItem = hit.gameObject.GetComponent<Slot>();
                CheckPreviewSwap(tempItem);
            }
            else
            {
                tempItem = null;
                CheckPreviewSwap(tempItem);
            }
        }
        else if (Input.GetMouseButtonUp(0))
        {
            if (waitForUserAction.isSelected)
            {
                // With no tween running, the swap is finished now; otherwise canTakeInput is
                // cleared and FinishPreviewSwap calls FinishSwap once the queue is empty, because
                // isSelected is already false.
                waitForUserAction.isSelected = false;
                if (!waitForUserAction.isSwaping)
                {
                    waitForUserAction.FinishSwap();
                }
                else
                {
                    waitForUserAction.canTakeInput = false;
                }
            }
        }
    }

    /// <summary>
    /// Back on the first slot, this clears secondItem and cancels any path preview. A target in the
    /// first slot's row or column replaces the preview with one built from the first chip and the
    /// direction GameController derives from the two slots. Any other slot leaves the preview as it
    /// is.
    /// </summary>
    void PreviewClearPath(Slot curItem)
    {
        if (curItem == waitForUserAction.firstItem)
        {
            waitForUserAction.secondItem = null;
            Singleton<GameController>.Instance.PathPreviewer.CancelPreview();
            return;
        }
        if (curItem.IsInSameRowOrSameColumn(waitForUserAction.firstItem))
        {
            Singleton<GameController>.Instance.PathPreviewer.CancelPreview();
            waitForUserAction.secondItem = curItem;
            SwipeDirection direction = Singleton<GameController>.Instance.GetDirection(waitForUserAction.firstItem, waitForUserAction.secondItem);
            Singleton<GameController>.Instance.PathPreviewer.TryToPreviewPath(waitForUserAction.firstItem.chip, direction);
        }
    }

    /// <summary>
    /// Each entry is one tween step in which the chips of the two slots trade positions; undo steps
    /// and new previews wait here in order, so a new preview never starts before the old one is
    /// reversed.
    /// </summary>
    private Queue<KeyValuePair<Slot, Slot>> swapQueue;
    float lastPreviewSwapTime;
    void CheckPreviewSwap(Slot curItem)
    {
        // Previews update at most once per swapPreviewDeltaTime seconds; the timestamp is set only
        // when a preview actually starts, so rejected frames do not delay the next one.
        if (Time.time - lastPreviewSwapTime <= Singleton<GameManager>.Instance.gameConfig.swapPreviewDeltaTime)
            return;

        // Hovering the first slot with no active preview pair leaves nothing to undo or show.
        if (waitForUserAction.firstItem == null || (curItem == waitForUserAction.firstItem && waitForUserAction.curSwapPair.Key == null))
            return;

        // The hit-test result is replaced: the target always comes from the pointer offset, so it
        // is the first slot or one of its four neighbours.
        curItem = FindItemSecond();

        if (curItem == null)
            return;
        // During the match tutorial only chips flagged isKeySwap can be a preview target; an empty
        // slot passes this check.
        if (Helper.isShowTutMatchElement)
        {
            if (curItem.chip != null)
            {
                if (!curItem.chip.isKeySwap)
                    return;
            }
        }
        // Targets without a movable chip are rejected, as is a return to the first slot when no
        // preview is active.
        if (curItem != null && !curItem.IsContainMovableChip() || (curItem == waitForUserAction.firstItem && waitForUserAction.curSwapPair.Key == null))
            return;

        if (waitForUserAction.secondItem != null && waitForUserAction.secondItem == curItem)
            return;
        lastPreviewSwapTime = Time.time;
        waitForUserAction.secondItem = curItem;
        PreviewSwap();
        PreviewClearPath(curItem);
    }

    private void PreviewSwap()
    {
        // An active preview is undone first by queueing its reverse. Example: first slot A
        // previewed with right neighbour R queues (A,R); moving to top neighbour T then queues
        // (R,A) and (A,T), so the chips return before the new swap plays.
        if (waitForUserAction.curSwapPair.Key != null)
        {
            swapQueue.Enqueue(new KeyValuePair<Slot, Slot>(waitForUserAction.curSwapPair.Value, waitForUserAction.curSwapPair.Key));
        }
        if (waitForUserAction.firstItem != waitForUserAction.secondItem)
        {
            swapQueue.Enqueue(new KeyValuePair<Slot, Slot>(waitForUserAction.firstItem, waitForUserAction.secondItem));

            waitForUserAction.curSwapPair = new KeyValuePair<Slot, Slot>(waitForUserAction.firstItem, waitForUserAction.secondItem);
        }
        else
        {
            // The target is the first slot itself: after the undo step the chips rest in place, so
            // no pair stays active.
            waitForUserAction.curSwapPair = new KeyValuePair<Slot, Slot>(null, null);
        }
        // Only one step animates at a time; while one runs, new steps wait for FinishPreviewSwap.
        if (!waitForUserAction.isSwaping && swapQueue.Count > 0)
        {
            var pair = swapQueue.Dequeue();
            Singleton<AudioManager>.Instance.PlaySwapItem();

            // Target positions are read when a step starts, not when it was queued, so a reversed
            // pair moves the chips back from wherever the previous step left them; only the second
            // tween carries the completion callback, and both use swapTime.
            LeanTween.move(pair.Key.chip.gameObject, pair.Value.chip.transform.position, Singleton<GameManager>.Instance.gameConfig.swapTime).setEase(Singleton<GameManager>.Instance.gameConfig.swapEaseType);
            LeanTween.move(pair.Value.chip.gameObject, pair.Key.chip.transform.position, Singleton<GameManager>.Instance.gameConfig.swapTime).setEase(Singleton<GameManager>.Instance.gameConfig.swapEaseType).setOnComplete(FinishPreviewSwap);
            waitForUserAction.isSwaping = true;
        }
    }

    private void FinishPreviewSwap()
    {
        if (swapQueue.Count > 0)
        {
            var pair = swapQueue.Dequeue();
            Singleton<AudioManager>.Instance.PlaySwapItem();
            LeanTween.move(pair.Key.chip.gameObject, pair.Value.chip.transform.position, Singleton<GameManager>.Instance.gameConfig.swapTime).setEase(Singleton<GameManager>.Instance.gameConfig.swapEaseType);
            LeanTween.move(pair.Value.chip.gameObject, pair.Key.chip.transform.position, Singleton<GameManager>.Instance.gameConfig.swapTime).setEase(Singleton<GameManager>.Instance.gameConfig.swapEaseType).setOnComplete(FinishPreviewSwap);
        }
        else
        {
            // With the queue drained the preview is idle; if the button was released meanwhile,
            // the pending swap is committed here.
            waitForUserAction.isSwaping = false;
            if (!waitForUserAction.isSelected)
            {
                waitForUserAction.FinishSwap();
            }
        }
    }
    private Slot FindItemSecond()
    {
        Slot curItem = null;

        // The pointer's offset from the first slot's centre, on the z = 0 plane, picks the target.
        lastInputWorldPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);

        lastInputWorldPos.z = 0;
        direction = lastInputWorldPos - waitForUserAction.firstItem.transform.position;

        // A sqrMagnitude below 0.09 means closer than 0.3 units, which keeps the first slot as the
        // target.
        if (direction.sqrMagnitude < 0.09f)
        {
            curItem = waitForUserAction.firstItem;
            return curItem;
        }
        // The dominant axis wins, and a tie (|x| == |y|) takes the vertical branch. Example:
        // offset (0.5, -0.2) gives the right neighbour, (0.3, 0.3) the top one.
        if (Mathf.Abs(direction.x) > Mathf.Abs(direction.y))
        {
            if (direction.x > 0)
                curItem = waitForUserAction.firstItem.RightNeighbor();
            else
                curItem = waitForUserAction.firstItem.LeftNeighbor();
        }
        else
        {
            if (direction.y > 0)
                curItem = waitForUserAction.firstItem.TopNeighbor();
            else
                curItem = waitForUserAction.firstItem.BottomNeighbor();
        }
        return curItem;
    }
    private Vector3 direction;
    Vector3 lastInputWorldPos;
}
