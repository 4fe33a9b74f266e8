/*
 * Holds one match found on the board: the matched items, a key item and the shape it forms.
 * Sorting with CompareTo puts higher shapes and then larger matches first. SetSpecialChip marks
 * the key with the special chip type that Chip.SetNextItem will later spawn, and CheckBreakBlock
 * breaks blocks on and around each matched item. Reset clears an instance so the pool can reuse
 * it.
 */
using System;
using System.Collections.Generic;
using MasterChief;

public class Combine : IComparable<Combine>, IComparable, IPoolable
{
    /// <summary>
    /// Matched items without duplicates when filled through SetItems; preallocated for 10.
    /// </summary>
    public List<Item> Items { get; set; }

    /// <summary>
    /// Item that receives NextItemType in SetSpecialChip; it must be set for any shape other than
    /// None.
    /// </summary>
    public Item Key { get; set; }

    public CombineShape Shape { get; set; }

    public Combine(Item _key)
    {
        Key = _key;
        Items = new List<Item>(10);
    }

    public Combine()
    {
        Items = new List<Item>(10);
    }

    /// <summary>
    /// The hash follows the Items list instance, not its contents, and is 0 when the list is null.
    /// </summary>
    public override int GetHashCode()
    {
        return Items?.GetHashCode() ?? 0;
    }

    /// <summary>
    /// Keeps the same list, and its capacity, for reuse from the pool.
    /// </summary>
    public void Reset()
    {
        Items.Clear();
        Key = null;
        Shape = CombineShape.None;
    }

    /// <summary>
    /// Shape sorts first, with the higher enum value ahead. For equal shapes the larger match is
    /// ahead: 5 items against 3 returns -1, and equal counts return 0.
    /// </summary>
    public int CompareTo(Combine other)
    {
        if (ReferenceEquals(null, other)) return 1;
        if (ReferenceEquals(this, other)) return 0;

        if (Shape < other.Shape) return 1;
        if (Shape == other.Shape)
        {
            if (Items.Count < other.Items.Count)
            {
                return 1;
            }
            if (Items.Count == other.Items.Count)
            {
                return 0;
            }

            return -1;
        }

        return -1;
    }

    /// <summary>
    /// Non-generic path for sorting APIs; null sorts before this, and other types throw
    /// ArgumentException.
    /// </summary>
    public int CompareTo(object obj)
    {
        if (ReferenceEquals(null, obj)) return 1;
        if (ReferenceEquals(this, obj)) return 0;
        if (!(obj is Combine)) throw new ArgumentException("Object must be of type Combine");
        return CompareTo((Combine) obj);
    }

    /// <summary>
    /// Vertical and horizontal four-in-a-row shapes give the matching striped type, T shapes give a
    /// wrapped type, and StraightFive gives SevenColor. None and any shape not listed leave
    /// NextItemType unchanged.
    /// </summary>
    public void SetSpecialChip()
    {
        switch (Shape)
        {
            case CombineShape.None:
                break;
            case CombineShape.StraightFourCheeseVer:
                Key.NextItemType = (byte)ChipType.YellowVertical;
                break;
            case CombineShape.StraightFourChocolateVer:
                Key.NextItemType = (byte)ChipType.BrownVertical;
                break;
            case CombineShape.StraightFourEggVer:
                Key.NextItemType = (byte)ChipType.OrangeVertical;
                break;
            case CombineShape.StraightFourWaterVer:
                Key.NextItemType = (byte)ChipType.BlueVertical;
                break;
            case CombineShape.StraightFourMilkVer:
                Key.NextItemType = (byte)ChipType.WhiteVertical;
                break;
            case CombineShape.StraightFourFlourVer:
                Key.NextItemType = (byte)ChipType.RedVertical;
                break;
            case CombineShape.StraightFourCheeseHor:
                Key.NextItemType = (byte)ChipType.YellowHorizontal;
                break;
            case CombineShape.StraightFourChocolateHor:
                Key.NextItemType = (byte)ChipType.BrownHorizontal;
                break;
            case CombineShape.StraightFourEggHor:
                Key.NextItemType = (byte)ChipType.OrangeHorizontal;
                break;
            case CombineShape.StraightFourWaterHor:
                Key.NextItemType = (byte)ChipType.BlueHorizontal;
                break;
            case CombineShape.StraightFourMilkHor:
                Key.NextItemType = (byte)ChipType.WhiteHorizontal;
                break;
            case CombineShape.StraightFourFlourHor:
                Key.NextItemType = (byte)ChipType.RedHorizontal;
                break;
            case CombineShape.TShapeCheese:
                Key.NextItemType = (byte)ChipType.YellowWrapped;
                break;
            case CombineShape.TShapeChocolate:
                Key.NextItemType = (byte)ChipType.BrownWrapped;
                break;
            case CombineShape.TShapeEgg:
                Key.NextItemType = (byte)ChipType.OrangeWrapped;
                break;
            case CombineShape.TShapeWater:
                Key.NextItemType = (byte)ChipType.BlueWrapped;
                break;
            case CombineShape.TShapeMilk:
                Key.NextItemType = (byte)ChipType.WhiteWrapped;
                break;
            case CombineShape.TShapeFlour:
                Key.NextItemType = (byte)ChipType.RedWrapped;
                break;
            case CombineShape.StraightFive:
                Key.NextItemType = (byte)ChipType.SevenColor;
                break;
        }
    }

    /// <summary>
    /// Breaks the blocks affected by the matched item at the given index.
    /// </summary>
    public void CheckBreakBlock(int index)
    {
        // The index must be inside Items, and the item must have a slot that still holds a chip.
        var key = Items[index];
        var slotKey = key.Slot;

        // Intact with block under chip
        if (slotKey.chip.Block == null)
        {
            // With no block over the chip, the match also hits the four orthogonal neighbours; a
            // missing neighbour is passed as null and skipped.
            BreakNearbyBlock(key.Slot.TopNeighbor());
            BreakNearbyBlock(key.Slot.BottomNeighbor());
            BreakNearbyBlock(key.Slot.LeftNeighbor());
            BreakNearbyBlock(key.Slot.RightNeighbor());

            // Counts one matched item toward the level target.
            Singleton<GameController>.Instance.TargetController.UpdateTarget(1, key.Info.itemType);
        }
        else if (slotKey.chip.Block.Break() <= 0) // Intact with block over chip
        {
            // A block over the chip takes the hit in place of the neighbours. When Break returns 0
            // or less, the chip no longer keeps the block.
            slotKey.chip.Block = null;
        }

        //Intact with block
        if (slotKey.block != null)
        {
            // A block in the slot itself is hit in every case, after the checks above.
            slotKey.block.Break();
        }
    }

    /// <summary>
    /// Each neighbour takes at most one effect per call, in this order: a slot block that breaks
    /// from neighbours, then such a block over its chip, and only then, if its chip is an enemy,
    /// the enemy is destroyed with score.
    /// </summary>
    private void BreakNearbyBlock(Slot nearbySlot)
    {
        bool isBreak = true;
        // Neighbours whose chip is part of this same match are skipped, so a match does not hit
        // its own items twice.
        if (nearbySlot != null && !Items.Contains(nearbySlot.chip))
        {
            // Intact with block under chip
            if (nearbySlot.block != null && nearbySlot.block.IsBrokenByNeighbor())
            {
                nearbySlot.block.Break();
                isBreak = false;
            }

            if (!isBreak)
            {
                return;
            }

            // An empty slot has nothing further to hit.
            if (nearbySlot.chip == null)
            {
                return;
            }

            // Intac with block over chip
            if (nearbySlot.chip.Block != null && nearbySlot.chip.Block.IsBrokenByNeighbor())
            {
                // The chip lets go of the block when Break returns 0 or less.
                if (nearbySlot.chip.Block.Break() <= 0)
                {
                    nearbySlot.chip.Block = null;
                }
                isBreak = false;
            }

            if (!isBreak)
            {
                return;
            }

            if (nearbySlot.chip.GetChipCategory() == ChipCategory.Enemy)
            {
                var enemy = (Enemy)nearbySlot.chip;
                enemy.Destroy(true);
            }
        }
    }

    /// <summary>
    /// Appends only items not already present, so overlapping horizontal and vertical runs share
    /// items without duplicates.
    /// </summary>
    public void SetItems(List<Item> countedNodesH)
    {
        for (int i = 0; i < countedNodesH.Count; i++)
        {
            if (!Items.Contains(countedNodesH[i]))
            {
                Items.Add(countedNodesH[i]);
            }
        }
    }

    /// <summary>
    /// Same value as Items.Count.
    /// </summary>
    public int CountItem()
    {
        return Items.Count;
    }
}
