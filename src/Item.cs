/*
 * The base for anything placed in a board slot. It holds the slot it sits in, its item info and
 * the sprite renderer that shows it. Show fades the sprite in or out. A fade is either instant or
 * tweened over the configured drop time. Each subclass decides what Destroy does.
 */
using UnityEngine;

public abstract class Item : MonoBehaviour
{
    [SerializeField] protected SpriteRenderer _renderer;
    public Slot Slot;
    public CompletedMoveTarget completedMoveTargetEvent;
    public ItemInfo Info { get; set; }
    public byte NextItemType { get; set; }

    /// <summary>
    /// All three colors are white and differ only in alpha. An instant show or hide therefore also
    /// resets any tint to white.
    /// </summary>
    private readonly Color _hiddenColor = new Color(1f, 1f, 1f, 0f);
    private readonly Color _shownColor = new Color(1f, 1f, 1f, 1f);
    private readonly Color _blurColor = new Color(1f, 1f, 1f, 0.3f);

    public bool IsInSameRowOrSameColumn(Item other)
    {
        // Both items must have a Slot, or this throws.
        return Slot.row == other.Slot.row || Slot.col == other.Slot.col;
    }

    /// <summary>
    /// The tweened paths change only alpha, over gameConfig.dropTime. Only a tweened fade-in plays
    /// the drop sound. Hiding never plays it.
    /// </summary>
    public void Show(bool isShown, bool immediately = false)
    {
        if (isShown)
        {
            if (immediately)
            {
                _renderer.color = _shownColor;
            }
            else
            {
                LeanTween.alpha(_renderer.gameObject, 1.0f, Singleton<GameManager>.Instance.gameConfig.dropTime);
                Singleton<AudioManager>.Instance.PlayDropItem();
            }
        }
        else
        {
            if (immediately == true)
            {
                _renderer.color = _hiddenColor;
            }
            else
            {
                LeanTween.alpha(_renderer.gameObject, 0.0f, Singleton<GameManager>.Instance.gameConfig.dropTime);
            }
        }
    }

    public void ShowBlur()
    {
        // Sets alpha to 0.3 at once and starts no tween.
        _renderer.color = _blurColor;
    }

    public virtual void SetInfo(ItemInfo _info)
    {
        Info = _info;
    }

    public virtual void SetLayer(string name, int order)
    {
        _renderer.sortingLayerName = name;
        _renderer.sortingOrder = order;
    }

    public abstract void Destroy(bool isCalculateScore = false, bool destroyBySpecialItem = false);
}
