/*
 * Popup that sells a fixed batch of one pre-start booster for gold. SetInfo must run before the
 * buy button is used, because it sets the type and reads the gold that the price is checked
 * against.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BuyPrestartBooster : UICanvas
{
    public Button btnBuy;
    public Button btnClose;
    public Image imgBooster;
    private MasterChief.PreStartBoosterType type;
    public List<Sprite> listImgBooter;

    private int currentGold;
    [SerializeField] private Animator aniTextGold;
    public Text txtGold;
    /// <summary>
    /// Every pre-start booster costs 10 gold and a purchase grants 3, whatever the type.
    /// </summary>
    const int priceBooster = 10;
    const int numberBooster = 3;
    // Start is called before the first frame update
    void Start()
    {
        btnBuy.onClick.AddListener(OnClickBuyBooster);
        btnClose.onClick.AddListener(OnClose);

    }
    public void SetInfo(MasterChief.PreStartBoosterType _type)
    {
        type = _type;
        imgBooster.sprite = listImgBooter[(byte)type];

        currentGold = Singleton<PlayerDataManager>.Instance.getGold();
        txtGold.text = currentGold.ToString();
        SetAniTextIdle();
    }

    private void OnClickBuyBooster()
    {
        Singleton<AudioManager>.Instance.PlayButton();
       
        if (currentGold < priceBooster)
        {
            // When gold is short, the gold text animates and the get-gold popup opens, with
            // nothing saved or charged.
            SetAniTextLessGold();
            Singleton<GameController>.Instance.popupGetGold.Show(true);
            return;
        }
        Singleton<PlayerDataManager>.Instance.SaveNumberPrestartBooster((byte)type, numberBooster);
        // The pre-start panel is refreshed right after the new count is saved, so it shows the
        // bought boosters.
        Singleton<UIController>.Instance.preStartPanel.SetInfoPrestartBooster();
        Singleton<PlayerDataManager>.Instance.addGold(-priceBooster);
        OnClose();
    }
    private void OnClose()
    {
        Show(false);
    }
 
    private void SetAniTextIdle()
    {
        aniTextGold.SetBool(AnimatorParameters.IsIdle, true);
        aniTextGold.SetBool(AnimatorParameters.IsTouch, false);
    }
    private void SetAniTextLessGold()
    {
        aniTextGold.SetBool(AnimatorParameters.IsIdle, false);
        aniTextGold.SetBool(AnimatorParameters.IsTouch, true);
    }
}
