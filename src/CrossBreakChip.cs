/*
 * A special chip that clears both the row and the column through its own slot, whatever the swipe
 * direction. Its preview lights up the same two lines.
 */
using MasterChief;
using System.Collections;

public class CrossBreakChip : Chip
{
    public override ChipCategory GetChipCategory()
    {
        return ChipCategory.SpeicialChip;
    }

    public override IEnumerator ExecuteSpecialAbility(SwipeDirection direction, bool isActiveByPlayer)
    {
        // Saved before Slot.Break so both ClearLine calls use the coordinates of the slot this
        // chip stood on.
        var curSlot = Slot;
        Singleton<GameController>.Instance.TargetController.UpdateTarget(1, this.Info.itemType);
        PlayEffect();
        Slot.Break(true);
        Singleton<GameController>.Instance.LineClearer.ClearLine(curSlot.col, curSlot.row,
            SwipeDirection.Horizontal, false);

        Singleton<GameController>.Instance.LineClearer.ClearLine(curSlot.col, curSlot.row,
            SwipeDirection.Vertical, false);

        yield return waitSpecialChip;
        // Chained specials are queued into LineClearer. Only the chip the player set off drains
        // that queue, and a chip fired as part of a chain leaves it to its caller.
        if (isActiveByPlayer)
        {
            yield return Singleton<GameController>.Instance.LineClearer.ExecutePendingSpecialChips();
        }
    }

    public override void Highlight(bool isHighlight)
    {
        animator.SetBool(AnimatorParameters.IsSelected, isHighlight);
        // isHolded makes the press sound play once per hold. This class never clears it.
        if (isHighlight && !isHolded)
        {
            isHolded = true;
            Singleton<AudioManager>.Instance.PlayPressXeng();
        }
    }

    public override void PreviewClearPath(SwipeDirection direction, bool isActiveByPlayer)
    {
        Highlight(true);
        Singleton<GameController>.Instance.PathPreviewer.PreviewPath(Slot.col, Slot.row, SwipeDirection.Horizontal, false);

        Singleton<GameController>.Instance.PathPreviewer.PreviewPath(Slot.col, Slot.row, SwipeDirection.Vertical, false);
    }

    public override SwipeDirection GetRandomDirection()
    {
        // Both lines are cleared anyway, so the direction returned here does not change the
        // result.
        return SwipeDirection.Horizontal;
    }

    private void PlayEffect()
    {
        Singleton<AudioManager>.Instance.PlaySpecialItemMove();
    }
}
