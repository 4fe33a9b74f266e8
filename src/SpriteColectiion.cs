/*
 * Asset made from the Master Chief menu that holds sprites keyed by chip and block type, booster
 * and fish sprite lists, and select-button sprites; Odin serializes its dictionaries.
 */
using System.Collections.Generic;
using MasterChief;
using Sirenix.OdinInspector;
using UnityEngine;


[CreateAssetMenu(fileName = "Sprite Colectiion", menuName = "Master Chief/Sprite Colectiion", order = 3)]
public class SpriteColectiion : SerializedScriptableObject
{
    [Header("Preview Sprites")] 
    public Dictionary<ChipType, Sprite> previewChipSprites;
    public Dictionary<BlockType, Sprite> blockSprites;
    
    public List<Sprite> listSpriteBooster;

    public Sprite sprEnableBtnSelect;
    public Sprite sprDisableBtnSelect;

    public List<Sprite> listSprFish;
}
