/*
 * Declares a serializable ordered dictionary from BlockType to Sprite, with an EditableEntry
 * subclass tied to it by attribute.
 */
using System.Collections.Generic;
using MasterChief;
using Rotorz.Extras.Collections;
using UnityEngine;

public sealed class BlockSpriteDictionaryEditable : EditableEntry<BlockSpriteDictionary> {
    
}

[System.Serializable]
[EditableEntry(typeof(BlockSpriteDictionaryEditable))]
public sealed class BlockSpriteDictionary : OrderedDictionary<BlockType, Sprite> { }
