/*
 * Applies the selected booster to a tapped board slot. ExecuteBooster reads CurrentBooster and,
 * for ClearOneBlock, Teeth and Monster, runs a placement coroutine on the GameController. That
 * coroutine checks the slot, raises the shared PlaceBoosterEvent with its success flag, sets
 * CurrentBooster back to None on success, plays an effect and then breaks chips. ExecuteBooster
 * logs the booster and the current level afterwards. Teeth and Monster sweep three adjacent rows
 * or columns through LineClearer, pass special chips they meet to TryToAddSpecialChip, and call
 * ExecutePendingSpecialChips after the sweep.
 */
using System.Collections;
using UnityEngine;

public class BoosterController
{
    /// <summary>
    /// BoosterController is not a MonoBehaviour, so its nested coroutines are started on this
    /// GameController. Yielding the returned Coroutine makes ExecuteBooster wait until the
    /// placement finishes.
    /// </summary>
    private GameController levelController;

    /// <summary>
    /// One event object is reused for every placement: ExecuteBooster stamps Type, and each
    /// placement path overwrites IsSuccess before raising it.
    /// </summary>
    public PlaceBoosterEvent placeEventData;

    public MasterChief.BoosterType CurrentBooster { get; set; }

    public MasterChief.BoosterType CurrentBuyBooster { get; set; }

    /// <summary>
    /// Number of lines the Teeth and Monster boosters clear, centred on the tapped line: 3 / 2
    /// gives 1 line on each side.
    /// </summary>
    private int breakLineNum = 3;
    /// <summary>
    /// Cached 0.3 s pause shared by the placement coroutines, so yielding it allocates no new
    /// WaitForSeconds.
    /// </summary>
    private WaitForSeconds waitForPlacingItem;

    public BoosterController(GameController _levelController)
    {
        levelController = _levelController;
        CurrentBooster = MasterChief.BoosterType.None;
        CurrentBuyBooster = MasterChief.BoosterType.None;
        placeEventData = new PlaceBoosterEvent();
        waitForPlacingItem = new WaitForSeconds(0.3f);
    }

    /// <summary>
    /// Runs the placement for the selected booster on the tapped slot and waits for it to finish.
    /// The log call at the end runs on every path, including rejected placements and the
    /// unknown-booster branch.
    /// </summary>
    public IEnumerator ExecuteBooster(Slot slot)
    {
        // Copied before dispatch because successful placements set CurrentBooster back to None;
        // the switch and the final log both use this copy.
        MasterChief.BoosterType booster = CurrentBooster;
        placeEventData.Type = booster;
        switch (booster)
        {
            case MasterChief.BoosterType.ClearOneBlock:
                yield return levelController.StartCoroutine(ClearOneSlot(slot));
                break;
            // HandSwap does nothing here beyond yielding a frame. The swap itself is resolved in
            // WaitForUserAction.FinishSwap, which raises its own placement event.
            case MasterChief.BoosterType.HandSwap:
                yield return 0;
                break;
            case MasterChief.BoosterType.Teeth:
                yield return levelController.StartCoroutine(PlaceBoosterTeeth(slot));
                break;
            case MasterChief.BoosterType.Monster:
                yield return levelController.StartCoroutine(PlaceBoosterMonster(slot));
                break;
            // Any other booster, None included, is reported as a failed placement at once.
            default:
                placeEventData.IsSuccess = false;
                EventManager.Instance.Raise(placeEventData);
                break;
        }
        Singleton<PlayerDataManager>.Instance.LogEvent(StringParameters.LevelBalance_Boosters, StringParameters.LevelBalance_Boosters_BoosterType_ + booster, StringParameters.LevelBalance_Boosters_Level_ + Singleton<GameManager>.Instance.currentPlayLevel);
    }

    /// <summary>
    /// Breaks every slot on the board after a fire effect at the board centre. It walks all columns
    /// and rows and skips positions where GetSlot returns null.
    /// </summary>
    private IEnumerator PlaceFire(Slot slot)
    {
        Singleton<GameController>.Instance.TotalItemCollectOneMove = 0;
        placeEventData.IsSuccess = true;
        EventManager.Instance.Raise(placeEventData);
        Singleton<GameController>.Instance.Pooler.InstanceBoosterFire(levelController.CenterPos);
        yield return new WaitForSeconds(3f);
        Singleton<AudioManager>.Instance.PlayFire();
        for (int i = 0; i < levelController.Setting.totalColumns; i++)
        {
            for (int j = 0; j < levelController.Setting.totalRows; j++)
            {
                Slot slotExcute = levelController.GetSlot(i, j);
                if (slotExcute != null)
                {
                    slotExcute.BreakEverything(false, true);
                }
            }
        }
        Singleton<GameController>.Instance.TimeWaitEnemyDie = 0;
    }
    /// <summary>
    /// Accepts only a simple chip with no block on it. A rejection sets IsSuccess to false without
    /// raising the event and leaves CurrentBooster selected.
    /// </summary>
    private IEnumerator PlaceBomb(Slot slot)
    {
        if (slot.chip == null || slot.chip.GetChipCategory() != MasterChief.ChipCategory.SimpleChip || slot.chip.Block != null)
        {
            placeEventData.IsSuccess = false;
            yield return null;
        }
        else
        {
            this.CurrentBooster = MasterChief.BoosterType.None;
            // The target counter is updated first, while slot.chip and its Info are still
            // readable; this chip counts as one normal item of its type.
            Singleton<GameController>.Instance.TargetController.UpdateTarget((int)MasterChief.TypeTarget.NormalItem, slot.chip.Info.itemType, 1);
            // NextItemType is set to Stripped before Destroy is called; PlaceMultiLineBreaker and
            // PlaceCrossBreaker skip this step.
            slot.chip.NextItemType = (int)MasterChief.NormalItemType.Stripped;
            slot.chip.Destroy(true, false);
            placeEventData.IsSuccess = true;
            EventManager.Instance.Raise(placeEventData);
            yield return waitForPlacingItem;
        }
    }

    private IEnumerator PlaceMultiLineBreaker(Slot slot)
    {
        if (slot.chip == null || slot.chip.GetChipCategory() != MasterChief.ChipCategory.SimpleChip || slot.chip.Block != null)
        {
            // Block nên không được dùng
            placeEventData.IsSuccess = false;
            yield return null;
        }
        else
        {
            this.CurrentBooster = MasterChief.BoosterType.None;
            Singleton<GameController>.Instance.TargetController.UpdateTarget((int)MasterChief.TypeTarget.NormalItem, slot.chip.Info.itemType, 1);
            slot.chip.Destroy(true, false);
            placeEventData.IsSuccess = true;
            EventManager.Instance.Raise(placeEventData);
            yield return waitForPlacingItem;
        }
    }

    private IEnumerator PlaceCrossBreaker(Slot slot)
    {
        if (slot.chip == null || slot.chip.GetChipCategory() != MasterChief.ChipCategory.SimpleChip || slot.chip.Block != null)
        {
            placeEventData.IsSuccess = false;
            yield return null;
        }
        else
        {
            this.CurrentBooster = MasterChief.BoosterType.None;
            Singleton<GameController>.Instance.TargetController.UpdateTarget((int)MasterChief.TypeTarget.NormalItem, slot.chip.Info.itemType, 1);
            slot.chip.Destroy(true, false);
            placeEventData.IsSuccess = true;
            EventManager.Instance.Raise(placeEventData);
            yield return waitForPlacingItem;
        }
    }

    /// <summary>
    /// Accepts a slot with no obstacle whose chip is missing or a simple chip, so an empty slot is
    /// allowed. On success it raises the event and shows the effect first, then breaks the slot
    /// after the 0.3 s pause.
    /// </summary>
    private IEnumerator ClearOneSlot(Slot slot)
    {
        if (slot.obstacle == null && (slot.chip == null || slot.chip.GetChipCategory() == MasterChief.ChipCategory.SimpleChip))
        {
            this.CurrentBooster = MasterChief.BoosterType.None;
            placeEventData.IsSuccess = true;
            EventManager.Instance.Raise(placeEventData);
            Singleton<GameController>.Instance.Pooler.InstanceClearOneSlot(slot.transform.position);
            yield return waitForPlacingItem;
            slot.BreakEverything(false, true);
        }
        else
        {
            // A rejected tap raises nothing and keeps CurrentBooster, so the booster stays
            // selected.
            placeEventData.IsSuccess = false;
            yield return null;
        }
    }

    /// <summary>
    /// Clears three rows centred on the tapped row, starting from column 0, after the teeth effect.
    /// A null slot is rejected without raising the event.
    /// </summary>
    private IEnumerator PlaceBoosterTeeth(Slot slot)
    {
        if (slot == null)
        {
            placeEventData.IsSuccess = false;
            yield return null;
        }
        else
        {
            placeEventData.IsSuccess = true;
            EventManager.Instance.Raise(placeEventData);
            this.CurrentBooster = MasterChief.BoosterType.None;
            // Example: tapped row 5 gives eachSideLine 1, startIndex 4 and endIndex 7, so rows 4,
            // 5 and 6 are swept.
            int eachSideLine = breakLineNum / 2;
            int curCol = 0;
            int curRow = slot.row;
            int startIndex = slot.row - eachSideLine;
            int endIndex = slot.row - eachSideLine + breakLineNum;
            SpecialChipEffect effectTeeth = Singleton<GameController>.Instance.Pooler.InstantiateEffect((byte)MasterChief.TypeEffect.BoosterTeeth, slot.transform.position);
            // The pooled effect is switched off, moved and switched on again so it starts over at
            // the tapped position.
            effectTeeth.gameObject.SetActive(false);
            effectTeeth.SetupPosEff(slot.transform.position);
            effectTeeth.gameObject.SetActive(true);
            // The 0.6 s wait lets the effect play before the lines break. The 0.2 s wait after the
            // sweep comes before ExecutePendingSpecialChips.
            yield return new WaitForSeconds(0.6f);
            ClearMultiLineHorizontal(curCol, curRow, startIndex, endIndex, MasterChief.SwipeDirection.Horizontal);
            yield return new WaitForSeconds(0.2f);
            // Special chips on the swept lines were passed to TryToAddSpecialChip instead of being
            // broken; this runs after the sweep for them.
            yield return Singleton<GameController>.Instance.LineClearer.ExecutePendingSpecialChips();
        }
    }

    /// <summary>
    /// Column version of PlaceBoosterTeeth: clears three columns centred on the tapped column,
    /// starting from row 0, after the monster effect.
    /// </summary>
    private IEnumerator PlaceBoosterMonster(Slot slot)
    {
        if (slot == null)
        {
            placeEventData.IsSuccess = false;
            yield return null;
        }
        else
        {
            placeEventData.IsSuccess = true;
            EventManager.Instance.Raise(placeEventData);
            this.CurrentBooster = MasterChief.BoosterType.None;
            int eachSideLine = breakLineNum / 2;
            int curCol = slot.col;
            int curRow = 0;
            int startIndex = slot.col - eachSideLine;
            int endIndex = slot.col - eachSideLine + breakLineNum;
            SpecialChipEffect effectMonster = Singleton<GameController>.Instance.Pooler.InstantiateEffect((byte)MasterChief.TypeEffect.BoosterMonster, slot.transform.position);
            effectMonster.gameObject.SetActive(false);
            effectMonster.SetupPosEff(slot.transform.position);
            effectMonster.gameObject.SetActive(true);
            yield return new WaitForSeconds(0.6f);
            ClearMultiLineVertical(curCol, curRow, startIndex, endIndex, MasterChief.SwipeDirection.Vertical);
            yield return new WaitForSeconds(0.2f);
            yield return Singleton<GameController>.Instance.LineClearer.ExecutePendingSpecialChips();
        }
    }

    /// <summary>
    /// Sweeps each line from startIndex up to endIndex (exclusive) with ClearLine, then handles the
    /// slot at column curCol on that line. The tapped line gets different flags from its
    /// neighbours, and lines with a lower and a higher index differ in the last flag.
    /// </summary>
    private void ClearMultiLineHorizontal(int curCol, int curRow, int startIndex, int endIndex, MasterChief.SwipeDirection direction)
    {
        for (int i = startIndex; i < endIndex; i++)
        {
            if (i < curRow)
            {
                Singleton<GameController>.Instance.LineClearer.ClearLine(curCol, i, direction, true, false, false);
            }
            else if (i > curRow)
            {
                Singleton<GameController>.Instance.LineClearer.ClearLine(curCol, i, direction, true, false, true);
            }
            else
            {
                Singleton<GameController>.Instance.LineClearer.ClearLine(curCol, curRow, direction, true, true, false);
            }
            Slot slot = Singleton<GameController>.Instance.GetSlot(curCol, i);
            // Slots with neither chip nor block are skipped. The tapped line's own slot is broken
            // directly, so a block there with no chip takes the hit too.
            if (slot != null && !(slot.chip == null && slot.block == null))
            {
                // The tapped line's slot gets Break(true, false). On other lines a special chip
                // goes to TryToAddSpecialChip with the perpendicular direction instead of being
                // broken, and anything else gets Break(false, true).
                if (i == curRow)
                {
                    slot.Break(true, false);
                }
                else if (slot.chip != null && slot.chip.GetChipCategory() == MasterChief.ChipCategory.SpeicialChip)
                {
                    Singleton<GameController>.Instance.LineClearer.TryToAddSpecialChip(slot.chip, MasterChief.SwipeDirection.Vertical);
                }
                else
                {
                    slot.Break(false, true);
                }
            }
        }
    }

    /// <summary>
    /// Column version of ClearMultiLineHorizontal: the loop index is a column, the handled slot is
    /// the one at row curRow, and special chips are passed on with the Horizontal direction.
    /// </summary>
    private void ClearMultiLineVertical(int curCol, int curRow, int startIndex, int endIndex, MasterChief.SwipeDirection direction)
    {
        for (int i = startIndex; i < endIndex; i++)
        {
            if (i < curCol)
            {
                Singleton<GameController>.Instance.LineClearer.ClearLine(i, curRow, direction, true, false, false);
            }
            else if (i > curCol)
            {
                Singleton<GameController>.Instance.LineClearer.ClearLine(i, curRow, direction, true, false, true);
            }
            else
            {
                Singleton<GameController>.Instance.LineClearer.ClearLine(i, curRow, direction, true, true, false);
            }
            Slot slot = Singleton<GameController>.Instance.GetSlot(i, curRow);
            if (slot != null && !(slot.chip == null && slot.block == null))
            {
                if (i == curCol)
                {
                    slot.Break(true, false);

                }
                else if (slot.chip != null && slot.chip.GetChipCategory() == MasterChief.ChipCategory.SpeicialChip)
                {
                    Singleton<GameController>.Instance.LineClearer.TryToAddSpecialChip(slot.chip, MasterChief.SwipeDirection.Horizontal);
                }
                else
                {
                    slot.Break(false, true);
                }
            }
        }
    }
}
