/*
 * Searches the board for a swap that would complete a three-in-a-row and returns the chips of one
 * such pattern. FindHint scans rows from the highest index down, and for each eligible slot it
 * runs eight pattern checks, each filling its own pooled Hint through CheckMatchPattern. Empty
 * hints go straight back to the pool, and filled ones are kept until ResetHintList frees them.
 * Some checks also mark the chips to swap through isKeySwap and slotToSwapMatch. The scan stops
 * after the first row that yields any hint, and one hint from that row is picked at random.
 */
using System.Collections.Generic;

public class HintFinder
{
    GameController levelController;
    /// <summary>
    /// Filled hints from the latest search; they stay out of the pool until ResetHintList returns
    /// them.
    /// </summary>
    List<Hint> matches;
    /// <summary>
    /// Working hints, one for each of the eight checks; they are refilled from the pool for every
    /// eligible slot and matter only within one pass of the inner loop.
    /// </summary>
    Hint matches1;
    Hint matches2;
    Hint matches3;
    Hint matches4;
    Hint matches5;
    Hint matches6;
    Hint matches7;
    Hint matches8;
    private MemoryPool<Hint> hintPooler;

    public HintFinder(GameController _levelController)
    {
        levelController = _levelController;
        hintPooler = new MemoryPool<Hint>(20);
        matches = new List<Hint>(20);
    }

    public List<Item> FindHint()
    {
        matches.Clear();
        // Rows run from totalRows - 1 down to 0 and columns from right to left. When several rows
        // hold hints, only the first one reached, the highest-indexed, is used.
        for (int row = levelController.Setting.totalRows - 1; row >= 0; --row)
        {
            for (int column = levelController.Setting.totalColumns - 1; column >= 0; --column)
            {
                Slot slot = levelController.GetSlot(column, row);
                // Only a slot whose chip can both move and match, and that has no obstacle,
                // anchors a pattern. The anchor is passed as slot1 to CheckMatchPattern, so its
                // chip type is the one the partners must share.
                if (slot == null || !slot.IsContainMovableChip() || !slot.IsContainMatchableChip() || slot.obstacle != null) continue;
                matches1 = hintPooler.Get();
                matches2 = hintPooler.Get();
                matches3 = hintPooler.Get();
                matches4 = hintPooler.Get();
                matches5 = hintPooler.Get();
                matches6 = hintPooler.Get();
                matches7 = hintPooler.Get();
                matches8 = hintPooler.Get();
                // Each check writes into its own hint, so up to eight patterns can be recorded for
                // one anchor; a check that finds nothing adds no chips.
                CheckHorizontal1(slot, ref matches1);
                CheckHorizontal2(slot, ref matches2);
                CheckHorizontal3(slot, ref matches3);
                CheckHorizontal4(slot, ref matches4);
                CheckVertical1(slot, ref matches5);
                CheckVertical2(slot, ref matches6);
                CheckVertical3(slot, ref matches7);
                CheckVertical4(slot, ref matches8);
                // A filled hint is kept for the caller; an empty one is handed back so the pool
                // can reuse it for the next slot.
                if (!matches1.IsEmpty())
                {
                    matches.Add(matches1);
                    PrintPotentialMove(matches1);
                }
                else
                {
                    hintPooler.Free(matches1);
                }

                if (!matches2.IsEmpty())
                {
                    matches.Add(matches2);
                    PrintPotentialMove(matches2);
                }
                else
                {
                    hintPooler.Free(matches2);
                }

                if (!matches3.IsEmpty())
                {
                    matches.Add(matches3);
                    PrintPotentialMove(matches3);
                }
                else
                {
                    hintPooler.Free(matches3);
                }

                if (!matches4.IsEmpty())
                {
                    matches.Add(matches4);
                    PrintPotentialMove(matches4);
                }
                else
                {
                    hintPooler.Free(matches4);
                }
                if (!matches5.IsEmpty())
                {
                    matches.Add(matches5);
                    PrintPotentialMove(matches5);
                }
                else
                {
                    hintPooler.Free(matches5);
                }

                if (!matches6.IsEmpty())
                {
                    matches.Add(matches6);
                    PrintPotentialMove(matches6);
                }
                else
                {
                    hintPooler.Free(matches6);
                }
                if (!matches7.IsEmpty())
                {
                    matches.Add(matches7);
                    PrintPotentialMove(matches7);
                }
                else
                {
                    hintPooler.Free(matches7);
                }

                if (!matches8.IsEmpty())
                {
                    matches.Add(matches8);
                    PrintPotentialMove(matches8);
                }
                else
                {
                    hintPooler.Free(matches8);
                }
            }
            // Checked only after a whole row, so every hint in that row is a candidate, but rows
            // with a smaller index are not scanned once one is found.
            if (matches.Count > 0) break;
        }

        if (matches.Count > 0)
        {
            // Random.Range with int arguments excludes the upper bound. With 3 hints the index is
            // 0, 1 or 2.
            int index = UnityEngine.Random.Range(0, matches.Count);
            return matches[index].ItemList;
        }

        // Null when none of the eight patterns matched on any scanned slot.
        return null;
    }


    /// <summary>
    /// Returns every kept hint to the pool and empties the list. The list FindHint returned is one
    /// hint's own ItemList, so after this call that hint can be handed out again by the pool.
    /// </summary>
    public void ResetHintList()
    {
        if (matches.Count > 0)
        {
            for (int i = 0; i < matches.Count; i++)
            {
                hintPooler.Free(matches[i]);
            }
            matches.Clear();
        }
    }

    private void PrintPotentialMove(Hint hint)
    {
    }

    //some 
    //xo
    //oxo
    //./ = hint
    //../
    private void CheckHorizontal1(Slot slot, ref Hint hint)
    {
        // Pattern: the anchor and its right neighbour match, and a chip diagonally left of the
        // anchor (tried below, then above) has the same type. Swapping that chip into the anchor's
        // left neighbour, which must be movable, lines up three. Only the bottom-left case marks
        // the chips to swap.
        Slot secondSlot = slot.RightNeighbor();
        if (secondSlot == null) return;
        if (slot.LeftNeighbor() == null || !slot.LeftNeighbor().IsContainMovableChip()) return;
        var thirthSlot = slot.BottomLeftNeighbor();
        if (thirthSlot != null && thirthSlot.IsContainMovableChip()) CheckMatchPattern(slot, secondSlot, thirthSlot, ref hint);
        if (!hint.IsEmpty())
        {
            // The diagonal chip is flagged as the one to move and points at the left neighbour it
            // swaps with; the left neighbour is flagged as its partner.
            thirthSlot.chip.isKeySwap = true;
            thirthSlot.chip.slotToSwapMatch = slot.LeftNeighbor();
            var secondSlotNextToChip = slot.LeftNeighbor();
            secondSlotNextToChip.chip.isKeySwap = true;
            return;
        }
        // Reached only when the bottom-left try found nothing, so the top-left try starts from an
        // empty hint.
        var thirthSlotVersion2 = slot.TopLeftNeighbor();
        if (thirthSlotVersion2 == null) return;
        if (!thirthSlotVersion2.IsContainMovableChip()) return;
        CheckMatchPattern(slot, secondSlot, thirthSlotVersion2, ref hint);
    }

    //some
    //ox.o
    //..oo
    //./
    private void CheckHorizontal2(Slot slot, ref Hint hint)
    {
        // Pattern: the anchor and its right neighbour match, and the next slot along (which must
        // be movable) can receive a same-type chip from directly below or above it, giving three
        // in a row.
        Slot secondSlot = slot.RightNeighbor();
        if (secondSlot == null)
            return;
        var thirthSlot = secondSlot.RightNeighbor();
        if (thirthSlot == null || !thirthSlot.IsContainMovableChip()) return;

        var fourthSlot = secondSlot.BottomRightNeighbor();
        if (fourthSlot != null && fourthSlot.IsContainMovableChip())
            CheckMatchPattern(slot, secondSlot, fourthSlot, ref hint);
        // A match from below ends here without swap flags; only the match from above sets them.
        if (!hint.IsEmpty()) return;

        var fourthSlotVersion2 = secondSlot.TopRightNeighbor();
        if (fourthSlotVersion2 == null)
            return;
        if (!fourthSlotVersion2.IsContainMovableChip()) return;
        CheckMatchPattern(slot, secondSlot, fourthSlotVersion2, ref hint);
        if (!hint.IsEmpty())
        {
            // The chip above the gap is flagged to swap into the gap slot, and the gap chip is
            // flagged as its partner.
            fourthSlotVersion2.chip.isKeySwap = true;
            fourthSlotVersion2.chip.slotToSwapMatch = thirthSlot;
            thirthSlot.chip.isKeySwap = true;
        }
    }

    //some
    //xoo.
    //oox.
    //.../
    private void CheckHorizontal3(Slot slot, ref Hint hint)
    {
        Slot secondSlot = slot.RightNeighbor();
        // neu khong co mot slot ben phai thi quên luôn
        if (secondSlot == null)
            return;
        // Right side: the gap is two slots right of the anchor and the chip to move is three slots
        // right; sliding it left into the gap gives three in a row.
        if (secondSlot.RightNeighbor() != null && secondSlot.RightNeighbor().IsContainMovableChip())
        {
            Slot thirthSlot = secondSlot.RightNeighbor().RightNeighbor();
            if (thirthSlot != null && thirthSlot.IsContainMovableChip())
                CheckMatchPattern(slot, secondSlot, thirthSlot, ref hint);
            if (!hint.IsEmpty())
            {
                // Flags the far chip to swap with the gap slot on its left, and flags the gap chip
                // as its partner.
                thirthSlot.chip.isKeySwap = true;
                thirthSlot.chip.slotToSwapMatch = thirthSlot.LeftNeighbor();
                thirthSlot.LeftNeighbor().chip.isKeySwap = true;
                return;
            }
        }

        // Left side: the gap is the anchor's left neighbour and the chip to move sits two to the
        // left. This case sets no swap flags.
        if (slot.LeftNeighbor() != null && slot.LeftNeighbor().IsContainMovableChip())
        {
            Slot fourthSlot = slot.LeftNeighbor().LeftNeighbor();
            if (fourthSlot == null) return;
            if (!fourthSlot.IsContainMovableChip()) return;
            CheckMatchPattern(slot, secondSlot, fourthSlot, ref hint);
        }
    }

    //some
    //.x.
    //oox
    //oo
    private void CheckHorizontal4(Slot slot, ref Hint hint)
    {
        // Pattern: both lower diagonals of the anchor share its type, so moving the anchor down
        // into its bottom neighbour completes a row of three there. Null diagonals are passed on
        // because CheckMatchPattern rejects null partners.
        var thirthSlot = slot.BottomLeftNeighbor();
        var fourthSlot = slot.BottomRightNeighbor();
        CheckMatchPattern(slot, thirthSlot, fourthSlot, ref hint);
        // The match counts only if the bottom neighbour is movable. In that case the anchor itself
        // is the chip to move and points at that neighbour.
        if (hint.ItemList.Count > 0 && slot.BottomNeighbor() != null && slot.BottomNeighbor().IsContainMovableChip())
        {
            slot.chip.isKeySwap = true;
            slot.chip.slotToSwapMatch = slot.BottomNeighbor();
            slot.BottomNeighbor().chip.isKeySwap = true;
            return;
        }

        // Clears a lower-diagonal match whose bottom neighbour could not be swapped, so it does
        // not mix with the upper try.
        hint.Reset();

        var thirthSlotVersion2 = slot.TopLeftNeighbor();
        var fourthSlotVersion2 = slot.TopRightNeighbor();
        CheckMatchPattern(slot, thirthSlotVersion2, fourthSlotVersion2, ref hint);
        // The upper-diagonal match is kept only when the top neighbour is movable, and unlike the
        // lower case it sets no swap flags.
        if (slot.TopNeighbor() != null && slot.TopNeighbor().IsContainMovableChip())
        {
        }
        else
        {
            hint.Reset();
        }
    }

    //some
    //.x
    //oo
    //.o
    private void CheckVertical1(Slot slot, ref Hint hint)
    {
        // Column form of the diagonal pattern: the anchor and its top neighbour match, and the
        // bottom neighbour must be movable. A same-type chip at bottom-left or bottom-right can
        // then swap into the bottom neighbour to make a column of three.
        Slot secondSlot = slot.TopNeighbor();
        if (secondSlot == null) return;
        if (slot.BottomNeighbor() == null || !slot.BottomNeighbor().IsContainMovableChip()) return;
        var thirthSlot = slot.BottomLeftNeighbor();
        if (thirthSlot != null && thirthSlot.IsContainMovableChip()) CheckMatchPattern(slot, secondSlot, thirthSlot, ref hint);
        // The bottom-left match returns without flags; only the bottom-right match below flags the
        // chips.
        if (!hint.IsEmpty()) return;

        var thirthSlotVersion2 = slot.BottomRightNeighbor();
        if (thirthSlotVersion2 == null) return;
        if (!thirthSlotVersion2.IsContainMovableChip()) return;
        CheckMatchPattern(slot, secondSlot, thirthSlotVersion2, ref hint);
        if (!hint.IsEmpty())
        {
            // The diagonal chip points at the bottom neighbour it swaps with, and both chips are
            // flagged.
            thirthSlotVersion2.chip.isKeySwap = true;
            thirthSlotVersion2.chip.slotToSwapMatch = slot.BottomNeighbor();
            var secondSlotNextChip = slot.BottomNeighbor();
            secondSlotNextChip.chip.isKeySwap = true;
        }
    }

    //some
    //o.
    //o.
    //.x
    //oo
    private void CheckVertical2(Slot slot, ref Hint hint)
    {
        // Pattern: the anchor and its top neighbour match, and the slot two above must be movable.
        // A same-type chip on either side of that slot can slide into it to finish the column.
        Slot secondSlot = slot.TopNeighbor();
        if (secondSlot == null)
            return;
        var thirthSlot = secondSlot.TopNeighbor();
        if (thirthSlot == null || !thirthSlot.IsContainMovableChip()) return;

        var fourthSlot = secondSlot.TopLeftNeighbor();
        if (fourthSlot != null && fourthSlot.IsContainMovableChip())
            CheckMatchPattern(slot, secondSlot, fourthSlot, ref hint);
        if (!hint.IsEmpty()) return;

        var fourthSlotVersion2 = secondSlot.TopRightNeighbor();
        if (fourthSlotVersion2 == null)
            return;
        if (!fourthSlotVersion2.IsContainMovableChip()) return;
        CheckMatchPattern(slot, secondSlot, fourthSlotVersion2, ref hint);
        if (!hint.IsEmpty())
        {
            // Only the right-side case flags the diagonal chip and its target slot two above the
            // anchor.
            fourthSlotVersion2.chip.isKeySwap = true;
            fourthSlotVersion2.chip.slotToSwapMatch = secondSlot.TopNeighbor();
            var secondSlotNextToChip = secondSlot.TopNeighbor();
            secondSlotNextToChip.chip.isKeySwap = true;
        }
    }

    //some
    //o.
    //.o
    //.x
    //.o
    private void CheckVertical3(Slot slot, ref Hint hint)
    {
        // Column form of the gap pattern: the anchor and its top neighbour match, with a movable
        // gap beyond them. A same-type chip past that gap above, or past a gap below the anchor,
        // can move into the gap. No swap flags are set.
        Slot secondSlot = slot.TopNeighbor();
        if (secondSlot == null)
            return;
        // Upper side: the gap is two above the anchor and the chip to move is three above.
        if (secondSlot.TopNeighbor() != null && secondSlot.TopNeighbor().IsContainMovableChip())
        {
            Slot thirthSlot = secondSlot.TopNeighbor().TopNeighbor();
            if (thirthSlot != null && thirthSlot.IsContainMovableChip())
                CheckMatchPattern(slot, secondSlot, thirthSlot, ref hint);
            if (!hint.IsEmpty()) return;
        }

        // Lower side: the gap is directly below the anchor and the chip to move is two below.
        if (slot.BottomNeighbor() != null && slot.BottomNeighbor().IsContainMovableChip())
        {
            Slot fourthSlot = slot.BottomNeighbor().BottomNeighbor();
            if (fourthSlot == null) return;
            if (!fourthSlot.IsContainMovableChip()) return;
            CheckMatchPattern(slot, secondSlot, fourthSlot, ref hint);
        }
    }

    //some
    //o.
    //xo
    //o.
    private void CheckVertical4(Slot slot, ref Hint hint)
    {
        // Pattern: both left diagonals share the anchor's type, so moving the anchor left into a
        // movable left neighbour forms a column of three. Failing that, the right diagonals are
        // tried with the right neighbour, and that case sets no swap flags.
        var thirthSlot = slot.TopLeftNeighbor();
        var fourthSlot = slot.BottomLeftNeighbor();
        CheckMatchPattern(slot, thirthSlot, fourthSlot, ref hint);
        if (!hint.IsEmpty() && slot.LeftNeighbor() != null && slot.LeftNeighbor().IsContainMovableChip())
        {
            slot.chip.isKeySwap = true;
            slot.chip.slotToSwapMatch = slot.LeftNeighbor();
            slot.LeftNeighbor().chip.isKeySwap = true;
            return;
        }

        // Drops a left-side match whose left neighbour could not be swapped, before trying the
        // right side.
        hint.Reset();
        var thirthSlotVersion2 = slot.TopRightNeighbor();
        var fourthSlotVersion2 = slot.BottomRightNeighbor();
        CheckMatchPattern(slot, thirthSlotVersion2, fourthSlotVersion2, ref hint);
        if (slot.RightNeighbor() != null && slot.RightNeighbor().IsContainMovableChip())
        {
        }
        else
        {
            hint.Reset();
        }
    }

    /*----------------helper------------*/
    private void CheckMatchPattern(Slot slot1, Slot slot2, Slot slot3, ref Hint hint)
    {
        // Adds the three chips only when both partners exist, share slot1's chip type and all
        // three are matchable. Otherwise the hint is left untouched, which is why callers test
        // IsEmpty afterwards.
        if (slot2 != null && slot2.IsContainSameChipType(slot1) && slot3 != null &&
            slot3.IsContainSameChipType(slot1) && slot1.IsContainMatchableChip() && slot2.IsContainMatchableChip() &&
            slot3.IsContainMatchableChip())
        {
            hint.ItemList.Add(slot1.chip);
            hint.ItemList.Add(slot2.chip);
            hint.ItemList.Add(slot3.chip);
        }
    }
}
