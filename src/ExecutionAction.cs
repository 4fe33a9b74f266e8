/*
 * Runs the board after a player action until it settles. OnEnter picks one handler, applies its
 * effect, then refills the board and clears cascading matches before switching the game to
 * WaitingUser. The handler is chosen in a fixed order: an active booster, then a rainbow chip in
 * either swapped slot, then a plain drop-and-clear when ShouldDecreaseMove or IsExcuteConveyor is
 * false, then one of the combo flags, and otherwise a direct match search. Refilling goes through
 * CheckDropAndGenerate, whose wait is sized by the maxima that SetDropTarget and
 * SetNewChipPosition leave in dropRowMax and numberWaitDrop. Match clearing loops GetMatches,
 * FilterCombines and destruction over the shared combineList, finalCombines and scanItemList until
 * no match remains, and Init must run before OnEnter because it creates these lists and the
 * topping controller.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Common.FSM;
using UnityEngine;
using MasterChief;

public class ExecutionAction : FSMAction 
{
    // Lọc tất cả các combine, tránh bị trùng item ở nhiều combine khác nhau
    // Ex: số 3 trùng số 1, nên chỉ lấy 3, không lấy kết hợp luôn số 1
    List<Combine> combineList;

    // Là danh sách các combine đã lọc xong và được sử dụng, thứ tự list sắp xếp giảm dần theo số item
    List<Combine> finalCombines;

    // Dành cho lineclear, hỗ trợ find vệt tron 1 sò, tránh bị item find nhiều vòng
    List<Item> scanItemList;
     
    /// <summary>
    /// Largest drop distance, in rows, found during one CheckDropAndGenerate pass. It is reset
    /// there, raised by SetDropTarget and SetNewChipPosition, and scales the wait before the pass
    /// ends.
    /// </summary>
    int dropRowMax;
    GameController levelController;

    /// <summary>
    /// Set only in the final branch of OnEnter from the two swapped items and handed to
    /// ExecuteSpecialAbility; the other branches leave whatever value an earlier move stored.
    /// </summary>
    SwipeDirection swapDirection;

    /// <summary>
    /// True when a non-Order level has a chip target at Topping8 or above; only then do the drop
    /// passes also run CheckCollectTopping.
    /// </summary>
    private bool shouldCollectTopping = false;
    /// <summary>
    /// Chips created by the generators in the latest SetNewChipPosition call. The same list
    /// instance is handed to ToppingController in Init, so what is cleared or added here is what
    /// the topping controller sees.
    /// </summary>
    private List<Chip> newGeneratedChip;
    public ToppingController toppingController;
    /// <summary>
    /// Largest count of staggered drops in any single column across the three SetDropTarget passes;
    /// each unit adds gameConfig.timeWaitDrop to the wait in CheckDropAndGenerate.
    /// </summary>
    private int numberWaitDrop;
    /// <summary>
    /// One event object created in Init and reused, with its fields overwritten, every time the
    /// tutorial event is raised.
    /// </summary>
    private TutorialEvent tutorialEvent;
    /// <summary>
    /// The last chip met while walking a column in SetDropTarget. It is a field and is not reset
    /// per slot or per column, so a slot without a chip refers to the chip seen before it.
    /// </summary>
    Chip curChipCheck;

    public ExecutionAction(FSMState owner) : base(owner)
    {
    }

    /// <summary>
    /// Must be called before the action is entered: it binds the controller, allocates the match
    /// and drop buffers, builds the ToppingController around newGeneratedChip, and decides whether
    /// topping collection applies to this level.
    /// </summary>
    public void Init(GameController controller)
    {
        levelController = controller;
   
        combineList = new List<Combine>(20);

        finalCombines = new List<Combine>(20);
        scanItemList = new List<Item>(81);
        newGeneratedChip = new List<Chip>(81);
        shouldCollectTopping = false;
        toppingController = new ToppingController(levelController, newGeneratedChip);
        tutorialEvent = new TutorialEvent();
        // Order-stage levels skip the scan, so shouldCollectTopping stays false for them.
        if(levelController.Setting.gameStage != GameStage.Order)
        {
            for(int i = 0; i < levelController.Setting.targets.Count; i++)
            {
                // Target type and chip id are compared as ints against the enums; any chip target
                // whose id is Topping8 or higher turns collection on, and further matching targets
                // just set it again.
                if(levelController.Setting.targets[i].Type == (int)TargetType.Chip
                && levelController.Setting.targets[i].Chip >= (int)ChipType.Topping8)
                {
                    shouldCollectTopping = true;
                }
            }
        }
    }

    /// <summary>
    /// Resets combineList, then starts exactly one coroutine on the controller. The rainbow
    /// branches exclude all three rainbow combo flags, so a rainbow paired with a wrap, striped or
    /// rainbow chip falls through to the combo branches instead.
    /// </summary>
    public override void OnEnter()
    {
        combineList.Clear();
    	// A booster takes priority over every swap-based branch, even when a rainbow chip was
    	// swapped.
    	if(Singleton<GameController>.Instance.BoosterController.CurrentBooster != TypeBooster.None) 
      	{
	  		levelController.StartCoroutine(ExecuteBooster());	  
	  	}
      	else if( levelController.FirstSwapItem != null && levelController.FirstSwapItem.chip.GetChipCategory() == ChipCategory.SpecialRainbowChip &&
            !levelController.isExcuteComboWrapRainbow && !levelController.isExcuteComboStripedRainbow && !levelController.isExcuteComboRainbow)
        {
            // The rainbow chip goes first and the other swapped chip second; ExcuteRainbowSpecial
            // hands the second one to SetupChipDestroy.
            levelController.StartCoroutine(ExcuteRainbowSpecial(levelController.FirstSwapItem.chip, levelController.SecondSwapItem.chip));
        }
        else if( levelController.SecondSwapItem != null && levelController.SecondSwapItem.chip.GetChipCategory() == ChipCategory.SpecialRainbowChip &&
            !levelController.isExcuteComboWrapRainbow && !levelController.isExcuteComboStripedRainbow && !levelController.isExcuteComboRainbow)
        {
            // Same as the previous branch with the items reversed, reached when the first swapped
            // item is missing or not a rainbow chip.
            levelController.StartCoroutine(ExcuteRainbowSpecial(levelController.SecondSwapItem.chip, levelController.FirstSwapItem.chip));
        } 
        else if(!levelController.ShouldDecreaseMove || ! levelController.IsExcuteConveyor)
        {
            // The combo flags are not examined on this path; the board is refilled first and then
            // searched for matches.
            levelController.StartCoroutine(DropAndClearMatches());
        }
        else
        {
           if (levelController.isExcuteComboStriped)
            {
                // Each combo flag is cleared before its coroutine starts, so a later OnEnter does
                // not repeat the same combo.
                levelController.isExcuteComboStriped = false;
                levelController.StartCoroutine(ExcuteCombo(levelController.FirstSwapItem.chip, levelController.SecondSwapItem));
            }
            else if (levelController.isExcuteComboStripedWrap)
            {
                levelController.isExcuteComboStripedWrap = false;
                // The first item's chip acts when it is striped; otherwise the second item's chip
                // acts, with the other item's slot as the target.
                if (levelController.FirstSwapItem.chip.GetTypeSpecialChip() == TypeSpecialChip.SpecialStriped)
                {
                    levelController.StartCoroutine(ExcuteComboTripedWrap(levelController.FirstSwapItem.chip, levelController.SecondSwapItem));
                }
                else
                {
                    levelController.StartCoroutine(ExcuteComboTripedWrap(levelController.SecondSwapItem.chip, levelController.FirstSwapItem));
                }
            }
            else if (levelController.isExcuteComboWrap)
            {
                levelController.isExcuteComboWrap = false;
                levelController.StartCoroutine(ExcuteComboWrap(levelController.FirstSwapItem.chip, levelController.SecondSwapItem));
            }
            else if (levelController.isExcuteComboWrapRainbow)
            {
                levelController.isExcuteComboWrapRainbow = false;
                // The chip that is not the wrap goes first because ExcuteComboRainbowWrap casts it
                // to RainbowChip and gives it the wrap chip to destroy.
                if (levelController.FirstSwapItem.chip.GetTypeSpecialChip() == TypeSpecialChip.SpecialWrap)
                {
                    levelController.StartCoroutine(ExcuteComboRainbowWrap(levelController.SecondSwapItem.chip, levelController.FirstSwapItem.chip));
                }
                else
                {
                    levelController.StartCoroutine(ExcuteComboRainbowWrap(levelController.FirstSwapItem.chip, levelController.SecondSwapItem.chip));
                }
            }
            else if (levelController.isExcuteComboStripedRainbow)
            {
                levelController.isExcuteComboStripedRainbow = false;
                // As with the wrap combo, the chip that is not striped goes first so it can be
                // cast to RainbowChip.
                if (levelController.FirstSwapItem.chip.GetTypeSpecialChip() == TypeSpecialChip.SpecialStriped)
                {
                    levelController.StartCoroutine(ExcuteComboRainbowStriped(levelController.SecondSwapItem.chip, levelController.FirstSwapItem.chip));
                }
                else
                {
                    levelController.StartCoroutine(ExcuteComboRainbowStriped(levelController.FirstSwapItem.chip, levelController.SecondSwapItem.chip));
                }
            }
            else if (levelController.isExcuteComboRainbow)
            {
                levelController.isExcuteComboRainbow = false;
                levelController.StartCoroutine(ExcuteComboRainbow(levelController.FirstSwapItem.chip, levelController.SecondSwapItem.chip));
            }
            else
            {
                // The swap direction is stored before matching so FindAndClearMatchesItem can pass
                // it to each special chip's ExecuteSpecialAbility.
                swapDirection = levelController.GetDirection(levelController.FirstSwapItem, levelController.SecondSwapItem);
                // A plain swap starts straight from match finding, without an initial drop pass.
                levelController.StartCoroutine(ClearMatchedItems());
            }
        }             
        // Unity runs a started coroutine up to its first yield before StartCoroutine returns, so
        // this call happens after the chosen handler's first step, not after the handler finishes.
        levelController.RandomChipMakeEasy();
    }

    public override void OnExit()
    {
    }

    public override void OnUpdate()
    {
    }

    /// <summary>
    /// Refills the board once: drop targets are computed in the order bottom, left, right,
    /// generated chips are placed, toppings are added, drops start, and the coroutine then waits.
    /// Example: dropRowMax 3, TimeItemDropDiagonal 0.1, numberWaitDrop 2 and timeWaitDrop 0.05 give
    /// (3 + 1) × 0.1 + 2 × 0.05 = 0.5 seconds.
    /// </summary>
    public IEnumerator CheckDropAndGenerate()
    {
        // Both counters are reset here and only raised by the calls below, so they hold maxima for
        // this pass alone.
        dropRowMax = 0;
        numberWaitDrop = 0;
       
        SetDropTarget(DropDirection.Bottom); 
        SetDropTarget(DropDirection.Left);
        SetDropTarget(DropDirection.Right);

        var dropCount = SetNewChipPosition();
        // The generators' largest column drop may exceed every existing chip's drop, so it is
        // folded into the same maximum.
        dropRowMax = dropCount > dropRowMax ? dropCount : dropRowMax;
        toppingController.SetNewTopping();
        // Runs last, after every drop target, generated chip position and topping has been set.
        DropItems();
        yield return new WaitForSeconds((dropRowMax + 1) * Singleton<GameController>.Instance.TimeItemDropDiagonal + numberWaitDrop* Singleton<GameManager>.Instance.gameConfig.timeWaitDrop);        
    }

    private IEnumerator ExcuteColContainInputTeleport(int numberChip)
    {
       if (numberChip <= 0)
            yield break;
        Slot slot = null;
        Slot topSlot = null;
        for (var i = 0; i < levelController.Setting.totalColumns; i++)
        {
            slot = levelController.GetSlot(i, 0);
            if (slot != null && slot.specialSlot != null
                && slot.specialSlot.typeSlotSpecial == TYPE_SLOT_SPECIAL.INPUT_TELEPORT)
            {
                break;
            }
        }
        topSlot = slot;
        var targetPos = slot.transform.position;
        targetPos.y -= Singleton<GameController>.Instance.SlotSize.y;
        while (numberChip > 0)
        {
            var numberSpace = 0;
            slot = topSlot;
            var chipTemp = topSlot.chip;
            topSlot.chip = null;
            chipTemp.Slot = null;
            numberSpace = Mathf.RoundToInt(Vector3.Distance(chipTemp.transform.position, targetPos) / Singleton<GameController>.Instance.SlotSize.y);
            LeanTween.move(chipTemp.gameObject, targetPos, Singleton<GameManager>.Instance.gameConfig.dropTime * numberSpace).
                setOnComplete(() =>
                {
                    chipTemp.DestroyWithoutAnimation(false);
                }
                );
            topSlot = slot.TopNeighbor();
            numberChip--;
        }
        yield return levelController.StartCoroutine(CheckDropAndGenerate());
    }

    private int NumberChipTeleport()
    {
        Slot slot = null;
        int numberChip = 0;
        for (var i = 0; i < levelController.Setting.totalColumns; i++)
        {
            slot = levelController.GetSlot(i, levelController.Setting.totalRows - 1);
            if (slot != null && slot.specialSlot != null
                && slot.specialSlot.typeSlotSpecial == TYPE_SLOT_SPECIAL.OUTPUT_TELEPORT)
            {
                break;
            }
        }
        ItemGenerator itemGenerate;
        if (slot != null && levelController.ItemGenerateSlots.TryGetValue(slot.col, out itemGenerate))
        {
            numberChip = itemGenerate.CountNewChipGen;
            itemGenerate.CountNewChipGen = 0;
        }
        return numberChip;
    }

    private void StoreChipInColTeleport()
    {
        Slot slot = null;
        Slot tempSlot = null;
        for (var i = 0; i < levelController.Setting.totalColumns; i++)
        {
            slot = levelController.GetSlot(i, 0);
            if (slot != null && slot.specialSlot != null
                && slot.specialSlot.typeSlotSpecial == TYPE_SLOT_SPECIAL.INPUT_TELEPORT)
            {
                break;
            }
        }
        tempSlot = slot;
        while (tempSlot != null)
        {
            slot = tempSlot;
            tempSlot = slot.TopNeighbor();
        }
    }

    private bool IsColContainOutputTeleport(int col)
    {
        ItemGenerator itemGenerate;
        if (levelController.ItemGenerateSlots.TryGetValue(col, out itemGenerate)
                && itemGenerate.IsSlotOutputTeleport())
        {
            return true;
        }
        return false;
    }


    ///////////////////////////////////////////////////////////////
    #region ComboSpecialAction

    public IEnumerator ExcuteRainbowSpecial(Chip chip, Chip chipDestroy)
    {
        // The cast relies on chip being a RainbowChip; OnEnter only sends the swapped item whose
        // category is SpecialRainbowChip.
        var rainbow = (RainbowChip)chip;
        rainbow.SetupChipDestroy(chipDestroy);
        // The rainbow's ability is awaited in full before the board refills, and
        // DropAndClearMatches then ends the action.
        yield return chip.ExecuteSpecialAbility(swapDirection, true);

        yield return levelController.StartCoroutine(DropAndClearMatches());
    }

    /// <summary>
    /// Same shape as ExcuteRainbowSpecial, but the rainbow runs its wrap combo; chipWrap is
    /// registered as its chip to destroy before the effect starts.
    /// </summary>
    public IEnumerator ExcuteComboRainbowWrap(Chip chip, Chip chipWrap)
    {
        var rainbow = (RainbowChip)chip;
        rainbow.SetupChipDestroy(chipWrap);
        yield return chip.ExcuteComboRainbowWrap(true);       
        yield return levelController.StartCoroutine(DropAndClearMatches());
    }

    /// <summary>
    /// Striped counterpart of ExcuteComboRainbowWrap: the rainbow is cast, given the striped chip,
    /// and runs its striped combo.
    /// </summary>
    public IEnumerator ExcuteComboRainbowStriped(Chip chip, Chip chipStrioed)
    {
        var rainbow = (RainbowChip)chip;
        rainbow.SetupChipDestroy(chipStrioed);
        yield return chip.ExcuteComboRainbowStripedRainbow(true);
        yield return levelController.StartCoroutine(DropAndClearMatches());
    }

    public IEnumerator ExcuteCombo(Chip chip, Slot slotSecond)
    {
        // Runs the first swapped chip's candy combo with the second item's slot, as OnEnter passes
        // them; ExcuteComboTripedWrap and ExcuteComboWrap below take the same chip-and-slot pair.
        yield return chip.ExcuteComboCandy(true, slotSecond);
        yield return levelController.StartCoroutine(DropAndClearMatches());
    }

    public IEnumerator ExcuteComboTripedWrap(Chip chip, Slot slotWrap)
    {
        yield return chip.ExcuteComboStripedWrap(true, slotWrap);
        yield return levelController.StartCoroutine(DropAndClearMatches());
    }

    public IEnumerator ExcuteComboWrap(Chip chip, Slot slotSecond)
    {
        yield return chip.ExcuteComboWrapWrap(true, slotSecond);
        yield return levelController.StartCoroutine(DropAndClearMatches());
    }

    public IEnumerator ExcuteComboRainbow(Chip chipOne, Chip chipTow)
    {
        yield return chipOne.ExcuteComboRainbow();
        yield return levelController.StartCoroutine(DropAndClearMatches());
    }
    #endregion
    ///////////////////////////////////////////////////////////////

    IEnumerator ExecuteBooster()
    {
  	    // The booster is applied at the first swapped item and fully awaited before the refill and
  	    // cascade loop.
  	    yield return levelController.StartCoroutine(levelController.BoosterController.ExecuteBooster(levelController.FirstSwapItem));
  	    yield return levelController.StartCoroutine(DropAndClearMatches());   
    }
    
    IEnumerator DropAndClearMatches()
    {
		// Shared tail of most handlers: one refill, toppings if the level collects them, the
		// cascade loop, then control returns to the player through WaitingUser.
		yield return levelController.StartCoroutine(CheckDropAndGenerate());
		if (shouldCollectTopping)
		{
		    yield return levelController.StartCoroutine(CheckCollectTopping());
		}
        yield return FindAndClearMatchesItem();
        levelController.ChangeState(GameState.WaitingUser);
    }

    IEnumerator ClearMatchedItems()
    {
        // Matching starts on the board as the swap left it; a refill happens only inside the
        // cascade loop after something is cleared.
        yield return FindAndClearMatchesItem();
        levelController.ChangeState(GameState.WaitingUser);
    }

    public IEnumerator FindAndClearMatchesItem()
    {
        // Repeats until a search finds no match. Each wave creates special chips and breaks blocks
        // for the accepted combines, fires or destroys every matched item, waits, refills, and
        // searches again. A board with no match leaves at once, without a sound or a wait.
        GetMatches();
        while (finalCombines.Count > 0)
        {
            Singleton<AudioManager>.Instance.PlayExplosion();
            for (int i = 0; i < finalCombines.Count; i++)
            {
                // Special chips come only from accepted combines; CheckBreakBlock is called for
                // each item index of that combine.
                finalCombines[i].SetSpecialChip();

                var itemCount = finalCombines[i].Items.Count;
                for (int j = 0; j < itemCount; j++)
                {
                    finalCombines[i].CheckBreakBlock(j);
                }
                // The tutorial call sits inside the combine loop, but its flag makes it act at
                // most once.
                ExcuteUiTutorial();
            }

            int numberExcute = 0;
            // scanItemList holds the items of every found combine, rejected ones included, so all
            // matched items are handled here.
            for (int i = 0; i < scanItemList.Count; i++)
            {
                // The cast assumes every matched item is a Chip.
                var chip = (Chip)scanItemList[i];
                if (chip.GetChipCategory() == ChipCategory.SpeicialChip)
                {
                    // A special chip already queued in LineClearer is skipped so it is not fired a
                    // second time.
                    if (!levelController.LineClearer.IsSpecialChipOnQueue(chip))
                    {
                        numberExcute++;
                        // A special chip whose Slot is null by now is not run.
                        if (chip.Slot != null)
                        {
                            yield return chip.ExecuteSpecialAbility(swapDirection, true);
                        }
                    }
                }
                else
                {

                    // Ordinary chips are not awaited one by one; the fixed wait below covers their
                    // destruction.
                    scanItemList[i].Destroy(true, false);
                }
            }
           

            // Resets LineClearer's ClearChip count at the end of each wave.
            if (Singleton<GameController>.Instance.LineClearer.ClearChip > 0)
            {
                Singleton<GameController>.Instance.LineClearer.ClearChip = 0;
            }

            // Wait for item destroy
            yield return new WaitForSeconds(0.2f + levelController.TimeWaitEnemyDie);
            // The extra enemy wait is consumed once, so it only lengthens the wave that set it.
            levelController.TimeWaitEnemyDie = 0f;
            yield return levelController.StartCoroutine(CheckDropAndGenerate());
			if (shouldCollectTopping)
			{
			    yield return levelController.StartCoroutine(CheckCollectTopping());
			}

			// Must run before GetMatches, which clears combineList; this returns every combine of
			// the wave, accepted or not, to the pool. When the next search finds nothing,
			// combineList is already empty, so nothing pooled is left behind on exit.
			FreeCombineList();
            GetMatches();
        }
    }

	private IEnumerator CheckCollectTopping()
	{
	    // Keeps refilling for as long as CollectTopping returns true, so each collection is
	    // followed by another drop pass before the next check.
	    while (toppingController.CollectTopping())
	    {
            yield return levelController.StartCoroutine(CheckDropAndGenerate());
	    }
	}

	private void FreeCombineList()
    {
        // Hands every combine found this wave back to CombinePool; combineList itself is cleared
        // later by GetMatches.
        for (int i = 0; i < combineList.Count; i++)
        {
            Singleton<GameController>.Instance.CombinePool.Free(combineList[i]);
        }
    }

    /// <summary>
    /// Lọc tất cả các combine, tránh bị trùng item ở nhiều combine khác nhau
    /// Ex: số 3 trùng số 1, nên chỉ lấy 3, không lấy kết hợp luôn số 1
    /// </summary>
    void FilterCombines()
    {
        // Sắp xếp giảm dần
        combineList = combineList.OrderByDescending(x => x.CountItem()).ToList();

        // True means the combine shares an item with one already accepted, and
        // such a combine is rejected.
        bool isOverlapping;
        // Greedy pass over the sorted combines; ties keep the order GetMatches found them in,
        // since OrderByDescending is stable. The first combine never overlaps because GetMatches
        // emptied scanItemList, so finalCombines is non-empty whenever combineList is. Example: A
        // with 5 items, B with 3 items sharing one with A, and C with 3 separate items give
        // finalCombines A, C.
        for (int i = 0; i < combineList.Count; i++)
        {
            isOverlapping = false;

            // Kiểm tra tất cả item của mỗi combine
            // Nếu có item bị trùng thì bỏ qua combine đó
            for (int j = 0; j < combineList[i].Items.Count; j++)
            {
                if (scanItemList.Contains(combineList[i].Items[j]))
                {
                    isOverlapping = true;
                    break;
                }
            }

            // Nếu không bị trùng
            if (!isOverlapping)
            {
                // Thêm item vào scan list
                scanItemList.AddRange(combineList[i].Items);

                // Thêm combine vào final list
                finalCombines.Add(combineList[i]);
            }
        }

        // Runs after the greedy pass so rejected combines still contribute their items: in the
        // example, B's two items outside A are destroyed too, but B creates no special chip.
        FilterAllItemInCombines();
    }

    /// <summary>
    /// Scan all item in combine-> Add to scan item list
    /// </summary>
    private void FilterAllItemInCombines()
    {
        // Each item is added at most once; items already taken by accepted combines are skipped.
        for (int i = 0; i < combineList.Count; i++)
        {
            // Thêm các item chưa có vào scan list
            for (int j = 0; j < combineList[i].Items.Count; j++)
            {
                if (!scanItemList.Contains(combineList[i].Items[j]))
                {
                    scanItemList.Add(combineList[i].Items[j]);
                }
            }
        }
    }

    void DropItems()
    {
        // Walks each column in increasing row order, passing the value returned by each chip's
        // Drop into the next chip; a missing or empty slot resets it to 0, so the count never
        // carries across a gap.
        for (int col = 0; col < levelController.Setting.totalColumns; col++)
        {
            int spaces = 0;
            for (int row = 0; row < levelController.Setting.totalRows; row++)
            {
                Slot slot = levelController.GetSlot(col, row);
                if (slot != null && slot.chip != null)
                {
                    spaces = slot.chip.Drop(spaces);
                }
                else
                {
                    spaces = 0;
                }
            }
        }
    }

    public int SetNewChipPosition()
    {
        // Returns the largest drop count reported by any single column's generator, e.g. columns
        // reporting 2, 4 and 1 return 4; columns without a generator contribute nothing, and 0 is
        // returned when none exist.
        var dropCount = 0;
        // Cleared before filling because the list instance is shared with toppingController.
        newGeneratedChip.Clear();
        for (int col = 0; col < levelController.Setting.totalColumns; col++)
        {
            ItemGenerator itemGenerator;

            if (levelController.ItemGenerateSlots.TryGetValue(col, out itemGenerator))
            {
                int columnDropCount = itemGenerator.SetGeneratedChipPosition();
                // ChipList is copied into newGeneratedChip before Reset is called on the
                // generator.
                newGeneratedChip.AddRange(itemGenerator.ChipList);
                dropCount = columnDropCount > dropCount ? columnDropCount : dropCount;
                itemGenerator.Reset();
            }
        }
        return dropCount;
    }

    void GetMatches(FindDirection direction = FindDirection.Both, int matchesMin = 3)
    {
        // Rebuilds the three match lists from scratch by asking every existing slot, column by
        // column, for its combine. Those with at least matchesMin items are kept, the rest go back
        // to the pool, and FilterCombines then picks the non-overlapping set.
        combineList.Clear();
        finalCombines.Clear();
        scanItemList.Clear();
        for (var x = 0; x < levelController.Setting.totalColumns; x++)
        {
            for (var y = 0; y < levelController.Setting.totalRows; y++)
            {
                if (levelController.Slots[x, y] == null)
                {
                    continue;
                }
                Combine combine = levelController.Slots[x, y].FindMatches(direction, matchesMin);
                if (combine == null)
                {
                    continue;
                }
                if (combine.Items.Count >= matchesMin)
                {
                    combineList.Add(combine);
                    // A combine containing a swapped chip gets that chip as Key, and the first
                    // swapped item wins when both are in it; combines without either chip leave
                    // Key untouched.
                    if (levelController.FirstSwapItem != null && combine.Items.Contains(levelController.FirstSwapItem.chip))
                    {
                        combine.Key = levelController.FirstSwapItem.chip;
                    }
                    else if (levelController.SecondSwapItem != null && combine.Items.Contains(levelController.SecondSwapItem.chip))
                    {
                        combine.Key = levelController.SecondSwapItem.chip;
                    }
                }
                else
                {
                    // Combines below matchesMin are released at once, so only kept ones need
                    // FreeCombineList later.
                    Singleton<GameController>.Instance.CombinePool.Free(combine);
                }
            }
        }

        if (combineList.Count > 0)
        {
            FilterCombines();
        }
    }

    void SetDropTarget(DropDirection dropDirection)
    {
        // Right walks columns from last to first, and the other two directions from first to last;
        // the column body is otherwise the same. Slots that are missing or hold an obstacle are
        // skipped and do not count toward occupiedSlotInCol.
        if (dropDirection == DropDirection.Right)
        {
            for (int col = levelController.Setting.totalColumns - 1; col >= 0; col--)
            {
                int occupiedSlotInCol = 0;
                int numberWait = 0;
                for (int row = 0; row < levelController.Setting.totalRows; row++)
                {
                    Slot curSlot = levelController.GetSlot(col, row);
                    if (curSlot == null || (curSlot != null && curSlot.obstacle != null))
                        continue;
                    if (curSlot.chip != null)
                    {
                        curChipCheck = curSlot.chip;
                    }
                    var rowNumber = curSlot.SetItemDropTarget(dropDirection);
                    // A chip that moves gets the next wait index in its column unless it already
                    // has a non-zero one; e.g. three moving chips in one column get 0, 1 and 2 and
                    // leave numberWait at 3.
                    if (rowNumber > 0 && curChipCheck.indexDropInCol == 0)
                    {
                        curChipCheck.indexDropInCol = numberWait;
                        numberWait++;
                    }
                    dropRowMax = rowNumber > dropRowMax ? rowNumber : dropRowMax;
                    occupiedSlotInCol++;
                }
                ItemGenerator itemGenerate;
                // A column's generator runs only when the column has at least one usable slot;
                // numberWait is passed by ref so generated chips continue the same count.
                if (occupiedSlotInCol > 0 &&
                    levelController.ItemGenerateSlots.TryGetValue(col, out itemGenerate))
                {
                    int number = itemGenerate.GenerateChip(dropDirection, ref numberWait);
                    dropRowMax = dropRowMax > number ? dropRowMax : number;
                }
                // Kept as a maximum over all columns and all three direction passes, since
                // CheckDropAndGenerate resets it only once.
                numberWaitDrop = numberWaitDrop > numberWait ? numberWaitDrop : numberWait;
            }
        }
        else
        {
            for (int col = 0; col < levelController.Setting.totalColumns; col++)
            {
                int occupiedSlotInCol = 0;
                int numberWait = 0;
                for (int row = 0; row < levelController.Setting.totalRows; row++)
                {
                    Slot curSlot = levelController.GetSlot(col, row);
                    if (curSlot == null || (curSlot != null && curSlot.obstacle != null))
                        continue;
                    if (curSlot.chip != null)
                    {
                        curChipCheck = curSlot.chip;
                    }
                    var rowNumber = curSlot.SetItemDropTarget(dropDirection);
                    if (rowNumber > 0 && curChipCheck.indexDropInCol == 0)
                    {
                        curChipCheck.indexDropInCol = numberWait;
                        numberWait++;
                    }
                    dropRowMax = rowNumber > dropRowMax ? rowNumber : dropRowMax;
                    occupiedSlotInCol++;
                }

                ItemGenerator itemGenerate;
                if (occupiedSlotInCol > 0 &&
                    levelController.ItemGenerateSlots.TryGetValue(col, out itemGenerate))
                {
                    int number = itemGenerate.GenerateChip(dropDirection, ref numberWait);
                    dropRowMax = dropRowMax > number ? dropRowMax : number;
                }
                numberWaitDrop = numberWaitDrop > numberWait ? numberWaitDrop :numberWait;
            }
        }
    }

    /// <summary>
    /// The guided match of a tutorial level ends its guided step: the tutorial's event is raised
    /// once for the 1-based level.
    /// </summary>
    private void ExcuteUiTutorial()
    {
        // The flag is cleared before raising, so later calls return at once until the flag is set
        // again.
        if (!Helper.isShowTutMatchElement)
            return;
        Helper.isShowTutMatchElement = false;
        tutorialEvent.Level = Singleton<GameManager>.Instance.currentPlayLevel + 1;
        tutorialEvent.IsShowDialog = true;
        EventManager.Instance.Raise(tutorialEvent);
    }
}
