/*
 * Backs one booster toggle in the gameplay bar. It shows the stored count or a dimmed "+" add
 * button and spends one booster at a time. On selection it makes its type the current booster, or
 * opens the buy popup when none are left. Counts live in GameManager.boosterQuantities, indexed by
 * the type cast to byte.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class Booster : MonoBehaviour
{
    [SerializeField] private MasterChief.BoosterType type;
    [SerializeField] private TMP_Text countText;
    public MasterChief.BoosterType Type { get => type; }
    private Toggle toggle;
    //animation object
    [SerializeField] private GameObject objIcon;
    [SerializeField] private GameObject objLock;
    [SerializeField] private GameObject objTxtCount;
    //animator
    [SerializeField] private Animator animator;

    [SerializeField] private BuyBooster popUpBuyBooster;
    [SerializeField] private GameObject imgAddBooster;
    [SerializeField] private CanvasGroup canvasGroup;
    private void Awake()
    {
        // Select needs the toggle to ask whether any toggle in its group is still on.
        toggle = GetComponent<Toggle>();
    }
    public void Init(int count)
    {
        // Zero and negative counts are treated alike: both show "+" and the add-button state.
        if (count <= 0)
        {
            countText.text = "+";
            SetButtonAddBooster(true);
        }
        else
        {
            countText.text = count.ToString();
            SetButtonAddBooster(false);
        }
    }
    public void DecreaseQuantity()
    {
        Singleton<GameManager>.Instance.boosterQuantities[(byte)type] -= 1;
        // The check runs after the decrement, so going from 1 to 0 switches the button to "+" at
        // once.
        if (Singleton<GameManager>.Instance.boosterQuantities[(byte)type] <= 0)
        {
            countText.text = "+";
            SetButtonAddBooster(true);
        }
        else
        {
            countText.text = Singleton<GameManager>.Instance.boosterQuantities[(byte)type].ToString();
            SetButtonAddBooster(false);
        }
        // The in-memory count above and the saved count are changed separately, and both must move
        // by the same amount.
        Singleton<PlayerDataManager>.Instance.updateBooster((byte)type, -1);
    }
    public void Select(bool isSelected)
    {
        if (isSelected)
        {
            Singleton<AudioManager>.Instance.PlayBoosterSelected();
            // Selecting an empty booster does not make it current. Instead it records the type for
            // BuyBooster and opens the purchase popup.
            if (Singleton<GameManager>.Instance.boosterQuantities[(byte)Type] <= 0)
            {
                Singleton<GameController>.Instance.BoosterController.CurrentBuyBooster = type;
                popUpBuyBooster.Show(true);
                return;
            }
            Singleton<GameController>.Instance.BoosterController.CurrentBooster = type;
            Singleton<GameController>.Instance.SetLayerSlot(true);
            SetAniTouch();
        }
        else
        {
            // CurrentBooster is reset to None only when the whole group is off. While some toggle
            // in the group is still on, the reset is skipped and the select sound plays instead.
            if (!toggle.group.AnyTogglesOn())
            {
                Singleton<GameController>.Instance.BoosterController.CurrentBooster = MasterChief.BoosterType.None;
            }
            else
            {
                Singleton<AudioManager>.Instance.PlayBoosterSelected();
            }
            Singleton<GameController>.Instance.SetLayerSlot(false);
            SetAniIdle();
        }

    }
    public void UnLockBooster()
    {
        objIcon.SetActive(true);
        objTxtCount.SetActive(true);
        objLock.SetActive(false);
    }
    public void LockBooster()
    {
        objIcon.SetActive(false);
        objTxtCount.SetActive(false);
        objLock.SetActive(true);
    }
    private void SetAniTouch()
    {
        animator.SetBool(AnimatorParameters.IsIdle, false);
        animator.SetBool(AnimatorParameters.IsTouch, true);
    }
    private void SetAniIdle()
    {
        animator.SetBool(AnimatorParameters.IsIdle, true);
        animator.SetBool(AnimatorParameters.IsTouch, false);
    }
    private void SetButtonAddBooster(bool isActive)
    {
        imgAddBooster.SetActive(isActive);
        // The button is dimmed to 0.6 alpha while the add button shows and is at full opacity
        // otherwise.
        canvasGroup.alpha = isActive ? 0.6f : 1f;
    }
}
