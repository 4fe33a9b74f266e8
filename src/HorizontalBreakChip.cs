/*
 * A striped special chip. Fired alone, it clears the row through its slot. Combined with a second
 * chip, it clears the row and column through its slot. Combined with a wrapped chip, it clears a
 * band three rows and three columns wide, centered on itself. Each path breaks the involved slots
 * and spawns pooled visual effects. If the player started it, the path then drains LineClearer's
 * pending special chips.
 */
using MasterChief;
using System.Collections;
using UnityEngine;

public class HorizontalBreakChip : Chip
{
    public override ChipCategory GetChipCategory()
    {
        return ChipCategory.SpeicialChip;
    }

    public override TypeSpecialChip GetTypeSpecialChip()
    {
        return TypeSpecialChip.SpecialStriped;
    }

    public override IEnumerator ExecuteSpecialAbility(SwipeDirection direction, bool isActiveByPlayer)
    {
        var curSlot = Slot;
        Singleton<GameController>.Instance.TargetController.UpdateTarget(1, this.Info.itemType);
        PlayEffect();
        // Here the slot breaks before the line clear. The saved curSlot keeps the coordinates for
        // ClearLine.
        Slot.Break(true);

        Singleton<GameController>.Instance.LineClearer.ClearLine(curSlot.col, curSlot.row,
            SwipeDirection.Horizontal, false);

        yield return waitSpecialChip;
        if (isActiveByPlayer)
        {
            yield return Singleton<GameController>.Instance.LineClearer.ExecutePendingSpecialChips();
        }
    }

    /// <summary>
    /// The partner slot is broken together with this one, so slotSecond must be non-null. Only the
    /// lines through this chip's slot are cleared, not those through the partner.
    /// </summary>
    public override IEnumerator ExcuteComboCandy(bool isActiveByPlayer, Slot slotSecond)
    {
        var curSlot = Slot;
      
        Singleton<GameController>.Instance.TargetController.UpdateTarget(1, this.Info.itemType);
        PlayEffectVerHor();

        Slot.Break(true);
        slotSecond.Break(true);

        Singleton<GameController>.Instance.LineClearer.ClearLine(curSlot.col, curSlot.row,
            SwipeDirection.Vertical, false);

        Singleton<GameController>.Instance.LineClearer.ClearLine(curSlot.col, curSlot.row,
            SwipeDirection.Horizontal, false);

        yield return waitSpecialChip;
        if (isActiveByPlayer)
        {
            yield return Singleton<GameController>.Instance.LineClearer.ExecutePendingSpecialChips();
        }
    }

    /// <summary>
    /// Clears columns col-1, col and col+1 and rows row-1, row and row+1. For a chip at col 4, row
    /// 2, that is columns 3 to 5 and rows 1 to 3. At a board edge, an index one past the grid is
    /// handed to ClearLine unchanged.
    /// </summary>
    public override IEnumerator ExcuteComboStripedWrap(bool isActiveByPlayer, Slot slotSpecialSecond)
    {
        var curSlot = Slot;

        Singleton<GameController>.Instance.TargetController.UpdateTarget(1, this.Info.itemType);
        PlayEffTrippedWrap();
        Slot.Break(true);
        // The partner is broken before any line is cleared.
        slotSpecialSecond.Break(true);
        Singleton<GameController>.Instance.LineClearer.ClearLine(curSlot.col, curSlot.row,
            SwipeDirection.Vertical, false);
        Singleton<GameController>.Instance.LineClearer.ClearLine(curSlot.col - 1, curSlot.row,
           SwipeDirection.Vertical, false);
        Singleton<GameController>.Instance.LineClearer.ClearLine(curSlot.col + 1, curSlot.row, 
           SwipeDirection.Vertical, false);

        Singleton<GameController>.Instance.LineClearer.ClearLine(curSlot.col, curSlot.row, 
            SwipeDirection.Horizontal, false);
        Singleton<GameController>.Instance.LineClearer.ClearLine(curSlot.col, curSlot.row-1, 
           SwipeDirection.Horizontal, false);
        Singleton<GameController>.Instance.LineClearer.ClearLine(curSlot.col, curSlot.row + 1, 
           SwipeDirection.Horizontal, false);

        yield return waitSpecialChip;
        if (isActiveByPlayer)
        {
            yield return Singleton<GameController>.Instance.LineClearer.ExecutePendingSpecialChips();
        }
    }

    public override void Highlight(bool isHighlight)
    {
        animator.SetBool(AnimatorParameters.IsSelected, isHighlight);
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
    }

    public override SwipeDirection GetRandomDirection()
    {
        return SwipeDirection.Horizontal;
    }

    private void PlayEffect()
    {
        // The effect kind is derived by subtracting a fixed offset from this chip's item type.
        // StartDestroy is called right away on each spawned effect.
        SpecialChipEffect eff = Singleton<GameController>.Instance.Pooler.InstantiateEffect(Info.itemType - 6, transform.position);
        eff.StartDestroy();
        Singleton<AudioManager>.Instance.PlaySpecialItemMove();
    }

    private void PlayEffectVerHor()
    {
        SpecialChipEffect eff = Singleton<GameController>.Instance.Pooler.InstantiateEffect(Info.itemType - 6, transform.position);
        eff.StartDestroy();
        // Plays both effect kinds at the chip's position. The kind at offset 6 is the one the wrap
        // combo uses for rows, and the kind at offset 12 the one it uses for columns.
        SpecialChipEffect eff2 = Singleton<GameController>.Instance.Pooler.InstantiateEffect(Info.itemType - 12, transform.position);
        eff2.StartDestroy();
        Singleton<AudioManager>.Instance.PlaySpecialItemMove();
    }

    private void PlayEffTrippedWrap()
    {
        // posChip is reused for all six effects. Each axis is changed and then restored, so every
        // effect is offset along one axis only.
        Vector3 posChip = transform.position;
        //row
        SpecialChipEffect eff = Singleton<GameController>.Instance.Pooler.InstantiateEffect(Info.itemType - 6, transform.position);
        eff.StartDestroy();
        // The row group is placed at the chip and 0.78 world units to either side on x.
        posChip.x = transform.position.x - 0.78f;
        SpecialChipEffect eff3 = Singleton<GameController>.Instance.Pooler.InstantiateEffect(Info.itemType - 6, posChip);
        eff3.StartDestroy();
        posChip.x = transform.position.x + 0.78f;
        SpecialChipEffect eff5 = Singleton<GameController>.Instance.Pooler.InstantiateEffect(Info.itemType - 6, posChip);
        eff5.StartDestroy();
        // Restores x before the column group, which then shifts only y by the same 0.78 either
        // side.
        posChip.x = transform.position.x;
        //col
        SpecialChipEffect eff2 = Singleton<GameController>.Instance.Pooler.InstantiateEffect(Info.itemType - 12, transform.position);
        eff2.StartDestroy();
        posChip.y = transform.position.y - 0.78f;
        SpecialChipEffect eff7 = Singleton<GameController>.Instance.Pooler.InstantiateEffect(Info.itemType - 12, posChip);
        eff7.StartDestroy();
        posChip.y = transform.position.y + 0.78f;
        SpecialChipEffect eff9 = Singleton<GameController>.Instance.Pooler.InstantiateEffect(Info.itemType - 12, posChip);
        eff9.StartDestroy();

    }


}
