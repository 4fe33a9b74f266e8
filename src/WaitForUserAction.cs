/*
 * Runs the game's wait-for-player state. On entry it ends the level when moves or targets call for
 * it, shows an honor effect for the last turn's matches, and finds a hint or requests a shuffle.
 * It then may advance enemies and conveyors, resets the per-turn state and starts a nested input
 * FSM whose WaitForInput, Swipe and HoldOn actions are handed this object through Init. Once two
 * slots are picked, FinishSwap chooses between the hand-swap booster, a special-chip combo, a
 * normal match sent to Execution, or an animated swap back. Init must run before the first
 * OnEnter, and OnExit charges the turn's move once.
 */
using UnityEngine;
using Common.FSM;
using System.Collections.Generic;
using System;
public class WaitForUserAction : FSMAction
{

    public WaitForUserAction(FSMState owner)
        : base(owner)
    {

    }
    public Vector3 startPosWorldPos;
    #region public property
    public Slot firstItem { get; set; }
    public bool isSelected { get; set; }
    public bool isSwaping { get; set; }
    public bool canTakeInput { get; set; }
    public Slot secondItem { get; set; }

    public float showHintTimer { get; set; }

    public KeyValuePair<Slot, Slot> curSwapPair { get; set; }

    public Vector3 lasInputPosition { get; set; }
    #endregion

    GameController levelController;
    Slot tempItem;
    /// <summary>
    /// Set when PreGameOver is first entered, so that state is shown once per Init; later entries
    /// with no moves left go to GameOver instead.
    /// </summary>
    bool isPreGameOverShown;
    /// <summary>
    /// Pairs with OnExit: Reset clears it at the start of each turn, and OnExit sets it when it
    /// charges the move.
    /// </summary>
    bool isMoveCharged;

    /// <summary>
    /// Must run before OnEnter, which starts the userInputFsm built here. Input stays off until
    /// Reset sets canTakeInput.
    /// </summary>
    public void Init(GameController _controller)
    {
        levelController = _controller;
        canTakeInput = false;
        isPreGameOverShown = false;
        InitFSM();
    }
    #region FSM
    /// <summary>
    /// State ids and transition ids are numbered separately, so the values 1 and 2 appear in both
    /// sets.
    /// </summary>
    const int WaitForInputStateId = 1;
    const int SwipeStateId = 2;
    const int HoldOnStateId = 3;
    const int SwipeTransitionId = 1;
    const int HoldOnTransitionId = 2;

    FSM userInputFsm;
    FSMState waitForInputState;
    FSMState swipeState;
    FSMState holdOnState;

    WaitForInputAction waitForInputAction;
    SwipeAction swipeAction;
    HoldOnAction holdOnAction;

    void InitFSM()
    {
        userInputFsm = new FSM("User Input FSM");
        waitForInputState = userInputFsm.AddState(WaitForInputStateId);
        swipeState = userInputFsm.AddState(SwipeStateId);
        holdOnState = userInputFsm.AddState(HoldOnStateId);

        waitForInputAction = new WaitForInputAction(waitForInputState);
        swipeAction = new SwipeAction(swipeState);
        holdOnAction = new HoldOnAction(holdOnState);

        waitForInputState.AddAction(waitForInputAction);
        swipeState.AddAction(swipeAction);
        holdOnState.AddAction(holdOnAction);

        // Only the wait state gets transitions. Going back to it from Swipe or HoldOn goes through
        // ChangeState, which switches with ChangeToState.
        waitForInputState.AddTransition(SwipeTransitionId, swipeState);
        waitForInputState.AddTransition(HoldOnTransitionId, holdOnState);

        // The actions are initialised after all states exist and are handed this object, which
        // holds the selection properties above.
        waitForInputAction.Init(this);
        swipeAction.Init(this);
        holdOnAction.Init(this);
        timeWaitCheckMove = new WaitForSeconds(1f);
    }
    #endregion

    #region Waitforuser action
    /// <summary>
    /// Runs once per player turn. The end-of-level check comes first so a finished level never
    /// reaches the hint search or a shuffle.
    /// </summary>
    public override void OnEnter()
    {
        // isStartGame is never cleared in this class, so the booster UI event and the suggestion
        // check run on the first entry only.
        if (!isStartGame)
        {
            isStartGame = true;
            EventManager.Instance.Raise(new UpdateUIBoosterEvent());
               CheckShowSuggestUseBooster();
        }
        bool isComplete = CheckMoveAndCompleteStageNormal();
        if (isComplete)
        {
            // CheckHonorPlayer, which also zeroes this counter, is skipped on this path, so the
            // counter is cleared here.
            levelController.TotalElementsMatched = 0;
            return;
        }
        CheckHonorPlayer();
        levelController.FirstSwapItem = null;
        levelController.SecondSwapItem = null;
        // The hint search, and the shuffle it may lead to, are skipped while the match tutorial
        // shows or a booster is in use.
        if (!Helper.isShowTutMatchElement&&!Helper.isUseBooster)
        {
            levelController.HintItems.Clear();
            List<Item> moveHint = levelController.HintFinder.FindHint();
            // With no normal move and no special chips left, the board is shuffled.
            if (moveHint == null && levelController.RemaingSpecialChip.Count == 0)
            {
                levelController.ChangeState(MasterChief.GameState.Shuffle);
                return;
            }
            else if (moveHint != null)
            {
                // AddRange copies the references into HintItems, so resetting the finder's list
                // afterwards leaves the hint in place.
                levelController.HintItems.AddRange(moveHint);
                levelController.HintFinder.ResetHintList();
            }
            else
            {
                // With no normal move but special chips remaining, the first rainbow chip is a
                // hint on its own. Otherwise a special chip with a special neighbour, checked top,
                // right, left and then bottom, forms a two-chip hint. The first find ends the
                // search.
                bool isExistSwap = false;
                for (int i = 0; i < levelController.RemaingSpecialChip.Count; i++)
                {
                    Chip chip = levelController.RemaingSpecialChip[i];
                    if (chip.GetChipCategory() == MasterChief.ChipCategory.SpecialRainbowChip)
                    {
                        levelController.HintItems.Add(chip);
                        isExistSwap = true;
                        break;
                    }
                    // A chip on the edge of the board has no neighbour there: that side is skipped.
                    Chip chipExcuteTop = chip.Slot.TopNeighbor() != null ? chip.Slot.TopNeighbor().chip : null;
                    if (chipExcuteTop != null && chipExcuteTop.GetChipCategory() == MasterChief.ChipCategory.SpeicialChip)
                    {
                        levelController.HintItems.Add(chip);
                        levelController.HintItems.Add(chipExcuteTop);
                        isExistSwap = true;
                        break;
                    }
                    Chip chipExcuteRight = chip.Slot.RightNeighbor() != null ? chip.Slot.RightNeighbor().chip : null;
                    if (chipExcuteRight != null && chipExcuteRight.GetChipCategory() == MasterChief.ChipCategory.SpeicialChip)
                    {
                        levelController.HintItems.Add(chip);
                        levelController.HintItems.Add(chipExcuteRight);
                        isExistSwap = true;
                        break;
                    }
                    Chip chipExcuteLeft = chip.Slot.LeftNeighbor() != null ? chip.Slot.LeftNeighbor().chip : null;
                    if (chipExcuteLeft != null && chipExcuteLeft.GetChipCategory() == MasterChief.ChipCategory.SpeicialChip)
                    {
                        levelController.HintItems.Add(chip);
                        levelController.HintItems.Add(chipExcuteLeft);
                        isExistSwap = true;
                        break;
                    }
                    Chip chipExcuteBot = chip.Slot.BottomNeighbor() != null ? chip.Slot.BottomNeighbor().chip : null;
                    if (chipExcuteBot != null && chipExcuteBot.GetChipCategory() == MasterChief.ChipCategory.SpeicialChip)
                    {
                        levelController.HintItems.Add(chip);
                        levelController.HintItems.Add(chipExcuteBot);
                        isExistSwap = true;
                        break;
                    }
                }
                // No rainbow chip and no adjacent special pair: shuffle.
                if (!isExistSwap)
                {
                    levelController.ChangeState(MasterChief.GameState.Shuffle);
                    return;
                }
            }
        }
        // ShouldDecreaseMove still holds the value left by the previous turn, since Reset sets it
        // back to true only further down.
        if (levelController.ShouldDecreaseMove)
        {
            levelController.StartCoroutine(levelController.EnemyController.UpdatePerTurn());
        }
        
        // The chip order on each conveyor is recorded before the conveyor may run. It runs only
        // while moves remain and IsExcuteConveyor is set.
        SetStartChipBeforConveyor();
        if (levelController.IsExcuteConveyor && levelController.Moves > 0)
        {
            levelController.StartCoroutine(levelController.ConveyorController.ExcuteConveyor());
        }
        // Reset re-arms the per-turn flags and re-enables input before the nested FSM starts in
        // the wait state.
        Reset();
        userInputFsm.Start(WaitForInputStateId);
    }
    /// <summary>
    /// The move is charged when leaving this state while the flag is set, once a turn: the flag
    /// stays set through the turn's execution, so a later exit before Reset (game over or shuffle
    /// after the turn) charges nothing.
    /// </summary>
    public override void OnExit()
    {
        {
            if (Singleton<GameController>.Instance.ShouldDecreaseMove && !isMoveCharged)
            {
                isMoveCharged = true;
                levelController.TargetController.DecreaseMove();
            }
        }
    }
    /// <summary>
    /// The nested input FSM is ticked every frame. While isCheckShowSucggest is set, the first
    /// primary mouse button press closes the booster suggestion panel and clears the flag.
    /// </summary>
    public override void OnUpdate()
    {
        userInputFsm.Update();
        if (!isCheckShowSucggest)
        {
            return;
        }
        if (Input.GetMouseButtonDown(0) && isCheckShowSucggest)
        {
            Singleton<UIController>.Instance.ShowSucggestUseBoosterPanel(false);
            isCheckShowSucggest = false;
        }
    }
    #endregion

    /// <summary>
    /// Called once both slots are chosen. Input is switched off while the swap is resolved; the
    /// rejection paths call Reset, which switches it back on.
    /// </summary>
    public void FinishSwap()
    {
        canTakeInput = false;
        // A missing first slot, or an immovable chip on either side, cancels the selection without
        // swapping.
        if (firstItem == null || !firstItem.chip.IsMovable())
        {
            Reset();
            ChangeState(MasterChief.UserInputState.WaitForInput);
            return;
        }
        if (secondItem == null || secondItem.chip == null || !secondItem.chip.IsMovable())
        {
            Reset();
            Debug.Log("resetffff");
            ChangeState(MasterChief.UserInputState.WaitForInput);
            return;
        }
        // Hand-swap booster: the chips are swapped in the board data, then each slot is searched
        // with FindMatches. The swap stands only if the two item types differ and neither slot
        // yields a Combine. For example, two chips of the same type are always sent back.
        if (Singleton<GameController>.Instance.BoosterController.CurrentBooster == MasterChief.BoosterType.HandSwap)
        {

            firstItem.Swap(secondItem);
            Combine combine = firstItem.FindMatches(MasterChief.FindDirection.Both, 3);
            int countFirstItemValid = combine != null ? combine.Items.Count : 0;
            if (combine != null)
            {
                // Each Combine is returned to CombinePool as soon as its item count has been read.
                Singleton<GameController>.Instance.CombinePool.Free(combine);
            }
            combine = secondItem.FindMatches(MasterChief.FindDirection.Both, 3);
            int countSecondItemValid = combine != null ? combine.Items.Count : 0;
            if (combine != null)
            {
                Singleton<GameController>.Instance.CombinePool.Free(combine);
            }
            if (firstItem.chip.Info.itemType == secondItem.chip.Info.itemType || (countFirstItemValid > 0 || countSecondItemValid > 0))
            {
                SwapBack();
            }
            else
            {
                // An accepted hand swap raises a fresh event rather than BoosterController's
                // shared one, and returns to waiting without going to Execution.
                PlaceBoosterEvent data = new PlaceBoosterEvent();
                data.IsSuccess = true;
                data.Type = MasterChief.BoosterType.HandSwap;
                EventManager.Instance.Raise(data);
                ChangeState(MasterChief.UserInputState.WaitForInput);
            }
            return;
        }
        // Special pairs are checked in this order, and the first hit goes straight to Execution
        // without a data swap or match search. isCheckRunRainbowSpecial matches any pair holding a
        // rainbow chip, so it must stay after the specific rainbow combos or it would catch them
        // first.
        if (IsCheckComboCandysStriped())
        {
            levelController.DeHighlightChip();
            // Combo and match paths hand the pair to Execution reversed: FirstSwapItem is the
            // second slot chosen.
            levelController.FirstSwapItem = secondItem;
            levelController.SecondSwapItem = firstItem;
            levelController.isExcuteComboStriped = true;
            levelController.ChangeState(MasterChief.GameState.Execution);
            return;
        }
        if (IsCheckComboStripedWrap())
        {
            levelController.DeHighlightChip();
            levelController.FirstSwapItem = secondItem;
            levelController.SecondSwapItem = firstItem;
            levelController.isExcuteComboStripedWrap = true;
            levelController.ChangeState(MasterChief.GameState.Execution);
            return;
        }
        if (IsCheckComboWrapWrap())
        {
            levelController.DeHighlightChip();
            levelController.FirstSwapItem = secondItem;
            levelController.SecondSwapItem = firstItem;
            levelController.isExcuteComboWrap = true;
            levelController.ChangeState(MasterChief.GameState.Execution);
            return;
        }
        if (IsCheckComboWrapRainbow())
        {
            levelController.isExcuteComboWrapRainbow = true;
            levelController.DeHighlightChip();
            levelController.FirstSwapItem = secondItem;
            levelController.SecondSwapItem = firstItem;
            levelController.ChangeState(MasterChief.GameState.Execution);
            return;
        }
        if (IscheckComboStripedRainbow())
        {
            levelController.isExcuteComboStripedRainbow = true;
            levelController.DeHighlightChip();
            levelController.FirstSwapItem = secondItem;
            levelController.SecondSwapItem = firstItem;
            levelController.ChangeState(MasterChief.GameState.Execution);
            return;
        }
        if (IsCheckComboRainbow())
        {
            levelController.isExcuteComboRainbow = true;
            levelController.DeHighlightChip();
            levelController.FirstSwapItem = secondItem;
            levelController.SecondSwapItem = firstItem;
            levelController.ChangeState(MasterChief.GameState.Execution);
            return;
        }
        if (isCheckRunRainbowSpecial())
        {
            levelController.DeHighlightChip();
            levelController.FirstSwapItem = secondItem;
            levelController.SecondSwapItem = firstItem;
            levelController.ChangeState(MasterChief.GameState.Execution);
            return;
        }

        // trường hợp normal
        firstItem.Swap(secondItem);
        Combine combine1 = firstItem.FindMatches(MasterChief.FindDirection.Both, 3);
        int countFirstItemValid1 = combine1 != null ? combine1.Items.Count : 0;
        if (combine1 != null)
        {
            Singleton<GameController>.Instance.CombinePool.Free(combine1);
        }
        combine1 = secondItem.FindMatches(MasterChief.FindDirection.Both, 3);
        int countSecondItemValid1 = combine1 != null ? combine1.Items.Count : 0;
        if (combine1 != null)
        {
            Singleton<GameController>.Instance.CombinePool.Free(combine1);
        }
        if (countFirstItemValid1 <= 0 && countSecondItemValid1 <= 0)
        {
            SwapBack();
        }
        else
        {
            levelController.DeHighlightChip();
            levelController.FirstSwapItem = secondItem;
            levelController.SecondSwapItem = firstItem;
            levelController.ChangeState(MasterChief.GameState.Execution);
        }
    }
    /// <summary>
    /// Only the chips' GameObjects move here, toward each other's current positions over swapTime.
    /// The data swap is undone in FinishSwapBack, which is set as the second tween's completion
    /// callback.
    /// </summary>
    private void SwapBack()
    {

        Singleton<AudioManager>.Instance.PlaySwapItem();
        LeanTween.move(firstItem.chip.gameObject, secondItem.chip.transform.position, Singleton<GameManager>.Instance.gameConfig.swapTime).setEase(Singleton<GameManager>.Instance.gameConfig.swapEaseType);
        LeanTween.move(secondItem.chip.gameObject, firstItem.chip.transform.position, Singleton<GameManager>.Instance.gameConfig.swapTime).setEase(Singleton<GameManager>.Instance.gameConfig.swapEaseType).setOnComplete(FinishSwapBack);
    }
    /* ---------USER INPUT--------*/

    // Reset 
    public void Reset()
    {

        // Only a special chip on the first slot is un-highlighted; any other chip keeps its
        // highlight state.
        if (firstItem != null && firstItem.chip != null && firstItem.chip.GetChipCategory() == MasterChief.ChipCategory.SpeicialChip)
        {
            firstItem.chip.Highlight(false);
        }
        firstItem = null;
        secondItem = null;
        isSwaping = false;
        isSelected = false;
        canTakeInput = true;
        showHintTimer = 0;
        // These flags re-arm the turn: the next exit charges a move, and the next OnEnter advances
        // enemies and runs conveyors unless something clears them first.
        Singleton<GameController>.Instance.ShouldDecreaseMove = true;
        isMoveCharged = false;
        Singleton<GameController>.Instance.IsExcuteConveyor = true;
        curSwapPair = new KeyValuePair<Slot, Slot>(null, null);

    }

    //If can't match, swap back 2 items
    void FinishSwapBack()
    {
        levelController.DeHighlightChip();
        // Swap is called a second time on the same pair to restore the data swapped in FinishSwap.
        firstItem.Swap(secondItem);
        Reset();
        ChangeState(MasterChief.UserInputState.WaitForInput);
    }

    //Show match hint
    public void ShowHint()
    {
        // Every entry in HintItems must be a Chip, since each one is cast to Chip.
        foreach (Item item in levelController.HintItems)
        {
            ((Chip)item).PlayHintAnim();
        }
    }

    public void CancelHint()
    {
        if (levelController.HintItems.Count <= 0)
        {
            return;
        }
        foreach (Item item in levelController.HintItems)
        {
            ((Chip)item).CancelHint();
        }
    }
    /// <summary>
    /// Values other than these three are ignored.
    /// </summary>
    public void ChangeState(MasterChief.UserInputState newState)
    {
        switch (newState)
        {
            case MasterChief.UserInputState.WaitForInput:
                userInputFsm.ChangeToState(waitForInputState);
                break;
            case MasterChief.UserInputState.HoldOn:
                userInputFsm.ChangeToState(holdOnState);
                break;

            case MasterChief.UserInputState.Swipe:
                userInputFsm.ChangeToState(swipeState);
                break;
            default:
                break;
        }
    }

    #region Set chip order, for conveyor
    void SetStartChipBeforConveyor()
    {
        levelController.ConveyorController.SetChipBeforConveyEachConveyor();
    }
    #endregion
    /// <summary>
    /// Returns true when the game leaves for PreGameOver or GameOver, and OnEnter stops there.
    /// Example on a score stage with target 5000: score 4200 and 0 moves first gives PreGameOver.
    /// If moves are still 0 on the next entry, the second branch sets IsFinishAllTargets false and
    /// ends in GameOver; moves above zero with targets unmet return false.
    /// </summary>
    bool CheckMoveAndCompleteStageNormal()
    {
        if (!levelController.IsFinishAllTargets && levelController.Moves <= 0 && !isPreGameOverShown)
        {
            // A score stage whose score already meets the target is won outright when moves run
            // out.
            if (Singleton<GameController>.Instance.Setting.gameStage == MasterChief.GameStage.Score && Singleton<GameController>.Instance.Score >= Singleton<GameController>.Instance.TargetController.GetScoreTarget())
            {
                levelController.IsFinishAllTargets = true;
                levelController.ChangeState(MasterChief.GameState.GameOver);
                return true;
            }
            levelController.ChangeState(MasterChief.GameState.PreGameOver);
            isPreGameOverShown = true;
            return true;
        }
        //After level doesn't have move, we check targets again
        else if (levelController.IsFinishAllTargets || levelController.Moves <= 0)
        {

            // On score stages the result is decided by the score alone, overriding any earlier
            // IsFinishAllTargets value.
            if (Singleton<GameController>.Instance.Setting.gameStage == MasterChief.GameStage.Score)
            {
                if (Singleton<GameController>.Instance.Score >= Singleton<GameController>.Instance.TargetController.GetScoreTarget())
                {
                    levelController.IsFinishAllTargets = true;
                }
                else
                {
                    levelController.IsFinishAllTargets = false;
                }
            }
            levelController.ChangeState(MasterChief.GameState.GameOver);
            return true;
        }
        return false;
    }
    Vector3 posHonor;
    /// <summary>
    /// Picks the highest honor index whose threshold TotalElementsMatched reaches, walking indices
    /// down to 1, so index 0 never plays. Example with thresholds 0, 10, 20, 30 and 25 matched:
    /// index 3 fails, so index 2 plays. The counter is zeroed whether or not an honor played.
    /// </summary>
    void CheckHonorPlayer()
    {
        int lenElement = Singleton<GameManager>.Instance.gameConfig.listScoreHonor.Length;
        for (int i = lenElement - 1; i > 0; i--)
        {
            if (levelController.TotalElementsMatched >= Singleton<GameManager>.Instance.gameConfig.listScoreHonor[i])
            {
                posHonor = levelController.CenterPos;
                // The effect is spawned 2 units above the board centre.
                posHonor.y += 2f;
                levelController.Pooler.InstantiateEffHonor((MasterChief.TypeHonor)(byte)i, posHonor);
                Singleton<AudioManager>.Instance.PlayHonor((MasterChief.TypeHonor)(byte)i);
                break;
            }
        }
        levelController.TotalElementsMatched = 0;
    }


    #region show Suggest Booster Panel
    bool isCheckShowSucggest;
    bool isStartGame;
    private WaitForSeconds timeWaitCheckMove;

    private void CheckShowSuggestUseBooster()
    {


    }
    #endregion
    #region tiến xử lý combo(start)
    /// <summary>
    /// True when either chip is a rainbow chip, whatever the other one is.
    /// </summary>
    private bool isCheckRunRainbowSpecial()
    {   
        if ((firstItem.chip.GetChipCategory() == MasterChief.ChipCategory.SpecialRainbowChip) || (secondItem != null && secondItem.chip.GetChipCategory() == MasterChief.ChipCategory.SpecialRainbowChip))
        {
            return true;
        }
        return false;
    }

    private bool IsCheckComboCandysStriped()
    {
        if ((firstItem.chip.GetChipCategory() == MasterChief.ChipCategory.SpeicialChip && firstItem.chip.GetTypeSpecialChip() == MasterChief.TypeSpecialChip.SpecialStriped)
                    && secondItem != null && secondItem.chip.GetChipCategory() == MasterChief.ChipCategory.SpeicialChip
                        && secondItem.chip.GetTypeSpecialChip() == MasterChief.TypeSpecialChip.SpecialStriped)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Accepts striped with wrap in either order. The unparenthesised || still yields the two order
    /// cases because &amp;&amp; binds tighter.
    /// </summary>
    private bool IsCheckComboStripedWrap()
    {
        if ((firstItem.chip.GetChipCategory() == MasterChief.ChipCategory.SpeicialChip && firstItem.chip.GetTypeSpecialChip() == MasterChief.TypeSpecialChip.SpecialStriped)
                    && secondItem != null && secondItem.chip.GetChipCategory() == MasterChief.ChipCategory.SpeicialChip
                        && secondItem.chip.GetTypeSpecialChip() == MasterChief.TypeSpecialChip.SpecialWrap ||
                        ((firstItem.chip.GetChipCategory() == MasterChief.ChipCategory.SpeicialChip && firstItem.chip.GetTypeSpecialChip() == MasterChief.TypeSpecialChip.SpecialWrap)
                    && secondItem != null && secondItem.chip.GetChipCategory() == MasterChief.ChipCategory.SpeicialChip
                        && secondItem.chip.GetTypeSpecialChip() == MasterChief.TypeSpecialChip.SpecialStriped))
        {
            return true;
        }
        return false;
    }

    private bool IsCheckComboWrapWrap()
    {
        if ((firstItem.chip.GetChipCategory() == MasterChief.ChipCategory.SpeicialChip && firstItem.chip.GetTypeSpecialChip() == MasterChief.TypeSpecialChip.SpecialWrap)
                    && secondItem != null && secondItem.chip.GetChipCategory() == MasterChief.ChipCategory.SpeicialChip
                        && secondItem.chip.GetTypeSpecialChip() == MasterChief.TypeSpecialChip.SpecialWrap)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Wrap with rainbow in either order; &amp;&amp; binds tighter than ||, so each side of the ||
    /// is one order.
    /// </summary>
    private bool IsCheckComboWrapRainbow()
    {
        if ((firstItem.chip.GetChipCategory() == MasterChief.ChipCategory.SpeicialChip && firstItem.chip.GetTypeSpecialChip() == MasterChief.TypeSpecialChip.SpecialWrap)
                    && secondItem != null && secondItem.chip.GetChipCategory() == MasterChief.ChipCategory.SpecialRainbowChip ||
                     (firstItem.chip.GetChipCategory() == MasterChief.ChipCategory.SpecialRainbowChip)
                    && secondItem != null && secondItem.chip.GetChipCategory() == MasterChief.ChipCategory.SpeicialChip
                    && secondItem.chip.GetTypeSpecialChip() == MasterChief.TypeSpecialChip.SpecialWrap)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Same shape as the check above, for striped with rainbow.
    /// </summary>
    private bool IscheckComboStripedRainbow()
    {
        if ((firstItem.chip.GetChipCategory() == MasterChief.ChipCategory.SpeicialChip && firstItem.chip.GetTypeSpecialChip() == MasterChief.TypeSpecialChip.SpecialStriped)
                    && secondItem != null && secondItem.chip.GetChipCategory() == MasterChief.ChipCategory.SpecialRainbowChip ||
                     (firstItem.chip.GetChipCategory() == MasterChief.ChipCategory.SpecialRainbowChip)
                    && secondItem != null && secondItem.chip.GetChipCategory() == MasterChief.ChipCategory.SpeicialChip
                    && secondItem.chip.GetTypeSpecialChip() == MasterChief.TypeSpecialChip.SpecialStriped)
        {
            return true;
        }
        return false;
    }
    private bool IsCheckComboRainbow()
    {
        if ((firstItem.chip.GetChipCategory() == MasterChief.ChipCategory.SpecialRainbowChip)
                    && secondItem != null && secondItem.chip.GetChipCategory() == MasterChief.ChipCategory.SpecialRainbowChip)
        {
            return true;
        }
        return false;
    }
    #endregion
}
