/*
 * Spawns new chips above one generator slot during a refill. GenerateChip makes random chips and
 * places each at the slot's drop target until no target is left. It records the chips in ChipList
 * and tracks how many rows deep they reach. SetGeneratedChipPosition then stacks the recorded
 * chips above the slot and builds the start of each chip's drop path. Reset clears this state
 * between refills.
 */
using System.Collections.Generic;
using UnityEngine;
using MasterChief;

public class ItemGenerator
{
    private Slot slot;
    private int colDropMax;
    private bool isSetCountNewChip;
    private Vector3 posBottomRowZero;

    public ItemGenerator(Slot _slot)
    {
        slot = _slot;
        // The capacity of 15 is only an initial size. The list grows past it.
        ChipList = new List<Chip>(15);
        isSetCountNewChip = true;
        posBottomRowZero = slot.transform.position;
        posBottomRowZero.y -= Singleton<GameController>.Instance.Setting.totalRows * Singleton<GameController>.Instance.SlotSize.y;
    }
    public List<Chip> ChipList { get; private set; }
    public int CountNewChipGen { get; set; }

    public void Reset()
    {
        colDropMax = 0;
        ChipList.Clear();
        isSetCountNewChip = true;
    }

    public int Col()
    {
        return slot.col;
    }

    /// <summary>
    /// indexDrop is passed by ref so the caller's drop numbering carries on across calls. The loop
    /// stops only when GetDropTarget returns null. The chip made in that last pass is destroyed
    /// without animation.
    /// </summary>
    public int GenerateChip(DropDirection dropDirection, ref int indexDrop)
    {
        while (true)
        {
            Chip newChip = Singleton<GameController>.Instance.GenerateRandomChip();

            Slot slotDrop = slot.GetDropTarget(dropDirection, newChip, true);

            if (slotDrop == null)
            {
                newChip.DestroyWithoutAnimation();
                break;
            }

            slotDrop.chip = newChip;
            newChip.Slot = slotDrop;
            slotDrop.chip.transform.parent = slotDrop.transform;

            // row drop has generator item
            colDropMax = Mathf.Max(colDropMax, slot.row - slotDrop.row + 1);

            ChipList.Add(newChip);
            // New chips start fully hidden and are revealed later as they drop.
            newChip.Show(false, true);

            newChip.indexDropInCol = indexDrop;
            indexDrop++;
        }

        return colDropMax;
    }

    public int SetGeneratedChipPosition()
    {
        int maxDropLength = 0;

        if (ChipList.Count == 0)
        {
            return 0;
        }

        // Chip i ends up i+1 slot heights above the generator. Its path gets i points, inserted at
        // the front so the highest comes first. For i = 2, the path starts at +2 then +1 before
        // its existing points, and the chip sits at +3.
        for (int i = 0; i < ChipList.Count; i++)
        {
            Vector3 posChip = slot.transform.position;

            // Under an output teleport no points are added, so every chip is placed one slot
            // height above the generator.
            if (!IsSlotOutputTeleport())
            {
                for (int j = 0; j < i; j++)
                {
                    posChip.y += Singleton<GameController>.Instance.SlotSize.y;
                    ChipList[i].DropPath.Insert(0, posChip);
                }
            }

            posChip.y += Singleton<GameController>.Instance.SlotSize.y;
            maxDropLength = ChipList[i].DropPath.Count > maxDropLength ? ChipList[i].DropPath.Count : maxDropLength;
            ChipList[i].transform.position = posChip;
            ChipList[i].Show(false, true);
        }
        // This is the longest drop path among the generated chips, or 0 when nothing was
        // generated.
        return maxDropLength;
    }
    public bool IsSlotOutputTeleport()
    {
        // Outside teleport mode this is false even for a slot marked as an output teleport.
        if (!Singleton<GameController>.Instance.IsModeTeleport) return false;
        if (slot.specialSlot != null && slot.specialSlot.typeSlotSpecial == TYPE_SLOT_SPECIAL.OUTPUT_TELEPORT)
        {
            return true;
        }
        return false;
    }
}
