/*
 * Runs the out-of-moves offer to continue a level, either for gold or for an ad. Show(true) calls
 * CheckSale before SetInfo, because CheckSale sets the price and idSale that SetInfo turns into
 * the sale text. AddMoreMove charges numberGoldToContinus and grants numberMove moves.
 * OnClickWatchVideo counts daily ad uses and requests an interstitial, and OnVideoSuccess grants
 * the same moves without charge. While the canvas is enabled, BuySuccessedEvent refreshes the
 * shown gold balance.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using MasterChief;

public class PreEndPanel : UICanvas
{
    [SerializeField]
    private List<TargetItem> targetList;

    [SerializeField]
    private GameObject Item;

    [SerializeField]
    private Text txtGold;

    [SerializeField]
    private Text txtGoldSale;

    [SerializeField]
	private Animator aniTextGold;

    [SerializeField]
	private GameObject objDelete;


    [SerializeField]
    private GameObject objTargetNormal;

    [SerializeField]
    private GameObject objTargetScore;

    [SerializeField]
    private Text txtTargetScore;

    [SerializeField]
    private Text txtYourScore;

    [SerializeField]
    private Button btnWatchVideo;

    /// <summary>
    /// Package type.
    /// </summary>

    private int idSale;

    /// <summary>
    /// Set by CheckSale while the CHECK_BUY_MOVE_10 counter is between 1 and 3, which keeps the
    /// 5-gold price from being offered.
    /// </summary>
    private bool isIgnoreSale10;

    /// <summary>
    /// Works like isIgnoreSale10, driven by CHECK_BUY_MOVE_15 and the 10-gold price.
    /// </summary>
    private bool isIgnoreSale15;

    /// <summary>
    /// Full price in gold, used with no sale, an expired sale or a suppressed discount.
    /// </summary>
    private int numberGold = 15;
    /// <summary>
    /// Moves added per continue, on both the paid path and the ad path.
    /// </summary>
    private int numberMove = 5;

    /// <summary>
    /// Price under SALE_PAC_15, paired with idSale 1.
    /// </summary>
    private int numberGoldSale15 = 10;

    /// <summary>
    /// Price under SALE_PAC_10, paired with idSale 2.
    /// </summary>
    private int numberGoldSale10 = 5;

    /// <summary>
    /// Price that AddMoreMove charges. It is written only through SetGoldToContinue from CheckSale,
    /// so it holds the latest showing's price.
    /// </summary>
    private int numberGoldToContinus;

    /// <summary>
    /// One event instance is reused; its moves field is overwritten before each Raise.
    /// </summary>
    private UpdateMovesEvent updateMoveData = new UpdateMovesEvent();

    #region UICanvas implement

    private void Start()
    {
        btnWatchVideo.onClick.AddListener(OnClickWatchVideo);
        // Hands this panel to MCAdsManager as its preendPanel.
        Singleton<MCAdsManager>.Instance.preendPanel = this;
    }

    public void GoToGameOver()
    {
        Singleton<GameController>.Instance.ChangeState(GameState.GameOver);
    }

	public override void OnEnableCanvas()
	{
		base.OnEnableCanvas();

        // The listener lives only between enable and disable, so purchases made while the panel is
        // hidden do not update its text.
        EventManager.Instance.AddListener<BuySuccessedEvent>(OnBuySuccessedEvent);
	}

	public override void OnDisableCanvas()
	{
		base.OnDisableCanvas();

        EventManager.Instance.RemoveListener<BuySuccessedEvent>(OnBuySuccessedEvent);
	}
    public override void Show(bool isShown)
    {
        base.Show(isShown);
        if(isShown){
            CheckSale();
            SetInfo();
        }
    }

    /// <summary>
    /// Picks the price for this showing. A sale lasts 24 hours from the first check; once it has
    /// expired, the sale and spend flags are cleared and the full price applies without a sale
    /// display.
    /// </summary>
    void CheckSale()
    {
        if (Singleton<PlayerDataManager>.Instance.GetSale())
        {
            // When the stored start time is empty, the current time is stored, so the 24-hour
            // window starts at the first showing that finds the sale flag set.
            if (Singleton<PlayerDataManager>.Instance.GetCheckOneDay() == string.Empty)
            {
                Singleton<PlayerDataManager>.Instance.SetStartCheckOneDay(System.DateTime.Now.ToString());
            }

            // On expiry the method returns before the suppression counters below are read or
            // advanced.
            if (Helper.CheckDistanceTime(System.DateTime.Now.ToString(), Singleton<PlayerDataManager>.Instance.GetCheckOneDay(), 24))
            {
                Singleton<PlayerDataManager>.Instance.SaveSale(false);
                Singleton<PlayerDataManager>.Instance.SaveSpendGold(false);
                SetGoldToContinue(numberGold);
                idSale = 0;
                objDelete.SetActive(false);
                txtGoldSale.text = string.Empty;
                return;
            }
            // Helper.PackageSale chooses the discount package from the current gold balance.
            TypeSale packageSale = Helper.PackageSale(Singleton<PlayerDataManager>.Instance.getGold());
            int check_buy_move_10 = PlayerPrefs.GetInt("CHECK_BUY_MOVE_10");
            // AddMoreMove sets this counter to 1 after a purchase at the 5-gold price. Each
            // showing in this branch advances it, and values 1 to 3 suppress the discount. So 1
            // becomes 2, 2 becomes 3 and 3 becomes 4, all suppressed; then 4 falls to the else
            // branch and resets to 0, and the discount is offered again on that fourth showing.
            if (check_buy_move_10 >= 1 && check_buy_move_10 <= 3)
            {
                PlayerPrefs.SetInt("CHECK_BUY_MOVE_10", check_buy_move_10 + 1);
                isIgnoreSale10 = true;
            }
            else
            {
                PlayerPrefs.SetInt("CHECK_BUY_MOVE_10", 0);
                isIgnoreSale10 = false;
            }
            int check_buy_move_15 = PlayerPrefs.GetInt("CHECK_BUY_MOVE_15");
            // The 15 counter follows the same cycle, started by a purchase at the 10-gold price.
            // Both counters advance on every sale showing, whichever package applies.
            if (check_buy_move_15 >= 1 && check_buy_move_15 <= 3)
            {
                isIgnoreSale15 = true;
                PlayerPrefs.SetInt("CHECK_BUY_MOVE_15", check_buy_move_15 + 1);
            }
            else
            {
                PlayerPrefs.SetInt("CHECK_BUY_MOVE_15", 0);
                isIgnoreSale15 = false;
            }
            // A showing without a discount hides an earlier showing's sale marker and price; the
            // discounted cases below show the marker again and SetInfo fills the price.
            objDelete.SetActive(false);
            txtGoldSale.text = string.Empty;
            switch (packageSale)
            {
                case TypeSale.NO_SALE:
                    idSale = 0;
                    SetGoldToContinue(numberGold);
                    break;
                case TypeSale.SALE_PAC_10:
                    // A suppressed discount charges the full price with no marker, as if there
                    // were no sale.
                    if (isIgnoreSale10)
                    {
                        SetGoldToContinue(numberGold);
                        idSale = 0;
                    }
                    else
                    {
                        SetGoldToContinue(numberGoldSale10);
                        // idSale 2 marks the 5-gold package, both for SetInfo's price text and for
                        // AddMoreMove's counter.
                        idSale = 2;
                        objDelete.SetActive(true);
                    }
                    break;
                case TypeSale.SALE_PAC_15:
                    if (isIgnoreSale15)
                    {
                        SetGoldToContinue(numberGold);
                        idSale = 0;
                    }
                    else
                    {
                        SetGoldToContinue(numberGoldSale15);
                        // idSale 1 marks the 10-gold package.
                        idSale = 1;
                        objDelete.SetActive(true);
                    }
                    break;
            }

        }
        else
        {
            // Without an active sale the full price applies, and any earlier sale marker and price
            // are hidden.
            SetGoldToContinue(numberGold);
            idSale = 0;
            objDelete.SetActive(false);
            txtGoldSale.text = string.Empty;
        }

    }

    private void SetGoldToContinue(int gold)
    {
        numberGoldToContinus = gold;
    }

    public void AddMoreMove()
    {
        // addGold receives the negated price. A true result counts as a completed purchase; false
        // leads to the less-gold branch.
        if (Singleton<PlayerDataManager>.Instance.addGold(-numberGoldToContinus))
        {
            switch (idSale)
            {
                // Buying a discounted package starts that package's counter at 1, so CheckSale
                // suppresses that discount for the next three showings.
                case 2:
                    PlayerPrefs.SetInt("CHECK_BUY_MOVE_10", 1);
                    break;
                case 1:
                    PlayerPrefs.SetInt("CHECK_BUY_MOVE_15", 1);
                    break;
            }
            // CheckSale clears this spend flag again when the sale expires.
            Singleton<PlayerDataManager>.Instance.SaveSpendGold(true);
            Singleton<GameController>.Instance.Moves = Singleton<GameController>.Instance.Moves + numberMove;
            updateMoveData.moves = Singleton<GameController>.Instance.Moves;
            // Listeners receive the new move total, not the number of moves added.
            EventManager.Instance.Raise(updateMoveData);
            // Play resumes in WaitingUser. The panel hides itself only after the moves, state,
            // log, animation event and music are handled.
            Singleton<GameController>.Instance.ChangeState(GameState.WaitingUser);
            Singleton<PlayerDataManager>.Instance.LogEvent(StringParameters.LevelBalance_WinLose, StringParameters.Level_BuyMoves, StringParameters.Level_BuyMoves_Level_+Singleton<GameManager>.Instance.currentPlayLevel);
            EventManager.Instance.Raise(new ShowAniYearEvent());
            Singleton<AudioManager>.Instance.PlayBGMGameplay();
            Show(false);
        }
        else
        {
            // With too little gold, the balance text switches to its touch animation and the
            // get-gold popup opens, while this panel stays shown.
            SetAniTextLessGold();
            Singleton<GameController>.Instance.popupGetGold.Show(true);
        }
    }

    /// <summary>
    /// Fills in the target summary, gold balance, sale price and ad-button state for the current
    /// stage.
    /// </summary>
    public void SetInfo()
    {
        bool isCompleted = false;

        if (Singleton<GameController>.Instance.Setting.gameStage == GameStage.Order)
        {
            // Order stages show one item for the order count, checked when GameController reports
            // every target finished.
            isCompleted = Singleton<GameController>.Instance.IsFinishAllTargets;
            objTargetNormal.SetActive(true);
            objTargetScore.SetActive(false);

            targetList[0].SetInfo(Singleton<GameController>.Instance.Setting.orders.Count, isCompleted);
            for (int j = 1; j < targetList.Count; j++)
            {
                targetList[j].gameObject.SetActive(false);
            }
        }
        else if (Singleton<GameController>.Instance.Setting.gameStage == GameStage.Normal)
        {
            objTargetNormal.SetActive(true);
            objTargetScore.SetActive(false);
            // Normal stages show one item per target of the first order, checked once
            // remainingCount is zero or below. targetList needs at least as many items as there
            // are targets.
            for (int i = 0; i < Singleton<GameController>.Instance.TargetController.OrderList[0].TargetList.Count; i++)
            {
                isCompleted = Singleton<GameController>.Instance.TargetController.OrderList[0].TargetList[i].remainingCount <= 0;

                targetList[i].SetInfo(Singleton<GameController>.Instance.TargetController.OrderList[0].TargetList[i].targetInfo, isCompleted);
            }

            // Leftover slots are hidden: with 4 slots and 2 targets, slots 2 and 3 are hidden.
            if (targetList.Count > Singleton<GameController>.Instance.TargetController.OrderList[0].TargetList.Count)
            {
                for (int j = Singleton<GameController>.Instance.TargetController.OrderList[0].TargetList.Count; j < targetList.Count; j++)
                {
                    targetList[j].gameObject.SetActive(false);
                }
            }
        }
        else
        {
            // Other stages show the target score beside the current score instead of target items.
            objTargetNormal.SetActive(false);
            objTargetScore.SetActive(true);
            txtTargetScore.text = Singleton<GameController>.Instance.Setting.targetScore.ToString();
            txtYourScore.text = Singleton<GameController>.Instance.Score.ToString();
        }

        txtGold.text = string.Format("{0}", Singleton<PlayerDataManager>.Instance.getGold());
        // With idSale 0 no case matches, and the sale text stays empty as CheckSale left it.
        switch (idSale)
        {
            case 2:
                txtGoldSale.text = string.Format("{0}", this.numberGoldSale10);
                break;
            case 1:
                txtGoldSale.text = string.Format("{0}", this.numberGoldSale15);
                break;
        }

        // Resets the animator so a less-gold state from an earlier showing does not carry over.
        SetAniTextIdle();
        bool checkNewDay= Helper.CheckNewDay(PlayerPrefs.GetString("CheckNewDayResetMove"), System.DateTime.Now.ToString());
        // On a new day the ad counter is set to zero and the stored timestamp moves to now, giving
        // a fresh daily allowance.
        if(checkNewDay){
            PlayerPrefs.SetInt("ShowAdsMove",0);
            PlayerPrefs.SetString("CheckNewDayResetMove", System.DateTime.Now.ToString());
        }
        // The ad button is disabled when no interstitial is loaded or three ads were already used
        // today. OnClickWatchVideo counts each click, so the counter reaches 3 only through that
        // path, and passes 3 when a click on a still-open panel follows a failed ad.
        if(!ALLATRO.Sdk.Services.Manager.SdkManager.Instance.AdsManager.IsInterstitialLoaded(5)||PlayerPrefs.GetInt("ShowAdsMove",0)>=3){
            btnWatchVideo.interactable = false;
        }else{
            btnWatchVideo.interactable = true;
        }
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


    #region callback
    void OnBuySuccessedEvent(BuySuccessedEvent data)
    {
        // Only a balance strictly above the price returns the animation to idle; an equal balance
        // leaves it unchanged. The gold text refreshes either way.
        if (Singleton<PlayerDataManager>.Instance.getGold() > numberGoldToContinus)
        {
            SetAniTextIdle();
        }
        txtGold.text = Singleton<PlayerDataManager>.Instance.getGold().ToString();

    }
    void OnClickWatchVideo()
    {
        int showAdsMove = PlayerPrefs.GetInt("ShowAdsMove",0);
        showAdsMove++;
        PlayerPrefs.SetInt("ShowAdsMove", showAdsMove);
        // The ad is requested with id 5 and FromMove, the same id SetInfo checks for a loaded
        // interstitial.
        Singleton<MCAdsManager>.Instance.ShowInterstitialAd(5, MCAdsManager.TypeOfCommingCall.FromMove);
    }

    public void OnVideoSuccess()
    {
        // Grants the same moves as AddMoreMove, but without charging gold, touching the sale
        // counters, setting the spend flag or logging.
        Singleton<GameController>.Instance.Moves = Singleton<GameController>.Instance.Moves + numberMove;
        updateMoveData.moves = Singleton<GameController>.Instance.Moves;
        EventManager.Instance.Raise(updateMoveData);
        Singleton<GameController>.Instance.ChangeState(GameState.WaitingUser);
        Singleton<AudioManager>.Instance.PlayBGMGameplay();
        Show(false);
    }

    #endregion
}
#endregion
