/*
 * Editor-created asset that maps each booster type to its icon, display name and description, held
 * in a dictionary the serialized base class can store.
 */
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;

[CreateAssetMenu(fileName = "Booster Collection", menuName = "Master Chief/Booster Collection")]    
public class BoosterCollection : SerializedScriptableObject
{
    public Dictionary<MasterChief.BoosterType, BoosterData> boosterDict;
}

public class BoosterData
{
    public Sprite iconBooster;
    public string nameBooster;
    public string description;
}
