/*
 * A special chip that clears the single line through its slot in the swipe direction. Its preview
 * lights up the same line.
 */
using MasterChief;
using System.Collections;

public class LineBreakChip : Chip
{
    public override ChipCategory GetChipCategory()
    {
        return ChipCategory.SpeicialChip;
    }

    public override IEnumerator ExecuteSpecialAbility(SwipeDirection direction, bool isActiveByPlayer)
    {
        var curSlot = Slot;
        Singleton<GameController>.Instance.TargetController.UpdateTarget((byte)TargetType.Chip, this.Info.itemType);
        PlayEffect(direction);
        // The line clears before the slot breaks, and the saved curSlot keeps the coordinates.
        Singleton<GameController>.Instance.LineClearer.ClearLine(curSlot.col, curSlot.row, direction, false);
        Slot.Break(true);
        yield return waitSpecialChip;

        if (isActiveByPlayer)
        {
            yield return Singleton<GameController>.Instance.LineClearer.ExecutePendingSpecialChips();
        }
    }

    public override void PreviewClearPath(SwipeDirection direction, bool isActiveByPlayer)
    {
        Highlight(true);
        Singleton<GameController>.Instance.PathPreviewer.PreviewPath(Slot.col, Slot.row, direction, false);
    }

    public override void Highlight(bool isHighlight)
    {
        animator.SetBool(AnimatorParameters.IsSelected, isHighlight);
        // Any call that does not start a hold clears isHolded. A false call therefore re-arms the
        // press sound, and so does a second true call in a row.
        if (isHighlight && !isHolded)
        {
            isHolded = true;
            Singleton<AudioManager>.Instance.PlayPressXeng();
        }
        else
        {
            isHolded = false;
        }
    }
    
    public override SwipeDirection GetRandomDirection()
    {
        // Random.Range with ints excludes the upper bound, so the cast gets a value from 1 to 4.
        return (SwipeDirection) (byte) UnityEngine.Random.Range(1, 5);
    }
    
    private void PlayEffect(SwipeDirection direction)
    {
        Singleton<AudioManager>.Instance.PlaySpecialItemMove();
    }

}
