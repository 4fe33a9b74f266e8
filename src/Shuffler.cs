/*
 * Reshuffles the board when it needs a new layout. It first swaps each kept (non-regenerating)
 * chip, except toppings and enemies, with a random simple chip on the field. It then replaces
 * every eligible movable chip with a fresh random one that does not form a line of three. If
 * HintFinder then finds no move, the whole shuffle runs again; once a move exists, its hint list
 * replaces the controller's HintItems.
 */
using MasterChief;

public class Shuffler
{
    GameController levelController;

    public Shuffler(GameController _levelController)
    {
        levelController = _levelController;
    }

    #region Methods
    public void Shuffle()
    {
        // doi vi tri chip
        ChangeNonGenerateChipPosition();

        // tao chip moi
        GenerateAllNewChip();

        // A null hint list means the new layout has no playable move, so Shuffle calls itself and
        // repeats both steps until one exists.
        var HintList = levelController.HintFinder.FindHint();
        if (HintList == null)
        {
            Shuffle();
        }
        else
        {
            levelController.HintItems.Clear();
            levelController.HintItems.AddRange(HintList);
            levelController.HintFinder.ResetHintList();
        }
    }

    void GenerateAllNewChip()
    {
        for (int i = 0; i < levelController.Setting.totalColumns; i++)
        {
            for (int j = 0; j < levelController.Setting.totalRows; j++)
            {
                // Slots are read by [column, row], matching the order of the two loops.
                Slot slot = levelController.Slots[i, j];
                if (!IsCheckSlotGenerateNewChip(slot)) continue;

                // Die chip 
                if (slot.chip != null)
                    slot.chip.Destroy(false, false);

                // sinh chip moi 
                Chip chip = levelController.GenerateRandomChip(slot, slot.transform.position);

                // check third chip
                while (slot.FindMatches(FindDirection.Both, 3).Items.Count >= 3)
                {
                    // Rerolls the new chip while FindMatches in both directions, with a minimum of
                    // 3, still reports three or more items through this slot, so no match is
                    // already formed before play resumes.
                    slot.chip.Destroy(false, false);
                    chip = levelController.GenerateRandomChip(slot, slot.transform.position);
                }

                // spawn chip
                chip.Show(true, true);
            }
        }
    }

    void ChangeNonGenerateChipPosition()
    {
        // Toppings and enemies keep their cells; every other kept chip trades places with a
        // randomly drawn simple chip.
        for (int i = 0; i < levelController.NonRegenerateChip.Count; i++)
        {
            if (levelController.NonRegenerateChip[i].GetChipCategory() == ChipCategory.Topping ||
                levelController.NonRegenerateChip[i].GetChipCategory() == ChipCategory.Enemy)
            {
                continue;
            }

            Chip randomChip = levelController.GetRandomChipOnField(MasterChief.ChipCategoryMask.SimpleChipMask);
            // Draws again until the random chip is a different chip from the one being moved.
            while (randomChip == levelController.NonRegenerateChip[i])
            {
                randomChip = levelController.GetRandomChipOnField(MasterChief.ChipCategoryMask.SimpleChipMask);
            }
            
            // With no simple chip left to draw, the remaining kept chips are left in place.
            if (randomChip == null)
            {
                break;
            }

            levelController.NonRegenerateChip[i].Slot.Swap(randomChip.Slot);

            // Slot.Swap moves the chips between slots, and both transforms are then snapped to
            // their new slots' positions.
            levelController.NonRegenerateChip[i].transform.position = levelController.NonRegenerateChip[i].Slot.transform.position;
            randomChip.transform.position = randomChip.Slot.transform.position;
        }
    }

    bool IsCheckSlotGenerateNewChip(Slot slot)
    {
        // A slot is regenerated only if it holds a movable chip, any block on it lets chips drop,
        // the chip's type has a nonzero generation percent and the chip has no block. The
        // dictionary lookup is reached only after the earlier checks pass, thanks to
        // short-circuiting.
        if (slot == null ||
            !slot.IsContainMovableChip() ||
            (slot.block != null && !slot.block.CanChipDrop()) ||
            levelController.AllChipGenPercentDict[slot.chip.Info.itemType] == 0 ||
            slot.chip.Block != null
        )
        {
            return false;
        }

        return true;
    }
    #endregion
}
