/*
 * Clears chips from the board held by the GameController singleton, in rays, bomb squares,
 * whole-board type matches and full wipes. Each clearing method reads slots through GetSlot, hands
 * any special chip it meets to TryToAddSpecialChip with a direction for its later ability, and
 * then breaks the slot. The line and bomb paths add each Break result to ClearChip. Queued chips
 * do not fire during the clear: ExecutePendingSpecialChips drains the shared queue afterwards as a
 * coroutine, so it must run after the clears whose chips it should fire.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LineClearer
{
    /// <summary>
    /// Column bound for ClearRightLine, which stops at maxCol - 1; the whole-board methods read
    /// Setting.totalColumns instead.
    /// </summary>
    private int maxCol;
    /// <summary>
    /// Row bound for ClearTopLine, which stops at maxRow - 1; the whole-board methods read
    /// Setting.totalRows instead.
    /// </summary>
    private int maxRow;
    /// <summary>
    /// FIFO of chips waiting for their ability to run; TryToAddSpecialChip keeps each chip in it at
    /// most once.
    /// </summary>
    public Queue<Chip> pendingSpecialChip;
    private List<Slot> listChipCombo;

    /// <summary>
    /// Running sum of Slot.Break results from the ray and bomb paths. It starts at zero and nothing
    /// in this class resets it, so it keeps growing across clears unless it is set from outside.
    /// </summary>
    public int ClearChip { get; set; }

    public LineClearer(int _maxCol, int _maxRow)
    {
        pendingSpecialChip = new Queue<Chip>();
        listChipCombo = new List<Slot>();
        maxCol = _maxCol;
        maxRow = _maxRow;

        ClearChip = 0;
        // The delay is read once, at construction, so the GameManager singleton and its gameConfig
        // must exist before this object is made.
        waitExcute = new WaitForSeconds(Singleton<GameManager>.Instance.gameConfig.timeWaitExcuteSpecialElement);

    }

    /// <summary>
    /// Queues the chip, records the direction its ability will use and returns true; a chip already
    /// in the queue is left untouched and false is returned. The category is not checked, so any
    /// chip can be queued, as the convert methods below do after Destroy.
    /// </summary>
    public bool TryToAddSpecialChip(Chip specialChip, MasterChief.SwipeDirection direction)
    {
        // Queue.Contains scans the whole queue, so each add costs time linear in its length.
        if (!pendingSpecialChip.Contains(specialChip))
        {
            specialChip.SpecialAbilityDirection = direction;
            pendingSpecialChip.Enqueue(specialChip);
            return true;
        }

        return false;
    }

    public bool IsSpecialChipOnQueue(Chip specialChip)
    {
        return pendingSpecialChip.Contains(specialChip);
    }


    /// <summary>
    /// Fires queued chips one at a time in FIFO order, yielding whatever ExecuteSpecialAbility
    /// returns so that Unity can wait on it before moving to the next chip. The count is tested
    /// again on every pass, so chips queued while an ability runs are drained in this same call.
    /// </summary>
    public IEnumerator ExecutePendingSpecialChips()
    {
        while (pendingSpecialChip.Count > 0)
        {
            // Dequeued before its ability runs, so TryToAddSpecialChip no longer finds it and
            // would accept it again.
            var specialChip = pendingSpecialChip.Dequeue();
            yield return specialChip.ExecuteSpecialAbility(specialChip.SpecialAbilityDirection, false);
        }
    }

    /// <summary>
    /// Clears the eight cells around (col, row) but not the centre. Each neighbour passes its own
    /// fixed direction for any special chip it holds: the left and right cells use Vertical, and
    /// the cells at row - 1 and row + 1 use Horizontal.
    /// </summary>
    public void ClearBombArea(int col, int row, MasterChief.SwipeDirection direction)
    {
        TryClearSlot(col - 1, row, MasterChief.SwipeDirection.Vertical);
        TryClearSlot(col + 1, row, MasterChief.SwipeDirection.Vertical);
        TryClearSlot(col, row - 1, MasterChief.SwipeDirection.Horizontal);
        TryClearSlot(col, row + 1, MasterChief.SwipeDirection.Horizontal);

        // Diagonals: the two at row - 1 use Horizontal and the two at row + 1 use Vertical.
        TryClearSlot(col - 1, row - 1, MasterChief.SwipeDirection.Horizontal);
        TryClearSlot(col - 1, row + 1, MasterChief.SwipeDirection.Vertical);
        TryClearSlot(col + 1, row - 1, MasterChief.SwipeDirection.Horizontal);
        TryClearSlot(col + 1, row + 1, MasterChief.SwipeDirection.Vertical);
    }

    /// <summary>
    /// Blast of radius two around the centre: each cell of the 5x5 square but the centre is cleared
    /// once. TryToAddSpecialChip ignores a chip already in the queue, so the first direction given
    /// is the one kept.
    /// </summary>
    public void ClearBombAreaCombo(int col, int row, MasterChief.SwipeDirection direction)
    {
        TryClearSlot(col - 1, row, MasterChief.SwipeDirection.Vertical);
        TryClearSlot(col - 2, row, MasterChief.SwipeDirection.Vertical);
        TryClearSlot(col + 1, row, MasterChief.SwipeDirection.Vertical);
        TryClearSlot(col + 2, row, MasterChief.SwipeDirection.Vertical);
        TryClearSlot(col, row - 1, MasterChief.SwipeDirection.Horizontal);
        TryClearSlot(col, row - 2, MasterChief.SwipeDirection.Horizontal);
        TryClearSlot(col, row + 1, MasterChief.SwipeDirection.Horizontal);
        TryClearSlot(col, row + 2, MasterChief.SwipeDirection.Horizontal);

        TryClearSlot(col - 1, row - 1, MasterChief.SwipeDirection.Horizontal);
        TryClearSlot(col - 2, row - 2, MasterChief.SwipeDirection.Horizontal);
        TryClearSlot(col - 1, row + 1, MasterChief.SwipeDirection.Vertical);
        TryClearSlot(col - 2, row + 2, MasterChief.SwipeDirection.Vertical);
        TryClearSlot(col + 1, row - 1, MasterChief.SwipeDirection.Horizontal);
        TryClearSlot(col + 2, row - 2, MasterChief.SwipeDirection.Horizontal);
        TryClearSlot(col + 1, row + 1, MasterChief.SwipeDirection.Vertical);
        TryClearSlot(col + 2, row + 2, MasterChief.SwipeDirection.Vertical);

        // The last eight cells are the knight-move offsets, one column and two rows away or two
        // columns and one row away, which complete the 5x5 square.
        TryClearSlot(col - 2, row + 1, MasterChief.SwipeDirection.Horizontal);
        TryClearSlot(col + 2, row + 1, MasterChief.SwipeDirection.Horizontal);
        TryClearSlot(col - 1, row + 2, MasterChief.SwipeDirection.Vertical);
        TryClearSlot(col + 1, row + 2, MasterChief.SwipeDirection.Vertical);

        TryClearSlot(col - 2, row - 1, MasterChief.SwipeDirection.Horizontal);
        TryClearSlot(col + 2, row - 1, MasterChief.SwipeDirection.Horizontal);
        TryClearSlot(col - 1, row - 2, MasterChief.SwipeDirection.Vertical);
        TryClearSlot(col + 1, row - 2, MasterChief.SwipeDirection.Vertical);
    }

    /// <summary>
    /// Clears one cell for the bomb methods. The offsets are passed to GetSlot as they are, even
    /// when negative, and a null result makes the call do nothing.
    /// </summary>
    private void TryClearSlot(int col, int row, MasterChief.SwipeDirection direction)
    {
        Slot slot = Singleton<GameController>.Instance.GetSlot(col, row);

        if (slot == null)
            return;

        // The chip is taken from the slot and queued before Break runs, so the reference comes
        // from the slot in its state before the break.
        if (slot != null && slot.chip != null && slot.chip.GetChipCategory() == MasterChief.ChipCategory.SpeicialChip)
        {
            TryToAddSpecialChip(slot.chip, direction);
        }

        // Break runs even when the slot has no chip, and its result is always summed into
        // ClearChip.
        ClearChip += slot.Break(false, true);
    }

    #region Clear Lines
    /// <summary>
    /// The four To* values clear one ray that starts next to (col, row) and moves away from it,
    /// leaving the origin cell alone. Vertical and Horizontal clear both rays of that column or row
    /// with the multi-line flags off. Any other direction clears nothing.
    /// </summary>
    public void ClearLine(int col, int row, MasterChief.SwipeDirection direction, bool isMultilineBreakChip = false,
    bool isCenterMulti = false, bool isTopOrRightCenterMultiline = false)
    {
        switch (direction)
        {
            case MasterChief.SwipeDirection.ToLeft:
                ClearLeftLine(col, row, isMultilineBreakChip, isCenterMulti, isTopOrRightCenterMultiline);
                break;
            case MasterChief.SwipeDirection.ToRight:
                ClearRightLine(col, row, isMultilineBreakChip, isCenterMulti, isTopOrRightCenterMultiline);
                break;
            case MasterChief.SwipeDirection.ToTop:
                ClearTopLine(col, row, isMultilineBreakChip, isCenterMulti, isTopOrRightCenterMultiline);
                break;
            case MasterChief.SwipeDirection.ToBottom:
                ClearBottomLine(col, row, isMultilineBreakChip, isCenterMulti, isTopOrRightCenterMultiline);
                break;
            case MasterChief.SwipeDirection.Vertical:
                ClearVerticalLine(col, row);
                break;
            case MasterChief.SwipeDirection.Horizontal:
                ClearHorizontalLine(col, row);
                break;
        }
    }

    /// <summary>
    /// Walks from curCol - 1 down to column 0 along curRow. A slot holding a special-chip obstacle
    /// ends the ray before that slot breaks, so cells beyond it survive. In an outer line of a
    /// multi-line clear (isMultilineBreakChip set, isCenterMulti not), the ray also ends where the
    /// slot from BottomNeighbor, when isTopCenterMultiline is true, or otherwise from TopNeighbor,
    /// holds such an obstacle. Special chips met on the way are queued as Vertical, across the ray.
    /// </summary>
    private void ClearLeftLine(int curCol, int curRow, bool isMultilineBreakChip = false,
    bool isCenterMulti = false, bool isTopCenterMultiline = false)
    {
        for (int i = curCol - 1; i >= 0; i--)
        {
            Slot slot = Singleton<GameController>.Instance.GetSlot(i, curRow);

            if (isMultilineBreakChip && !isCenterMulti)
            {
                if (isTopCenterMultiline)
                {
                    if (slot != null && slot.BottomNeighbor() != null &&
                    slot.BottomNeighbor().obstacle != null && slot.BottomNeighbor().obstacle.IsObstacleSpecialChip())
                        break;
                }
                else
                {
                    if (slot != null && slot.TopNeighbor() != null && slot.TopNeighbor().obstacle != null
                         && slot.TopNeighbor().obstacle.IsObstacleSpecialChip())
                        break;
                }
            }

            // This test and the neighbour test both break out of the loop, so their order has no
            // effect on the result.
            if (slot != null && slot.obstacle != null && slot.obstacle.IsObstacleSpecialChip())
                break;

            // A missing slot is a gap, not a wall: the walk carries on past it.
            if (slot == null) continue;


            if (slot.chip != null && slot.chip.GetChipCategory() == MasterChief.ChipCategory.SpeicialChip)
            {
                TryToAddSpecialChip(slot.chip, MasterChief.SwipeDirection.Vertical);
            }

            ClearChip += slot.Break(false, true);

        }
    }

    /// <summary>
    /// Mirror of ClearLeftLine towards the right, from curCol + 1 up to maxCol - 1, with the same
    /// stopping rules and Vertical queuing. For example, with maxCol 9 and curCol 4 it visits
    /// columns 5 to 8.
    /// </summary>
    private void ClearRightLine(int curCol, int curRow, bool isMultilineBreakChip = false,
    bool isCenterMulti = false, bool isTopCenterMultiline = false)
    {
        for (int i = curCol + 1; i < maxCol; i++)
        {
            Slot slot = Singleton<GameController>.Instance.GetSlot(i, curRow);

            if (isMultilineBreakChip && !isCenterMulti)
            {
                if (isTopCenterMultiline)
                {
                    if (slot != null && slot.BottomNeighbor() != null &&
                    slot.BottomNeighbor().obstacle != null && slot.BottomNeighbor().obstacle.IsObstacleSpecialChip())
                        break;
                }
                else
                {
                    if (slot != null && slot.TopNeighbor() != null && slot.TopNeighbor().obstacle != null && slot.TopNeighbor().obstacle.IsObstacleSpecialChip())
                        break;
                }
            }

            if (slot != null && slot.obstacle != null && slot.obstacle.IsObstacleSpecialChip())
                break;

            if (slot == null) continue;


            if (slot.chip != null && slot.chip.GetChipCategory() == MasterChief.ChipCategory.SpeicialChip)
            {
                TryToAddSpecialChip(slot.chip, MasterChief.SwipeDirection.Vertical);
            }

            ClearChip += slot.Break(false, true);
        }
    }

    /// <summary>
    /// Walks from curRow + 1 up to maxRow - 1 in column curCol. The slot's own special-chip
    /// obstacle is tested first. Then, for an outer line of a multi-line clear, the walk checks the
    /// slot from LeftNeighbor when isRightCenterMultiline is set, or otherwise the one from
    /// RightNeighbor. Special chips are queued as Horizontal.
    /// </summary>
    private void ClearTopLine(int curCol, int curRow, bool isMultilineBreakChip = false,
    bool isCenterMulti = false, bool isRightCenterMultiline = false)
    {
        for (int i = curRow + 1; i < maxRow; i++)
        {
            Slot slot = Singleton<GameController>.Instance.GetSlot(curCol, i);
            if (slot != null && slot.obstacle != null && slot.obstacle.IsObstacleSpecialChip())
                break;

            if (isMultilineBreakChip && !isCenterMulti)
            {
                if (isRightCenterMultiline)
                {
                    if (slot != null && slot.LeftNeighbor() != null && slot.LeftNeighbor().obstacle != null
                     && slot.LeftNeighbor().obstacle.IsObstacleSpecialChip())
                        break;
                }
                else
                {
                    if (slot != null && slot.RightNeighbor() != null && slot.RightNeighbor().obstacle != null
                    && slot.RightNeighbor().obstacle.IsObstacleSpecialChip())
                        break;
                }
            }

            if (slot == null) continue;


            if (slot.chip != null && slot.chip.GetChipCategory() == MasterChief.ChipCategory.SpeicialChip)
            {
                TryToAddSpecialChip(slot.chip, MasterChief.SwipeDirection.Horizontal);
            }

            ClearChip += slot.Break(false, true);

        }
    }

    /// <summary>
    /// Twin of ClearTopLine walking down from curRow - 1 to row 0; for example, curRow 3 visits
    /// rows 2, 1 and 0.
    /// </summary>
    private void ClearBottomLine(int curCol, int curRow, bool isMultilineBreakChip = false,
    bool isCenterMulti = false, bool isRightCenterMultiline = false)
    {
        for (int i = curRow - 1; i >= 0; i--)
        {
            Slot slot = Singleton<GameController>.Instance.GetSlot(curCol, i);

            if (slot != null && slot.obstacle != null && slot.obstacle.IsObstacleSpecialChip())
                break;

            if (isMultilineBreakChip && !isCenterMulti)
            {
                if (isRightCenterMultiline)
                {
                    if (slot != null && slot.LeftNeighbor() != null && slot.LeftNeighbor().obstacle != null &&
                    slot.LeftNeighbor().obstacle.IsObstacleSpecialChip())
                        break;
                }
                else
                {
                    if (slot != null && slot.RightNeighbor() != null && slot.RightNeighbor().obstacle != null
                    && slot.RightNeighbor().obstacle.IsObstacleSpecialChip())
                        break;
                }
            }

            if (slot == null) continue;


            if (slot.chip != null && slot.chip.GetChipCategory() == MasterChief.ChipCategory.SpeicialChip)
            {
                TryToAddSpecialChip(slot.chip, MasterChief.SwipeDirection.Horizontal);
            }

            ClearChip += slot.Break(false, true);

        }
    }

    /// <summary>
    /// Both rays run with default flags, so only obstacles in the column itself stop them; the cell
    /// at (col, row) is not cleared here.
    /// </summary>
    private void ClearVerticalLine(int col, int row)
    {
        ClearTopLine(col, row);
        ClearBottomLine(col, row);
    }

    /// <summary>
    /// Left then right with default flags, so only obstacles in the row itself stop them, and the
    /// origin cell stays.
    /// </summary>
    private void ClearHorizontalLine(int col, int row)
    {
        ClearLeftLine(col, row);
        ClearRightLine(col, row);
    }
    #endregion

    private WaitForSeconds waitExcute;

    /// <summary>
    /// Breaks every chip whose itemType is the given chip's type plus 0, 6, 12 or 18; with chip
    /// type 2, that means types 2, 8, 14 and 20. The given chip matches too if it sits in a slot.
    /// Matching special chips are queued as Vertical before they break. These Break results are not
    /// added to ClearChip.
    /// </summary>
    public void ClearAllChipSameType(Chip chip)
    {
        for (int i = 0; i < Singleton<GameController>.Instance.Setting.totalColumns; i++)
        {
            for (int j = 0; j < Singleton<GameController>.Instance.Setting.totalRows; j++)
            {
                Slot slot = Singleton<GameController>.Instance.GetSlot(i, j);

                if (slot != null && slot.chip != null)
                {
                    if (slot.chip.Info.itemType == chip.Info.itemType
                         || slot.chip.Info.itemType - 6 == chip.Info.itemType
                         || slot.chip.Info.itemType - 12 == chip.Info.itemType
                         || slot.chip.Info.itemType - 18 == chip.Info.itemType
                        )
                    {
                        if (slot.chip.GetChipCategory() == MasterChief.ChipCategory.SpeicialChip)
                        {
                            TryToAddSpecialChip(slot.chip, MasterChief.SwipeDirection.Vertical);
                        }

                        slot.Break(false, true);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Queues Specialchip first, then converts each chip whose type is Specialchip's type minus 18:
    /// NextItemType is set, Destroy(true, false) is called, and the same chip object is queued as
    /// Vertical. With special type 20, chips of type 2 are picked. Queue order follows the scan:
    /// column by column, rows in rising index.
    /// </summary>
    public void ChangeChipToSpecialChipAndExcute(Chip Specialchip)
    {
        TryToAddSpecialChip(Specialchip, MasterChief.SwipeDirection.Vertical);

        for (int i = 0; i < Singleton<GameController>.Instance.Setting.totalColumns; i++)
        {
            for (int j = 0; j < Singleton<GameController>.Instance.Setting.totalRows; j++)
            {
                Slot slot = Singleton<GameController>.Instance.GetSlot(i, j);

                if (slot != null && slot.chip != null)
                {
                    if (slot.chip.Info.itemType == Specialchip.Info.itemType - 18)
                    {
                        slot.chip.NextItemType = Specialchip.Info.itemType;
                        slot.chip.Destroy(true, false);
                        TryToAddSpecialChip(slot.chip, MasterChief.SwipeDirection.Vertical);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Converts ordinary chips whose type is Specialchip's type minus 6 or minus 12, with
    /// Specialchip queued first and each converted chip queued after Destroy. convertedCount
    /// alternates the result across all matches in scan order: odd counts add 12 and even counts
    /// add 6. With special type 20, a type 8 chip at count 1 becomes 20, a type 14 chip at count 2
    /// becomes 20, and a type 14 chip at count 3 becomes 26.
    /// </summary>
    public void ChangeChipToSpecialChipStriped(Chip Specialchip)
    {
        int convertedCount = 0;
        TryToAddSpecialChip(Specialchip, MasterChief.SwipeDirection.Vertical);

        for (int i = 0; i < Singleton<GameController>.Instance.Setting.totalColumns; i++)
        {
            for (int j = 0; j < Singleton<GameController>.Instance.Setting.totalRows; j++)
            {
                Slot slot = Singleton<GameController>.Instance.GetSlot(i, j);

                if (slot != null && slot.chip != null)
                {
                    if (slot.chip.Info.itemType == Specialchip.Info.itemType - 6
                    || slot.chip.Info.itemType == Specialchip.Info.itemType - 12)
                    {
                        // Chips that are already special are skipped and do not advance
                        // convertedCount.
                        if (slot.chip.GetChipCategory() != MasterChief.ChipCategory.SpeicialChip)
                        {
                            convertedCount++;
                            if (convertedCount % 2 == 0)
                            {
                                // The byte cast wraps any sum above 255.
                                slot.chip.NextItemType = (byte)(slot.chip.Info.itemType + 6);
                            }
                            else
                            {
                                slot.chip.NextItemType = (byte)(slot.chip.Info.itemType + 12);
                            }
                            slot.chip.Destroy(true, false);
                            TryToAddSpecialChip(slot.chip, MasterChief.SwipeDirection.Vertical);
                        }
                    }
                }
            }
        }
    }



    /// <summary>
    /// Calls BreakEverything(true, true) on each existing slot of the board, with or without a
    /// chip; nothing is queued and ClearChip is not updated.
    /// </summary>
    public void DestroyAllChip()
    {
        for (int i = 0; i < Singleton<GameController>.Instance.Setting.totalColumns; i++)
        {
            for (int j = 0; j < Singleton<GameController>.Instance.Setting.totalRows; j++)
            {
                Slot slot = Singleton<GameController>.Instance.GetSlot(i, j);

                if (slot != null)
                {
                    slot.BreakEverything(true, true);
                }
            }
        }
    }
}
