/// <summary>
/// Routes ad results from the SDK back to whichever panel asked for an ad. ShowInterstitialAd
/// records the caller in currentType, and onAdReward then calls the success or failure handler on
/// the lucky-spin popup, the pre-start booster panel or the pre-end panel. After each reward
/// callback, rewardClient is set to FAIL and currentType to None. If the close callback arrives
/// after that reset, OnAdClosed finds None and does nothing, so a panel gets at most one reply per
/// ad. Panel references are found once in Awake, so panels created later are not seen, and each
/// call is guarded against null.
/// </summary>
[SingletonAttribute("MCAdsManager", true)]
public class MCAdsManager : Singleton<MCAdsManager>
{
	public enum AdsType
	{
		Vungle,
		UnityAds
	}

	public enum TypeOfCommingCall
	{
		None,
		FromSpiner,
		FromBooster,
		FromMove
	}

    private int rewardClient;
    public TypeOfCommingCall currentType;

    public PopupWheelLuckySpin spiner;
    public PreStartBoosterPanel booster;
	public PreEndPanel preendPanel;

	public override void Awake () 
	{
		base.Awake();
        rewardClient = 0;

        spiner = FindObjectOfType<PopupWheelLuckySpin>();
        booster = FindObjectOfType<PreStartBoosterPanel>();
		preendPanel = FindObjectOfType<PreEndPanel>();
		Instance.Init();
    }
    void Start()
    {
        // One listener set covers open, close, leaving the app and reward for every ad id.
        ALLATRO.Sdk.Services.Manager.SdkManager.Instance.AdsManager.RegisterInterstitialListener(OnAdOpened, OnAdClosed, OnLeavingApplication, onAdReward);
    }
    public void LoadInterstitialAd(int id, bool isRefresh)
    {
        ALLATRO.Sdk.Services.Manager.SdkManager.Instance.AdsManager.LoadInterstitial(id, isRefresh);
    }

    /// <summary>
    /// currentType is set even when no ad is ready, so a later reward callback still reaches that
    /// caller.
    /// </summary>
    public void ShowInterstitialAd(int id, TypeOfCommingCall type)
    {
        this.currentType = type;
        // When the ad is not loaded, the user sees a no-video popup and a reload is requested with
        // the refresh flag set, and nothing is shown.
        if (ALLATRO.Sdk.Services.Manager.SdkManager.Instance.AdsManager.IsInterstitialLoaded(id) == false)
        {
            GameManager.Instance.ShowPopupInfo((int) PopupInfoType.NO_ADS_VIDEO);
            ALLATRO.Sdk.Services.Manager.SdkManager.Instance.AdsManager.LoadInterstitial(id, true);
        }
        else
        {
            ALLATRO.Sdk.Services.Manager.SdkManager.Instance.AdsManager.ShowInterstitial(id);
        }

    }
    void OnLeavingApplication()
    {
    }

    void OnAdOpened()
    {
    }

    void OnAdClosed()
    {
        // Only failures are reported here; success comes only through onAdReward.
        if(rewardClient == (int) AdConfigReward.FAIL)
        {
            switch(currentType)
            {
                case TypeOfCommingCall.None:
                    break;
                case TypeOfCommingCall.FromSpiner:
                    if(spiner != null)
                    {
                        spiner.OnWatchedVideoFailed();
                    }
                    break;
                case TypeOfCommingCall.FromBooster:
                    if(booster != null)
                    {
                        booster.OnWatchVideoFail();
                    }
                    break;
                default:
                    break;
            }
        }
    }

    private void onAdReward(int reward)
    {
        rewardClient = reward;
        if(rewardClient == (int) AdConfigReward.FAIL)
        {
            switch(currentType)
            {
                case TypeOfCommingCall.None:
                    break;
                case TypeOfCommingCall.FromSpiner:
                    if(spiner != null)
                    {
                        spiner.OnWatchedVideoFailed();
                    }
                    break;
                case TypeOfCommingCall.FromBooster:
                    if(booster != null)
                    {
                        booster.OnWatchVideoFail();
                    }
                    break;
                default:
                    break;
            }
        }
        else
        {
            switch(currentType)
            {
                case TypeOfCommingCall.None:
                    break;
                case TypeOfCommingCall.FromSpiner:
                    if(spiner != null)
                    {
                        spiner.OnWatchedVideoSuccess();
                    }
                    break;
                case TypeOfCommingCall.FromBooster:
                    if(booster != null)
                    {
                        booster.OnWatchVideoSuccess();
                    }
                    break;
                // Moves has a success branch only, so a failed ad from the pre-end panel is not
                // reported back to it.
                case TypeOfCommingCall.FromMove:
                    if(preendPanel != null)
                    {
                        preendPanel.OnVideoSuccess();
                    }
                    break;
                default:
                    break;
            }
        }

        // refresh data
        rewardClient = (int) AdConfigReward.FAIL;
        currentType = TypeOfCommingCall.None;
    }

    private void onMoreGameLoaded()
    {

    }

    private void onMoreGameFailedtoLoad(int arg1, string arg2)
    {

    }

}
