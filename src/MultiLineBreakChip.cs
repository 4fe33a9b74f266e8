/*
 * A special chip that clears breakLineNum parallel lines centered on its own slot. A
 * horizontal-group swipe takes lines from a run of rows. A vertical-group swipe takes them from a
 * run of columns. Each line is cleared along the swipe direction. Clearing and previewing follow
 * the same index math and branch structure. The preview also rotates the sprite toward the swipe,
 * and un-highlighting turns it back to face bottom. Special chips found in the side lines are
 * queued to fire along the perpendicular axis, not broken outright.
 */
using MasterChief;
using System.Collections;
using UnityEngine;

public class MultiLineBreakChip : Chip
{
    /// <summary>
    /// Integer division splits this count around the center. With an odd value the lines sit evenly
    /// on both sides. With an even value the extra line falls on the lower-index side.
    /// </summary>
    [SerializeField]
    private int breakLineNum;
    public override ChipCategory GetChipCategory()
    {
        return ChipCategory.SpeicialChip;
    }

    public override IEnumerator ExecuteSpecialAbility(SwipeDirection direction, bool isActiveByPlayer)
    {
        // For breakLineNum 3 at row 5: start 4, end 7, so rows 4 to 6. For 4: start 3, end 7, so
        // rows 3 to 6, two below the center and one above.
        int eachSideLine = breakLineNum / 2;
        int curCol = this.Slot.col;
        int curRow = this.Slot.row;
        int startIndex, endIndex;
        DoEffect(direction);
        // A direction outside these six cases clears nothing, though the wait and pending-chip
        // step still run.
        switch (direction)
        {
            case SwipeDirection.ToLeft:
            case SwipeDirection.ToRight:
            case SwipeDirection.Horizontal:

                startIndex = this.Slot.row - eachSideLine;
                endIndex = this.Slot.row - eachSideLine + breakLineNum;
                ClearMultiLineHorizontal(curCol, curRow, startIndex, endIndex, direction);

                break;

            case SwipeDirection.ToTop:
            case SwipeDirection.ToBottom:
            case SwipeDirection.Vertical:

                startIndex = this.Slot.col - eachSideLine;
                endIndex = this.Slot.col - eachSideLine + breakLineNum;
                ClearMultiLineVertical(curCol, curRow, startIndex, endIndex, direction);

                break;
        }

        yield return waitSpecialChip;
        if (isActiveByPlayer)
        {
            yield return Singleton<GameController>.Instance.LineClearer.ExecutePendingSpecialChips();
        }
    }

    public override void Highlight(bool isHighlight)
    {
        // Un-highlighting puts the sprite back to the ToBottom rotation of 180 degrees before the
        // animator flag changes.
        if(isHighlight == false)
        {
            SetRotaiton(SwipeDirection.ToBottom);
        }

        animator.SetBool(AnimatorParameters.IsSelected, isHighlight);
        // Unlike the other special chips, no sound plays when a hold starts.
        if (isHighlight && !isHolded)
        {
            isHolded = true;
    
        }

        // This class sets isHolded but never clears it. The stop call is reached only while no
        // hold has been recorded.
        if(isHighlight == false && isHolded == false)
        {
            Singleton<AudioManager>.Instance.StopAudio(StringParameters.Rollingpin);
        }
    }

    public override void PreviewClearPath(SwipeDirection direction, bool isActiveByPlayer)
    {
        int eachSideLine = breakLineNum / 2;
        int startIndex, endIndex;
        int curCol = this.Slot.col;
        int curRow = this.Slot.row;
        Highlight(true);
        switch (direction)
        {
            case SwipeDirection.ToLeft:
            case SwipeDirection.ToRight:
            case SwipeDirection.Horizontal:
                startIndex = this.Slot.row - eachSideLine;
                endIndex = this.Slot.row - eachSideLine + breakLineNum;
                PreviewMultilineHorizontal(curCol, curRow, startIndex, endIndex, direction);
                break;
            case SwipeDirection.ToTop:
            case SwipeDirection.ToBottom:
            case SwipeDirection.Vertical:
                startIndex = this.Slot.col - eachSideLine;
                endIndex = this.Slot.col - eachSideLine + breakLineNum;
                PreviewMultiLineVertical(curCol, curRow, startIndex, endIndex, direction);
                break;
        }

        // Rotation is applied after the preview so the sprite faces the previewed swipe.
        SetRotaiton(direction);
    }

    private void SetRotaiton(SwipeDirection direction)
    {
        // Directions not handled below leave zero rotation.
        var rotationZ = Vector3.zero;
        switch (direction)
        {
            case SwipeDirection.ToLeft:
            case SwipeDirection.Horizontal:
                // Horizontal shares ToLeft's 90 degrees, and Vertical shares ToBottom's 180.
                rotationZ.z = 90;
                break;

            case SwipeDirection.ToRight:
                rotationZ.z = -90;
                break;

            case SwipeDirection.ToTop:
                rotationZ.z = 0;
                break;

            case SwipeDirection.ToBottom:
            case SwipeDirection.Vertical:
                rotationZ.z = 180;
                break;

        }
        transform.rotation = Quaternion.Euler(rotationZ);
    }

    private void PreviewMultilineHorizontal(int curCol, int curRow, int startIndex, int endIndex, SwipeDirection direction)
    {
        for (int i = startIndex; i < endIndex; i++)
        {
            // Lines below the center index and lines above it differ only in the last flag. The
            // center line passes true, true.
            if (i < curRow)
            {
                Singleton<GameController>.Instance.PathPreviewer.PreviewPath(curCol, i, direction, true, false, false);
            }
            else if (i > curRow)
            {
                Singleton<GameController>.Instance.PathPreviewer.PreviewPath(curCol, i, direction, true, false, true);
            }
            else Singleton<GameController>.Instance.PathPreviewer.PreviewPath(curCol, i, direction, true, true);

            Slot slot = Singleton<GameController>.Instance.GetSlot(curCol, i);
             
            // A missing slot, or one with neither chip nor block, gets a preview line but no
            // highlight.
            if (slot == null || (slot.chip == null && slot.block == null))
            {
                continue;
            }

            // The center slot holds this chip and is not highlighted here. Other special chips
            // preview their own path along the vertical axis before their slot is lit.
            if(i != curRow)
            {
                if(slot.chip != null && slot.chip.GetChipCategory() == ChipCategory.SpeicialChip)
                {
                    Singleton<GameController>.Instance.PathPreviewer.TryToPreviewPath(slot.chip ,SwipeDirection.Vertical);
                }
                Singleton<GameController>.Instance.PathPreviewer.HighlightOneSlot(slot);
            } 
        }
    }

    /// <summary>
    /// Mirrors PreviewMultilineHorizontal with column and row swapped. Side-line specials preview
    /// along the horizontal axis.
    /// </summary>
    private void PreviewMultiLineVertical(int curCol, int curRow, int startIndex, int endIndex, SwipeDirection direction)
    {
        for (int i = startIndex; i < endIndex; i++)
        {
            if (i < curCol)
            {
                Singleton<GameController>.Instance.PathPreviewer.PreviewPath(i, curRow, direction, true, false, false);
            }
            else if (i > curCol)
            {
                Singleton<GameController>.Instance.PathPreviewer.PreviewPath(i, curRow, direction, true, false, true);
            }
            else Singleton<GameController>.Instance.PathPreviewer.PreviewPath(i, curRow, direction, true, true);

            Slot slot = Singleton<GameController>.Instance.GetSlot(i, curRow);
             
            if (slot == null || (slot.chip == null && slot.block == null))
            {
                continue;
            }

            if(i != curCol)
            {
                if (slot.chip != null && slot.chip.GetChipCategory() == ChipCategory.SpeicialChip)
                {
                    Singleton<GameController>.Instance.PathPreviewer.TryToPreviewPath(slot.chip,SwipeDirection.Horizontal);
                }
                Singleton<GameController>.Instance.PathPreviewer.HighlightOneSlot(slot);  
            }
        }
    }

    private void ClearMultiLineHorizontal(int curCol, int curRow, int startIndex, int endIndex, SwipeDirection direction)
    {
        // Clears each line first, then deals with the slot where that line meets this chip's row
        // or column.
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
            else Singleton<GameController>.Instance.LineClearer.ClearLine(curCol, i, direction, true, true, false);

            Slot slot = Singleton<GameController>.Instance.GetSlot(curCol, i);

            if (slot == null || (slot.chip == null && slot.block == null))
            {
                continue;
            }

            // The center slot holds this chip, so breaking it removes the rainbow-free special
            // itself.
            if(i == curRow)
            {
                slot.chip.Slot.Break(true);
            }else if (slot.chip != null && slot.chip.GetChipCategory() == ChipCategory.SpeicialChip)
            {
                // The special chip is queued for LineClearer, not broken here. It fires later
                // along the perpendicular axis when the pending queue runs.
                Singleton<GameController>.Instance.LineClearer.TryToAddSpecialChip(slot.chip, SwipeDirection.Vertical);
            }
            else
            {
                // Ordinary contents, chip or block, are broken directly.
                slot.Break(false, true);
            }
        }
    }

    /// <summary>
    /// Mirrors ClearMultiLineHorizontal with column and row swapped. Side-line specials are queued
    /// to fire horizontally.
    /// </summary>
    private void ClearMultiLineVertical(int curCol, int curRow, int startIndex, int endIndex, SwipeDirection direction)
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
            else Singleton<GameController>.Instance.LineClearer.ClearLine(i, curRow, direction, true, true, false);

            Slot slot = Singleton<GameController>.Instance.GetSlot(i, curRow);

            if (slot == null || (slot.chip == null && slot.block == null))
            {
                continue;
            }

            if(i == curCol)
            {
                slot.chip.Slot.Break(true);
            }
            else if (slot.chip != null && slot.chip.GetChipCategory() == ChipCategory.SpeicialChip)
            {
                Singleton<GameController>.Instance.LineClearer.TryToAddSpecialChip(slot.chip, SwipeDirection.Horizontal);
            }
            else
            {
                slot.Break(false, true);
            }
        }
    }

    public override SwipeDirection GetRandomDirection()
    {
        // Like LineBreakChip, this gives a direction value from 1 to 4. The upper bound of
        // Random.Range is excluded.
        return (SwipeDirection) (byte) UnityEngine.Random.Range(1, 5);
    }

    /// <summary>
    /// The direction is ignored, and only the press sound is played.
    /// </summary>
    private void DoEffect(SwipeDirection direction)
    {
        Singleton<AudioManager>.Instance.PlayPressCanBot();
    }
}
