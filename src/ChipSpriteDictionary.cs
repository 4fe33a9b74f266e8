/*
 * Declares a serializable ordered dictionary from ChipType to Sprite, with an EditableEntry
 * subclass tied to it by attribute.
 */
using System.Collections.Generic;
using MasterChief;
using Rotorz.Extras.Collections;
using UnityEngine;

public sealed class ChipSpriteDictionaryEditable : EditableEntry<ChipSpriteDictionary> {
    
}

[System.Serializable]
[EditableEntry(typeof(ChipSpriteDictionaryEditable))]
public sealed class ChipSpriteDictionary : OrderedDictionary<ChipType, Sprite> { }
