/*
 * An editor-created asset mapping each product id to the list of item types and amounts tied to
 * it; Odin's serialized base lets the dictionary be saved in the asset.
 */
using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;

[CreateAssetMenu(fileName = "IapConfig", menuName = "Master Chief/IapConfig")]
public class IapConfig : SerializedScriptableObject
{
    public Dictionary<ProductIdType, List<ItemCollect>> dictItemCollect;
}

public class ItemCollect
{
    public ItemIap type;
    public int amount;
}
