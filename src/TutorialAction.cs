/*
 * Prepares the scripted tutorial for the level about to start, then moves the game into its next
 * state. The one-based level number (currentPlayLevel + 1) selects a case in SetUpTutorial. For
 * levels 1, 3, 5 and 8, a FindHintLevel method asks the HintFinder for the suggested move, removes
 * the coating from the slots the lesson needs, moves the hand pointer onto the chip to drag and
 * adds the chips involved to the controller's HintItems. The Helper flags set here steer the input
 * actions, which accept only chips marked isKeySwap while isShowTutMatchElement is true.
 */
using System.Linq;
using UnityEngine;
using Common.FSM;
using MasterChief;

public class TutorialAction : FSMAction
{
    private GameController levelController;
    public TutorialAction(FSMState owner) : base(owner)
    {
    }

    public void Init(GameController _level)
    {
        levelController = _level;
    }
    public override void OnEnter()
    {
        Helper.Rest();
        SetUpTutorial(Singleton<GameManager>.Instance.currentPlayLevel + 1);
    }

    void FindHintLevel1()
    {
        // Every hint slot is uncoated; the entry whose chip has a slotToSwapMatch gets the hand
        // pointer, and that match slot is uncoated as well.
        var hintItems = levelController.HintFinder.FindHint();
        for (int i = 0; i < hintItems.Count; i++)
        {
            hintItems[i].Slot.ActiveCoating(false);
            if (hintItems[i].Slot.chip.slotToSwapMatch != null)
            {
                SetPositionHand(hintItems[i].Slot.transform.position, TypeSwipeHandTut.SWIPE_DOWN);
                hintItems[i].Slot.chip.slotToSwapMatch.ActiveCoating(false);
            }
        }
        // AddRange copies the hint references into HintItems before ResetHintList runs on the
        // finder.
        levelController.HintItems.AddRange(hintItems);
        levelController.HintFinder.ResetHintList();
    }
    void FindHintLevel3()
    {
        var hintItems = levelController.HintFinder.FindHint();
        Slot matchSlotToSwap = null;
        for (int i = 0; i < hintItems.Count; i++)
        {
            hintItems[i].Slot.ActiveCoating(false);
            if (hintItems[i].Slot.chip.slotToSwapMatch != null)
            {
                SetPositionHand(hintItems[i].Slot.transform.position, TypeSwipeHandTut.SWIPE_LEFT);
                matchSlotToSwap = hintItems[i].Slot.chip.slotToSwapMatch;
                matchSlotToSwap.ActiveCoating(false);
                // The slot two rows below the match slot is uncoated too, and its chip is added to
                // the hints after the loop.
                matchSlotToSwap.BottomNeighbor().BottomNeighbor().ActiveCoating(false);
            }
        }
        levelController.HintItems.AddRange(hintItems);
        levelController.HintItems.Add(matchSlotToSwap.BottomNeighbor().BottomNeighbor().chip);
        levelController.HintFinder.ResetHintList();
    }
    void FindHintLevel5()
    {
        var hintItems = levelController.HintFinder.FindHint();
        Slot matchSlotToSwap = null;
        for (int i = 0; i < hintItems.Count; i++)
        {
            hintItems[i].Slot.ActiveCoating(false);
            if (hintItems[i].Slot.chip.slotToSwapMatch != null)
            {
                matchSlotToSwap = hintItems[i].Slot.chip.slotToSwapMatch;
                matchSlotToSwap.ActiveCoating(false);
                // Level 5 fixes the partner: the chip right of the match slot becomes the allowed
                // key-swap chip and the hand starts there, while the chip above the match slot is
                // excluded.
                matchSlotToSwap.RightNeighbor().chip.isKeySwap = true;
                SetPositionHand(matchSlotToSwap.RightNeighbor().transform.position, TypeSwipeHandTut.SWIPE_LEFT);
                matchSlotToSwap.TopNeighbor().chip.isKeySwap = false;
            }
        }
        levelController.HintItems.AddRange(hintItems);
        // Each extra neighbour (right, top, left, two left, two up) is uncoated and added only
        // when the finder did not already return its chip, so this step adds no duplicates.
        if (!hintItems.Contains(matchSlotToSwap.RightNeighbor().chip))
        {
            matchSlotToSwap.RightNeighbor().ActiveCoating(false);
            levelController.HintItems.Add(matchSlotToSwap.RightNeighbor().chip);
        }
        if (!hintItems.Contains(matchSlotToSwap.TopNeighbor().chip))
        {
            matchSlotToSwap.TopNeighbor().ActiveCoating(false);
            levelController.HintItems.Add(matchSlotToSwap.TopNeighbor().chip);
        }
        if (!hintItems.Contains(matchSlotToSwap.LeftNeighbor().chip))
        {
            matchSlotToSwap.LeftNeighbor().ActiveCoating(false);
            levelController.HintItems.Add(matchSlotToSwap.LeftNeighbor().chip);
        }
        if (!hintItems.Contains(matchSlotToSwap.LeftNeighbor().LeftNeighbor().chip))
        {
            matchSlotToSwap.LeftNeighbor().LeftNeighbor().ActiveCoating(false);
            levelController.HintItems.Add(matchSlotToSwap.LeftNeighbor().LeftNeighbor().chip);
        }
        if (!hintItems.Contains(matchSlotToSwap.TopNeighbor().TopNeighbor().chip))
        {
            matchSlotToSwap.TopNeighbor().TopNeighbor().ActiveCoating(false);
            levelController.HintItems.Add(matchSlotToSwap.TopNeighbor().TopNeighbor().chip);
        }

        levelController.HintFinder.ResetHintList();
    }

    void FindHintLevel8()
    {
        var hintItems = levelController.HintFinder.FindHint();
        Slot matchSlotToSwap = null;
        for (int i = 0; i < hintItems.Count; i++)
        {
            hintItems[i].Slot.ActiveCoating(false);
            if (hintItems[i].Slot.chip.slotToSwapMatch != null)
            {
                SetPositionHand(hintItems[i].Slot.transform.position, TypeSwipeHandTut.SWIPE_DOWN);
                matchSlotToSwap = hintItems[i].Slot.chip.slotToSwapMatch;
                matchSlotToSwap.ActiveCoating(false);
                // Level 8 uncoats the slots two steps right and two steps left of the match slot,
                // and their chips join the hints after the loop.
                matchSlotToSwap.RightNeighbor().RightNeighbor().ActiveCoating(false);
                matchSlotToSwap.LeftNeighbor().LeftNeighbor().ActiveCoating(false);
            }
        }
        levelController.HintItems.AddRange(hintItems);
        levelController.HintItems.Add(matchSlotToSwap.RightNeighbor().RightNeighbor().chip);
        levelController.HintItems.Add(matchSlotToSwap.LeftNeighbor().LeftNeighbor().chip);
        levelController.HintFinder.ResetHintList();
    }
    void SetUpTutorial(int level)
    {
        switch (level)
        {
            case 1:
                FindHintLevel1();
                // On the first login, level 1 skips PreparingLevel, goes straight to WaitingUser
                // and raises StartLevelEvent; later runs go through PreparingLevel.
                if (Helper.isFirstLogin)
                {
                    Helper.isFirstLogin = false;
                     levelController.ChangeState(GameState.WaitingUser);
                    EventManager.Instance.Raise(new StartLevelEvent());
                }
                else
                {
                    levelController.ChangeState(GameState.PreparingLevel);
                }

                Helper.isShowTutMatchElement = true;
                break;
            case 3:
                FindHintLevel3();
                levelController.ChangeState(GameState.PreparingLevel);
                Helper.isShowTutMatchElement = true;
                Helper.isExcuteSpecialElement = false;
                break;
            case 5:
                FindHintLevel5();
                levelController.ChangeState(GameState.PreparingLevel);
                Helper.isShowTutMatchElement = true;
                Helper.isExcuteSpecialElement = false;
                break;
            case 6:
                // Level 6 needs no hint setup; it only clears isBreakBlockerFinished.
                Helper.isBreakBlockerFinished = false;
                levelController.ChangeState(GameState.PreparingLevel);
                break;
            case 8:
                FindHintLevel8();
                levelController.ChangeState(GameState.PreparingLevel);
                Helper.isShowTutMatchElement = true;
                Helper.isExcuteSpecialElement = false;
                break;
            case 11:
            case 30:
            case 50:
                // Arms the NPC check, which WaitForInputAction clears on the first tap more than
                // three seconds after waiting starts, raising a TutorialEvent.
                Helper.isCheckOffNPC = true;
                levelController.ChangeState(GameState.PreparingLevel);
                break;
            default:
                levelController.ChangeState(GameState.PreparingLevel);
                break;
        }
    }

    /// <summary>
    /// Moves the hand pointer object to the given world position.
    /// </summary>
    private void SetPositionHand(Vector3 pos, TypeSwipeHandTut type)
    {
        levelController.handTutorial.transform.position = pos;
    }
}
