/*
 * Popup that sells a pack of the booster type stored in BoosterController.CurrentBuyBooster for
 * gold. Show(true) first fills in the type, pack size, listed price, icon and gold through
 * SetUpBuyBooster. CheckSale then sets the amount actually charged, reading the type that the
 * setup chose. While the canvas is enabled, game input is blocked and BuySuccessedEvent refreshes
 * the gold shown. ClickBuyBooster charges the stored price, adds the pack to the saved and
 * in-memory counts, and closes the popup.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class BuyBooster : UICanvas
{
    [SerializeField] private ToggleGroup toggleGroup;
    [SerializeField] private Image imgBooster;
    [SerializeField] private Text txtCount;
    [SerializeField] private Text txtPrice;
    [SerializeField] private Text txtGold;
    [SerializeField] private List<Booster> boosterList;
    [SerializeField] private Animator aniTextGold;
    private MasterChief.BoosterType type;
    private int currentGold;

    /// <summary>
    /// This is the amount charged on purchase. Only SetGoldToContinue writes it, from CheckSale, so
    /// it can differ from the price text during a sale.
    /// </summary>
    private int priceBooster;

    [SerializeField] private GameObject objDelete;
    [SerializeField] private Text txtGoldSale;

    private bool isIgnoreSale;
    /// <summary>
    /// The value is 0 when no sale price applies, 1 for the 15 package and 2 for the 10 package.
    /// Any nonzero value makes a purchase count as a sale buy.
    /// </summary>
    private int typeSale;

    public BoosterConfig boosterConfig;

    protected override void Awake()
    {
        base.Awake();
    }

    private void OnEnable()
    {

    }
    public override void OnEnableCanvas()
    {
        base.OnEnableCanvas();
        // Input is turned off here and back on in OnDisableCanvas. The event listener is added and
        // removed in the same pair, so it is attached only while the canvas is enabled.
        Singleton<GameController>.Instance.IsCanTakeInput = false;
        EventManager.Instance.AddListener<BuySuccessedEvent>(OnBuySuccessedEvent);
    }
    public override void OnDisableCanvas()
    {
        base.OnDisableCanvas();
        Singleton<GameController>.Instance.IsCanTakeInput = true;
        toggleGroup.SetAllTogglesOff();
        EventManager.Instance.RemoveListener<BuySuccessedEvent>(OnBuySuccessedEvent);
    }
    public override void Show(bool isShown)
    {
        base.Show(isShown);
        if (isShown)
        {
            SetUpBuyBooster();
            CheckSale();
        }
    }
    public void SetUpBuyBooster()
    {
        type = Singleton<GameController>.Instance.BoosterController.CurrentBuyBooster;
        txtCount.text = "+" + boosterConfig.countBooster[(byte)type].ToString();
        txtPrice.text = boosterConfig.priceBooster[(byte)type].ToString();
        imgBooster.sprite = Singleton<GameManager>.Instance.SpriteCollection.listSpriteBooster[(byte)type];

        currentGold = Singleton<PlayerDataManager>.Instance.getGold();
        txtGold.text = currentGold.ToString();
        SetAniTextIdle();
    }
    public void ClickBuyBooster()
    {
        Singleton<AudioManager>.Instance.PlayButton();

        // currentGold is the value read when the popup opened, or the one refreshed by
        // BuySuccessedEvent, not a fresh read.
        if (currentGold < priceBooster)
        {
            SetAniTextLessGold();
            // When gold is short, the gold text plays its touch animation and the get-gold popup
            // opens. This popup stays open and nothing is charged.
            Singleton<GameController>.Instance.popupGetGold.Show(true);
            return;
        }
        Singleton<PlayerDataManager>.Instance.addGold(-priceBooster);
        Singleton<PlayerDataManager>.Instance.SaveSpendGold(true);

        Singleton<PlayerDataManager>.Instance.updateBooster((byte)type, boosterConfig.countBooster[(byte)type]);
        // The pack size is added to the saved count and to the in-memory count separately.
        Singleton<GameManager>.Instance.boosterQuantities[(byte)type] += boosterConfig.countBooster[(byte)type];
        // The button is given the pack size, which equals the new total when the count had dropped
        // to zero before buying.
        boosterList[(byte)type].Init(boosterConfig.countBooster[(byte)type]);
        if (type == MasterChief.BoosterType.ClearOneBlock)
        {
            Helper.SetUnlockBooster(1);
        }

        //if sale
        if (typeSale != 0)
        {
            // Only purchases made at a sale price are recorded here.
            Singleton<PlayerDataManager>.Instance.SaveNumberBuySaleBooster((byte)type, 1);
        }

        // This resets the play counter that CheckSale compares with 5.
        Singleton<GameManager>.Instance.numberPlay = 0;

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
    private void OnBuySuccessedEvent(BuySuccessedEvent data)
    {
        currentGold = Singleton<PlayerDataManager>.Instance.getGold();
        txtGold.text = currentGold.ToString();
    }

    private void CheckSale()
    {
        if (Singleton<PlayerDataManager>.Instance.GetSale())
        {
            // The first check after a sale starts stores the current time as text, and the 24-hour
            // test below measures from it.
            if (Singleton<PlayerDataManager>.Instance.GetCheckOneDay() == string.Empty) { Singleton<PlayerDataManager>.Instance.SetStartCheckOneDay(DateTime.Now.ToString()); }

            // After 24 hours from that start the sale is switched off and the full price applies
            // without a sale display.
            if (Helper.CheckDistanceTime(DateTime.Now.ToString(), Singleton<PlayerDataManager>.Instance.GetCheckOneDay(), 24))
            {
                Singleton<PlayerDataManager>.Instance.SaveSale(false);
                Singleton<PlayerDataManager>.Instance.SaveSpendGold(false);
                SetGoldToContinue(boosterConfig.priceBooster[(byte)type]);
                typeSale = 0;
                objDelete.SetActive(false);
                txtGoldSale.text = string.Empty;
                return;
            }

            // Helper.PackageSale picks the package from the player's current gold.
            var plackage = Helper.PackageSale(Singleton<PlayerDataManager>.Instance.getGold());

            var numberBuy = Singleton<PlayerDataManager>.Instance.GetNumberBuySaleBooster((int)plackage);

            // Example: one recorded purchase for this package with numberPlay at 3 sets
            // isIgnoreSale, so the full price is charged. With no recorded purchase, or with
            // numberPlay at 6, the recorded count is reset to 0 instead.
            if (numberBuy >= 1 && Singleton<GameManager>.Instance.numberPlay <= 5)
            {
                isIgnoreSale = true;
            }
            else
            {
                Singleton<PlayerDataManager>.Instance.SaveNumberBuySaleBooster((int)plackage, 0);
            }

            switch (plackage)
            {
                case MasterChief.TypeSale.NO_SALE:
                    typeSale = 0;
                    SetGoldToContinue(boosterConfig.priceBooster[(int)plackage]);
                    break;
                case MasterChief.TypeSale.SALE_PAC_10:
                    if (isIgnoreSale)
                    {
                        SetGoldToContinue(boosterConfig.priceBooster[(int)plackage]);
                        typeSale = 0;
                    }
                    else
                    {
                        SetGoldToContinue(boosterConfig.priceBoosterSale10);
                        typeSale = 2;
                        objDelete.SetActive(true);
                    }
                    break;
                case MasterChief.TypeSale.SALE_PAC_15:
                    if (isIgnoreSale)
                    {
                        SetGoldToContinue(boosterConfig.priceBooster[(int)plackage]);
                        typeSale = 0;
                    }
                    else
                    {
                        SetGoldToContinue(boosterConfig.priceBoosterSale15);
                        typeSale = 1;
                        objDelete.SetActive(true);
                    }
                    break;
            }
        }
        else
        {
            // Without a sale, the price is the configured price for this booster type and the sale
            // display is cleared.
            SetGoldToContinue(boosterConfig.priceBooster[(byte)type]);
            objDelete.SetActive(false);
            txtGoldSale.text = string.Empty;
        }
    }

    private void SetGoldToContinue(int numberGold)
    {
        priceBooster = numberGold;
    }
}
