/*
 * Top-bar panel with two purchase-offer buttons. On Start it wires each button to ask the
 * level-map controller singleton to show the matching offer. It then hides any button whose
 * PlayerPrefs flag equals 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiTopPanel : MonoBehaviour
{
    [SerializeField] private Button btnFirstPurchase;
    [SerializeField] private Button btnStarterPack;

    // Start is called before the first frame update
    void Start()
    {
        btnFirstPurchase.onClick.AddListener(OnClickBtnFirstPurchase);
        btnStarterPack.onClick.AddListener(OnClickBtnStarterPack);
        // Runs after the listeners are added, so a hidden button still has its handler if it is
        // shown again.
        CheckDisableBtnPurchase();
    }

    /// <summary>
    /// Only hides, never re-shows: a flag of 0 or a missing key leaves the button's current state
    /// alone.
    /// </summary>
    public void CheckDisableBtnPurchase()
    {
        if (PlayerPrefs.GetInt(StringParameters.CheckFirstPurchase, 0) == 1)
        {
            btnFirstPurchase.gameObject.SetActive(false);
        }

        if (PlayerPrefs.GetInt(StringParameters.CheckStarterpack, 0) == 1)
        {
            btnStarterPack.gameObject.SetActive(false);
        }
    }

    private void OnClickBtnFirstPurchase()
    {
        Singleton<UiLevelMapController>.Instance.ShowFirstPurchase(true);
    }

    private void OnClickBtnStarterPack()
    {
        Singleton<UiLevelMapController>.Instance.ShowStarterPack(true);
    }
}
