/*
 * Offers the level's pre-start booster in exchange for watching an interstitial. Awake fills in
 * the name and image from the level's preStartBoosterType. Show enables the watch button only when
 * interstitial 5 is loaded, and TryWatchVideo checks connectivity before requesting it.
 * OnWatchVideoSuccess closes the panel and hands the booster to startPanel; OnWatchVideoFail
 * closes it and shows startPanel again.
 */
using ALLATRO.Sdk.Services.Manager;
using UnityEngine;
using UnityEngine.UI;

public class PreStartBoosterPanel : UICanvas
{
    public Image BoosterImage;
    public Text BoosterName;
    public PreStartPanel startPanel;
    public Sprite[] ImageBoosters;
    
    public Button btnWatchVideo;
    protected override void Awake()
    {
        base.Awake();
        LevelSetting levelinfo = Singleton<GameManager>.Instance.LevelInfo;
        BoosterName.text = levelinfo.preStartBoosterType.ToString();
        // ImageBoosters is indexed by the booster type's byte value, so it needs an entry at each
        // value used.
        BoosterImage.sprite = ImageBoosters[(byte)levelinfo.preStartBoosterType];
    }

    public override void OnEnableCanvas()
    {
        base.OnEnableCanvas();
        // Registration happens on every enable, making this the panel that MCAdsManager holds as
        // booster.
        Singleton<MCAdsManager>.Instance.booster = this;
    }
    public override void Show(bool isShown)
    {
        base.Show(isShown);
        if (isShown)
        {
            if (!SdkManager.Instance.AdsManager.IsInterstitialLoaded(5))
            {
                btnWatchVideo.interactable = false;
            }
            else
            {
                btnWatchVideo.interactable = true;
            }
        }
    }
    public void TryWatchVideo()
    {
        // The check runs as a coroutine on this panel, and its result chooses between requesting
        // the ad and a no-connection popup.
        StartCoroutine(Singleton<MCNetworkManager>.Instance.checkInternetConnection((isConnected) =>
        {
            if (isConnected)
            {
                Singleton<MCAdsManager>.Instance.ShowInterstitialAd(5, MCAdsManager.TypeOfCommingCall.FromBooster);
            }
            else
            {
                Singleton<GameManager>.Instance.ShowPopupInfo(PopupNotify.ENoConnection);
            }
        }));
    }

    public void OnWatchVideoSuccess()
    {
        Show(false);
        startPanel.ReciveBooster();
    }
    /// <summary>
    /// If has internet, but fail to load ads
    /// </summary>
    public void OnWatchVideoFail()
    {
        Show(false);
        startPanel.Show(true);
    }
}
