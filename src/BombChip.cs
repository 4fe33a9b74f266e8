using System.Collections;
using MasterChief;
using UnityEngine;

/// <summary>
/// Wrap-type special chip.
/// When activated, it clears the bomb area around its slot.
/// </summary>
public class BombChip : Chip
{
    /// <summary>
    /// Returns the Chip Category.
    /// </summary>
    /// <returns></returns>
    public override ChipCategory GetChipCategory()
    {
        return ChipCategory.SpeicialChip;
    }

    /// <summary>
    /// Returns the Type Special Chip.
    /// </summary>
    /// <returns></returns>
    public override TypeSpecialChip GetTypeSpecialChip()
    {
        return TypeSpecialChip.SpecialWrap;
    }

    /// <summary>
    /// Executes the special ability.
    /// </summary>
    /// <param name="direction"></param>
    /// <param name="isActiveByPlayer"></param>
    /// <returns></returns>
    public override IEnumerator ExecuteSpecialAbility(SwipeDirection direction, bool isActiveByPlayer)
    {
        // Without a slot the bomb has no area to clear, so the ability ends at once.
        if (Slot == null)
        {
            yield break;
        }
        // The slot is cached because Break can detach this chip from Slot, and the clear still
        // needs the original column and row.
        Slot curSlot = Slot;

        Singleton<GameController>.Instance.TargetController.UpdateTarget(1, Info.itemType);
        // play effect  
        PlayEffect();
        // The slot is broken before the area is cleared, so the bomb's own cell is handled first
        // and the area clear does not start from an occupied centre.
        Slot.Break(true);
        Singleton<GameController>.Instance.LineClearer.ClearBombArea(curSlot.col, curSlot.row, SwipeDirection.None);
        yield return waitSpecialChip;
        // Only a player-triggered activation drains the pending special chips; chained activations
        // leave that to the caller that started the chain.
        if (isActiveByPlayer)
        {
            yield return Singleton<GameController>.Instance.LineClearer.ExecutePendingSpecialChips();
        }
    }

    /// <summary>
    /// Executes the combo wrap wrap.
    /// </summary>
    /// <param name="slotSpecialSecond"></param>
    /// <returns></returns>
    public override IEnumerator ExcuteComboWrapWrap(bool isActiveByPlayer, Slot slotSpecialSecond)
    {
        // Unlike ExecuteSpecialAbility there is no null check, so this must only run while the
        // chip sits in a slot.
        Slot curSlot = Slot;
        Singleton<GameController>.Instance.TargetController.UpdateTarget(1, Info.itemType);
        // play effect  
        PlayEffect();
        Slot.Break(true);
        // Both combo slots are broken first, then the larger combo area is cleared around this
        // chip's slot.
        slotSpecialSecond.Break(true);
        Singleton<GameController>.Instance.LineClearer.ClearBombAreaCombo(curSlot.col, curSlot.row, SwipeDirection.None);
        yield return waitSpecialChip;
        if (isActiveByPlayer)
        {
            yield return Singleton<GameController>.Instance.LineClearer.ExecutePendingSpecialChips();
        }
    }

    /// <summary>
    /// Highlights the The specified isHighlight.
    /// </summary>
    /// <param name="isHighlight"></param>
    public override void Highlight(bool isHighlight)
    {
        animator.SetBool(AnimatorParameters.IsSelected, isHighlight);
        if (isHighlight && !isHolded)
        {
            // This assignment only runs when isHolded is already false, so the flag never changes
            // here.
            isHolded = false;
            Singleton<AudioManager>.Instance.PlayToaster();
        }
    }

    public override void PreviewClearPath(SwipeDirection direction, bool isActiveByPlayer)
    {
        Highlight(true);
        // The preview always uses Horizontal whatever direction is passed, matching
        // GetRandomDirection; the bomb area does not depend on direction.
        Singleton<GameController>.Instance.PathPreviewer.PreviewBombArea(Slot.col, Slot.row, SwipeDirection.Horizontal);
    }

    public override SwipeDirection GetRandomDirection()
    {
        return SwipeDirection.Horizontal;
    }

    /// <summary>
    /// Plays the effect.
    /// </summary>
    void PlayEffect()
    {
        var boomEffect = Singleton<GameController>.Instance.Pooler.InstantiateEffect(0, transform.position);
        boomEffect.StartDestroy();
    }

    IEnumerator DestroyEffectBombExplosion(GameObject effect)
    {
        yield return new WaitForSeconds(0.5f);
        Singleton<GameController>.Instance.Pooler.DestroyEffectBombExplosion(effect);
    }
}
