/*
 * Shows one level target: its sprite, its remaining count and a scale animation as items reach it.
 * Two counters are kept. totalTargetLogic is the count the game logic sets through
 * UpdateQuantityLogic. totalTargetUI counts down by one for each CompletedMoveTarget event whose
 * Type matches ItemType, so the displayed number falls as each item arrives. The listener is added
 * in OnEnable and removed in OnDisable, so only enabled targets react.
 */
using UnityEngine;
using UnityEngine.UI;

using MasterChief;

public class SimpleTarget : MonoBehaviour
{
    #region Properties
    public byte ItemType { get; private set; }
    public byte Type { get; private set; }
    #endregion

    #region Fields
    [SerializeField] Image chip;
    [SerializeField] Text quantity;

    Animator animator;

    int totalTargetUI;
    int totalTargetLogic;
    
    public Transform transPos;
    #endregion

    #region Unity
    void Awake()
    {
        animator = GetComponent<Animator>();
    }

    void OnEnable()
    {
        EventManager.Instance.AddListener<CompletedMoveTarget>(OnCompletedMoveTarget);
    }

    void OnDisable()
    {
        EventManager.Instance.RemoveListener<CompletedMoveTarget>(OnCompletedMoveTarget);
    }
    #endregion

    #region Methods
    public void SetInfo(LevelTarget targetInfo, bool showQuantity = true)
    {
        // Types 1 and 3 take the sprite from previewChipSprites by ChipType, and type 2 from
        // blockSprites by BlockType; any other type leaves the sprite as it was.
        if( targetInfo.Type == 1)
        {
            // Hiển thị target bình thường
            chip.sprite = Singleton<GameManager>.Instance.SpriteCollection.previewChipSprites[(ChipType) targetInfo.Chip];
        }
        else if (targetInfo.Type == 2)
        {
            // hiển thị target là block
            chip.sprite = Singleton<GameManager>.Instance.SpriteCollection.blockSprites[(BlockType)targetInfo.Chip];
        }
        else if(targetInfo.Type == 3)
        {
            // hiển thị target là special chip
            chip.sprite = Singleton<GameManager>.Instance.SpriteCollection.previewChipSprites[(ChipType)targetInfo.Chip];
        }

        ItemType = targetInfo.Chip;
        Type = targetInfo.Type;
        quantity.text = targetInfo.Count.ToString();
        // Both counters start from the same count, so the first arriving items count down from the
        // full target.
        totalTargetUI = targetInfo.Count;
        totalTargetLogic = totalTargetUI;
        quantity.gameObject.SetActive(showQuantity);
    }

    public void ShowQuantity()
    {
        quantity.gameObject.SetActive(true);
    }

    public void UpdateQuantity(int newQuantity)
    {
        // Counts at or below zero show "0" with no sound; a positive count plays the target sound.
        if (newQuantity <= 0)
        {
            quantity.text = "0";
        }
        else
        {
            quantity.text = newQuantity.ToString();
            Singleton<AudioManager>.Instance.PlayTargetCompleted();
        }
    }
    public void UpdateQuantityLogic(int newQuantity)
    {
        // Negative values are stored as 0, so the UI counter is never held above a negative floor.
        if (newQuantity > 0)
        {
            totalTargetLogic = newQuantity;
        }
        else
        {
            totalTargetLogic = 0;
        }    
    }
    void OnCompletedMoveTarget(CompletedMoveTarget data)
    {
        if(data.Type == ItemType)
        {
            totalTargetUI--;
            // The scale animation plays while the UI count has not fallen below the logic count.
            // For example, with 5 shown and logic at 2, arrivals give 4, 3 and 2 with the
            // animation each time. A fourth arrival gives 1, which is below 2, so the counter
            // snaps back to 2 without animating.
            if (totalTargetUI >= totalTargetLogic)
            {
                animator.ResetTrigger(AnimatorParameters.Scale);
                animator.Rebind();
                animator.SetTrigger(AnimatorParameters.Scale);
            }            
            else
            {
                totalTargetUI = totalTargetLogic;
            }     

            UpdateQuantity(totalTargetUI);
        }    
    }    
    #endregion
}
