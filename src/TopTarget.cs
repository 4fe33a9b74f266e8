/*
 * Shows one level target. SetInfo picks the sprite by target type, with 1 for chip sprites and 2
 * for block sprites indexed by Chip, and any other type leaves the sprite unchanged; it then
 * stores the chip, type and count. UpdateQuantity changes only the number.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Top target.
/// </summary>
public class TopTarget : MonoBehaviour {

    public Image item;
    public Text quantity;
    public byte itemType;
    public byte targetType;

    public void SetInfo(LevelTarget targetInfo) {
        if (targetInfo.Type == 1)
            item.sprite = Singleton<GameManager>.Instance.SpriteCollection.previewChipSprites[(MasterChief.ChipType)targetInfo.Chip];
        else if (targetInfo.Type == 2)
            item.sprite = Singleton<GameManager>.Instance.SpriteCollection.blockSprites[(MasterChief.BlockType)targetInfo.Chip];
        itemType = targetInfo.Chip;
        quantity.text = targetInfo.Count.ToString();
        targetType = targetInfo.Type;
    }

    public void UpdateQuantity(int newQuantity) {
        quantity.text = newQuantity.ToString();
    }
}
