/*
 * Shows one level target as an icon, an optional count and a completion checkbox. The LevelTarget
 * overloads pick the icon by Type, and the int overloads handle order stages. The two-argument
 * forms of each also set the checkbox sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class TargetItem : MonoBehaviour
{
    [SerializeField]
    private Image item;

    [SerializeField]
    private Text description;

    [SerializeField]
    private Image checkBox;

    [SerializeField]
    private Sprite completedCheck;

    [SerializeField]
    private Sprite uncompletedCheck;

    [SerializeField]
    private Text quantity;

    public void SetInfo(LevelTarget targetInfo)
    {
        // Types 1 and 3 use preview chip sprites and type 2 uses block sprites, keyed by Chip; any
        // other Type leaves the current sprite in place.
        if (targetInfo.Type == 1)
        {
            item.sprite = Singleton<GameManager>.Instance.SpriteCollection.previewChipSprites[(MasterChief.ChipType)targetInfo.Chip];
        }
        else if (targetInfo.Type == 2)
        {
            item.sprite = (Singleton<GameManager>.Instance.SpriteCollection.blockSprites[(MasterChief.BlockType)targetInfo.Chip]);
        }
        else if (targetInfo.Type == 3)
        {
            item.sprite = Singleton<GameManager>.Instance.SpriteCollection.previewChipSprites[(MasterChief.ChipType)targetInfo.Chip];
        }

        // Items without a quantity text can use this overload, but the int overload needs quantity
        // assigned.
        if (quantity != null)
        {
            quantity.text = targetInfo.Count.ToString();
        }

        item.SetNativeSize();
    }

    public void SetInfo(int totalOrder)
    {
        quantity.text = totalOrder.ToString();
        item.SetNativeSize();
    }

    public void SetInfo(LevelTarget targetInfo, bool isCompleted)
    {
        SetInfo(targetInfo);
        checkBox.sprite = isCompleted ? completedCheck : uncompletedCheck;
    }

    public void SetInfo(int totalOrder, bool isCompleted)
    {
        // Sets only the checkbox; the count text keeps whatever the one-argument int overload
        // wrote, if it ran.
        checkBox.sprite = isCompleted ? completedCheck : uncompletedCheck;
    }
}
