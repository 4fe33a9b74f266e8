/*
 * A striped special chip that clears its own column. Alone, it breaks its slot, counts toward the
 * chip target and clears vertically. With an ordinary candy it clears its column and row; with a
 * wrapped chip it clears three columns and three rows. Each ability waits waitSpecialChip and then
 * runs the LineClearer's pending special chips, but only when the player triggered it.
 */
using System.Collections;
using UnityEngine;

public class VerticalBreakChip : Chip
{
    public VerticalBreakChip() : base()
    {
    }

    public override MasterChief.ChipCategory GetChipCategory()
    {
        return MasterChief.ChipCategory.SpeicialChip;
    }

    public override MasterChief.TypeSpecialChip GetTypeSpecialChip()
    {
        return MasterChief.TypeSpecialChip.SpecialStriped;
    }

    /// <summary>
    /// The direction argument is not used; the clear is always vertical.
    /// </summary>
    public override IEnumerator ExecuteSpecialAbility(MasterChief.SwipeDirection direction, bool isActiveByPlayer)
    {
        if (this.Slot == null)
        {
            Debug.Log("Slot ... ver chip null");
            yield break;
        }

        // The slot is kept in curSlot before Break, and every clear uses its col and row.
        Slot curSlot = this.Slot;
        Singleton<GameController>.Instance.TargetController.UpdateTarget((byte)MasterChief.TargetType.Chip, Info.itemType, 1);
        PlayEffect();
        this.Slot.Break(true, false);
        Singleton<GameController>.Instance.LineClearer.ClearLine(curSlot.col, curSlot.row, MasterChief.SwipeDirection.Vertical, false, false, false);
        yield return waitSpecialChip;
        // When another clear set this chip off, the coroutine ends after the wait; only a player
        // action goes on to run the pending special chips.
        if (isActiveByPlayer)
        {
            yield return Singleton<GameController>.Instance.LineClearer.ExecutePendingSpecialChips();
        }
    }

    /// <summary>
    /// Breaks both slots, then clears the column and the row that pass through this chip.
    /// </summary>
    public override IEnumerator ExcuteComboCandy(bool isActiveByPlayer, Slot slotSecond)
    {
        Slot curSlot = this.Slot;
        Singleton<GameController>.Instance.TargetController.UpdateTarget((byte)MasterChief.TargetType.Chip, Info.itemType, 1);
        PlayEffectVerHor();
        this.Slot.Break(true, false);
        slotSecond.Break(true, false);
        Singleton<GameController>.Instance.LineClearer.ClearLine(curSlot.col, curSlot.row, MasterChief.SwipeDirection.Vertical, false, false, false);
        Singleton<GameController>.Instance.LineClearer.ClearLine(curSlot.col, curSlot.row, MasterChief.SwipeDirection.Horizontal, false, false, false);
        yield return waitSpecialChip;
        if (isActiveByPlayer)
        {
            yield return Singleton<GameController>.Instance.LineClearer.ExecutePendingSpecialChips();
        }
    }

    /// <summary>
    /// Combo with a wrapped piece: three columns and three rows centred on this slot.
    /// </summary>
    public override IEnumerator ExcuteComboStripedWrap(bool isActiveByPlayer, Slot slotSpecialSecond)
    {
        Slot curSlot = this.Slot;
        Singleton<GameController>.Instance.TargetController.UpdateTarget((byte)MasterChief.TargetType.Chip, Info.itemType, 1);
        PlayEffTrippedWrap();
        this.Slot.Break(true, false);
        slotSpecialSecond.Break(true, false);
        // Clears columns col-1, col and col+1, then rows row-1, row and row+1. For example, a chip
        // at (4,5) clears columns 3 to 5 and rows 4 to 6.
        Singleton<GameController>.Instance.LineClearer.ClearLine(curSlot.col, curSlot.row, MasterChief.SwipeDirection.Vertical, false, false, false);
        Singleton<GameController>.Instance.LineClearer.ClearLine(curSlot.col - 1, curSlot.row, MasterChief.SwipeDirection.Vertical, false, false, false);
        Singleton<GameController>.Instance.LineClearer.ClearLine(curSlot.col + 1, curSlot.row, MasterChief.SwipeDirection.Vertical, false, false, false);

        Singleton<GameController>.Instance.LineClearer.ClearLine(curSlot.col, curSlot.row, MasterChief.SwipeDirection.Horizontal, false, false, false);
        Singleton<GameController>.Instance.LineClearer.ClearLine(curSlot.col, curSlot.row - 1, MasterChief.SwipeDirection.Horizontal, false, false, false);
        Singleton<GameController>.Instance.LineClearer.ClearLine(curSlot.col, curSlot.row + 1, MasterChief.SwipeDirection.Horizontal, false, false, false);
        
        yield return waitSpecialChip;
        if (isActiveByPlayer)
        {
            yield return Singleton<GameController>.Instance.LineClearer.ExecutePendingSpecialChips();
        }
    }

    /// <summary>
    /// isHolded is set on the first highlight and not cleared here, so the press sound plays only
    /// once per chip.
    /// </summary>
    public override void Highlight(bool isHighlight)
    {
        this.animator.SetBool(AnimatorParameters.IsSelected, isHighlight);
        if (isHighlight && !this.isHolded)
        {
            this.isHolded = true;
            Singleton<AudioManager>.Instance.PlayPressXeng();
        }
    }

    public override void PreviewClearPath(MasterChief.SwipeDirection direction, bool isActiveByPlayer)
    {
        this.Highlight(true);
        // Previews this chip's vertical line whatever direction is passed in.
        Singleton<GameController>.Instance.PathPreviewer.PreviewPath(this.Slot.col, this.Slot.row, MasterChief.SwipeDirection.Vertical, false, false, false);
    }

    public override MasterChief.SwipeDirection GetRandomDirection()
    {
        return MasterChief.SwipeDirection.Horizontal;
    }

    private void PlayEffect()
    {
        // The vertical effect index is itemType minus 6, while the horizontal effects in the combo
        // methods use itemType itself.
        SpecialChipEffect eff = Singleton<GameController>.Instance.Pooler.InstantiateEffect(Info.itemType - 6, this.transform.position);
        eff.StartDestroy();
        Singleton<AudioManager>.Instance.PlaySpecialItemMove();
    }

    private void PlayEffectVerHor()
    {
        SpecialChipEffect effV = Singleton<GameController>.Instance.Pooler.InstantiateEffect(Info.itemType - 6, this.transform.position);
        effV.StartDestroy();
        SpecialChipEffect effH = Singleton<GameController>.Instance.Pooler.InstantiateEffect((int)Info.itemType, this.transform.position);
        effH.StartDestroy();
        Singleton<AudioManager>.Instance.PlaySpecialItemMove();
    }

    /// <summary>
    /// The side effects sit 0.78 world units from the chip: a left and right pair for the extra
    /// columns, and a lower and upper pair for the extra rows. pos.x is reset to the centre before
    /// the row effects are placed.
    /// </summary>
    private void PlayEffTrippedWrap()
    {
        Vector3 pos = this.transform.position;

        SpecialChipEffect effV1 = Singleton<GameController>.Instance.Pooler.InstantiateEffect(Info.itemType - 6, this.transform.position);
        effV1.StartDestroy();
        pos.x = this.transform.position.x - 0.78f;
        SpecialChipEffect effV2 = Singleton<GameController>.Instance.Pooler.InstantiateEffect(Info.itemType - 6, pos);
        effV2.StartDestroy();
        pos.x = this.transform.position.x + 0.78f;
        SpecialChipEffect effV3 = Singleton<GameController>.Instance.Pooler.InstantiateEffect(Info.itemType - 6, pos);
        effV3.StartDestroy();
        pos.x = this.transform.position.x;

        SpecialChipEffect effH1 = Singleton<GameController>.Instance.Pooler.InstantiateEffect((int)Info.itemType, this.transform.position);
        effH1.StartDestroy();
        pos.y = this.transform.position.y - 0.78f;
        SpecialChipEffect effH2 = Singleton<GameController>.Instance.Pooler.InstantiateEffect((int)Info.itemType, pos);
        effH2.StartDestroy();
        pos.y = this.transform.position.y + 0.78f;
        SpecialChipEffect effH3 = Singleton<GameController>.Instance.Pooler.InstantiateEffect((int)Info.itemType, pos);
        effH3.StartDestroy();
    }
}
