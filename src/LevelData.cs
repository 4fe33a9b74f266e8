/*
 * Serialized level definition types (block rules, chip spawn odds, items per slot, orders made of
 * targets) and the runtime Order and Target pair built from them. An Order wraps each LevelTarget
 * in a Target whose remaining count starts at the configured Count. The order counts as complete
 * once every remaining count is zero or below, at which point it sets IsCompleted. Slot items are
 * kept in an ordered dictionary keyed by byte, with an editable-entry wrapper for the inspector.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Rotorz.Extras.Collections;

[Serializable]
public class BlockInfo
{
    public MasterChief.BlockType type;
    public int breakTime;
    public bool isContainChip;
    public bool canChipDrop;
    public bool canChipSwap;
}

[Serializable]
public class ChipGeneration
{
    public byte Type;
    public int GeneratePercent;
}

[Serializable]
public class ItemInfo
{
    public byte layer = 0;
    public byte itemType = 0;
    public int id = 0;

    /// <summary>
    /// Copies layer and item type only, so id stays at its default of 0.
    /// </summary>
    public ItemInfo(ItemInfo other)
    {
        this.layer = other.layer;
        this.itemType = other.itemType;
    }
    public ItemInfo(byte _layer, byte _itemType)
    {
        this.layer = _layer;
        this.itemType = _itemType;
    }
}

[Serializable]
public class LevelOrder
{
    [SerializeField]
    public List<LevelTarget> targets;

    public LevelOrder()
    {
        targets = new List<LevelTarget>();
    }

}


/// <summary>
/// Config target of a level
/// </summary>
[Serializable]
public class LevelTarget
{
    [SerializeField]
    public byte Type;

    [SerializeField]
    public byte Chip;

    [SerializeField]
    public int Count;

    [SerializeField]
    public string Description;

    public LevelTarget()
    {

    }
    /// <summary>
    /// Copies Type, Chip and Count, while Description is left unset.
    /// </summary>
    public LevelTarget(LevelTarget other)
    {
        this.Type = other.Type;
        this.Chip = other.Chip;
        this.Count = other.Count;
    }
}


[Serializable]
public class SlotInfo
{
    public int col;
    public int row;
    [SerializeField]
    public ItemsDictionary itemList;

    public SlotInfo()
    {
        itemList = new ItemsDictionary();
    }
}

/// <summary>
/// Current Order of a level
/// </summary>
public class Order
{
    public List<Target> TargetList { get; set; }
    public bool IsCompleted { get; set; }

    public Order()
    {
        // The capacity of 3 is only a starting size, and the list grows if more targets are added.
        TargetList = new List<Target>(3);
        IsCompleted = false;
    }

    public Order(LevelOrder orderInfo)
    {
        TargetList = new List<Target>(3);
        for(int i = 0; i < orderInfo.targets.Count; i++)
        {
            // Each Target keeps a reference to the same LevelTarget rather than a copy, with its
            // own counter.
            TargetList.Add(new Target(orderInfo.targets[i]));
        }
        IsCompleted = false;
    }

    /// <summary>
    /// Example: remaining counts 0 and 2 return false at the second target, while counts 0 and -1
    /// return true. An empty list also returns true and marks the order complete.
    /// </summary>
    public bool IsOrderCompleted()
    {
        for (int i = 0; i < this.TargetList.Count; i++)
        {
            if (TargetList[i].remainingCount > 0)
                return false;
        }
        IsCompleted = true;
        return true;
    }
}

public class Target
{
    public LevelTarget targetInfo;
    public int remainingCount;

    public Target(LevelTarget _targetInfo)
    {
        targetInfo = _targetInfo;
        remainingCount = targetInfo.Count;
    }
}

public sealed class ItemsDictionaryEditable : EditableEntry<ItemsDictionary> { }

[Serializable]
[EditableEntry(typeof(ItemsDictionaryEditable))]
public sealed class ItemsDictionary : OrderedDictionary<byte, ItemInfo> { }
