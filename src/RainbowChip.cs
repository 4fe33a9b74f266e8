using MasterChief;
using System.Collections;
using UnityEngine;

public class RainbowChip : Chip
{
    /// <summary>
    /// Set by SetupChipDestroy when the player swaps the rainbow; it picks which kind of chip gets
    /// cleared or turned special.
    /// </summary>
    private Chip chipDestroy;

    public override ChipCategory GetChipCategory()
    {
        return ChipCategory.SpecialRainbowChip;
    }

    public void SetupChipDestroy(Chip chip)
    {
        chipDestroy = chip;
    }

    public override IEnumerator ExecuteSpecialAbility(SwipeDirection direction, bool isActiveByPlayer)
    {
        Debug.Log("Excute special rain bow");
        // Clears every chip of the stored chip's kind; fired with no partner (the level-completed
        // bonus), it takes the kind of a simple chip on the board.
        if (chipDestroy == null) chipDestroy = Singleton<GameController>.Instance.GetRandomChipOnField(ChipCategoryMask.SimpleChipMask);
        if (chipDestroy != null) Singleton<GameController>.Instance.LineClearer.ClearAllChipSameType(chipDestroy);
        Slot.Break(true);
        yield return waitSpecialChip;

        if (isActiveByPlayer)
        {
            yield return Singleton<GameController>.Instance.LineClearer.ExecutePendingSpecialChips();
        }
    }

    public override IEnumerator ExcuteComboRainbowWrap(bool isActiceByPlayer)
    {
        Singleton<GameController>.Instance.LineClearer.ChangeChipToSpecialChipAndExcute(chipDestroy);
        Slot.Break(true);
        yield return waitSpecialChip;

        if (isActiceByPlayer)
        {
            yield return Singleton<GameController>.Instance.LineClearer.ExecutePendingSpecialChips();
        }
    }

    public override IEnumerator ExcuteComboRainbowStripedRainbow(bool isActiceByPlayer)
    {
        Singleton<GameController>.Instance.LineClearer.ChangeChipToSpecialChipStriped(chipDestroy);
        Slot.Break(true);

        yield return waitSpecialChip;

        if (isActiceByPlayer)
        {
            yield return Singleton<GameController>.Instance.LineClearer.ExecutePendingSpecialChips();
        }
    }

    public override IEnumerator ExcuteComboRainbow()
    {
        // Two rainbows together clear the whole board, and this slot is not broken separately
        // here.
        Singleton<GameController>.Instance.LineClearer.DestroyAllChip();
        yield return waitSpecialChip;
    }
}
