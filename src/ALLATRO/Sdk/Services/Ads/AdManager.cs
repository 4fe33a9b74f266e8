namespace ALLATRO.Sdk.Services.Ads
{
    using System;
    using ALLATRO.Sdk.Constant;
    using ALLATRO.Sdk.Services.Manager;
    using UnityEngine;

    /// <summary>
    /// The ad service behind SdkManager.AdsManager. It shows Unity Ads through its
    /// UnityAdsController, which reports back through the on* callbacks below. Placement
    /// PlacementID.REWARDED_VIDEO is the rewarded video; a finished one reports
    /// AdConfigReward.SUCCESS through onGetReward, any other placement AdConfigReward.FAIL.
    /// </summary>
    public class AdManager : MonoBehaviour
    {
        /// <summary>
        /// The Unity Ads adapter; created on this object when not set.
        /// </summary>
        public UnityAdsController unityAds;

        /// <summary>
        /// Initializes Unity Ads in test mode.
        /// </summary>
        public bool isSandbox;

        /// <summary>
        /// Raised by the adapter when an ad was loaded and is about to show.
        /// </summary>
        public Action onLoaded;

        /// <summary>
        /// Raised by the adapter when an ad opens.
        /// </summary>
        public Action onOpening;

        /// <summary>
        /// Raised by the adapter when an ad was closed before its end.
        /// </summary>
        public Action onClosed;

        /// <summary>
        /// Raised by the adapter when an ad was watched to its end.
        /// </summary>
        public Action onLeavingApplication;

        /// <summary>
        /// Raised by the adapter when no ad could be loaded or shown, with the reason.
        /// </summary>
        public Action<string> onFailedToLoad;

        /// <summary>
        /// Raised by the adapter after a finished ad with the reward value of the placement shown.
        /// </summary>
        public Action<int> onGetReward;

        private void Awake()
        {
            if (unityAds == null)
            {
                unityAds = gameObject.AddComponent<UnityAdsController>();
            }
            if (string.IsNullOrEmpty(unityAds.zoneInterstitial))
            {
                unityAds.zoneInterstitial = "video";
            }
            if (string.IsNullOrEmpty(unityAds.zoneReward))
            {
                unityAds.zoneReward = "rewardedVideo";
            }
            unityAds.adsManager = this;
            unityAds.Init(isSandbox);
        }

        /// <summary>
        /// Sets the callbacks for every ad shown from now on: opened, closed early, watched to the
        /// end, and the reward value (AdConfigReward.FAIL when nothing is earned).
        /// </summary>
        public void RegisterInterstitialListener(Action onOpened, Action onClosed, Action onLeavingApplication, Action<int> onReward)
        {
            this.onOpening = onOpened;
            this.onClosed = onClosed;
            this.onLeavingApplication = onLeavingApplication;
            this.onGetReward = onReward;
        }

        /// <summary>
        /// Makes sure an ad will be available for the placement: when none is ready (or a
        /// refresh is asked), the adapter checks the connection again and initializes the ad
        /// network.
        /// </summary>
        public void LoadInterstitial(int placementId, bool isRefresh)
        {
            if (isRefresh || !unityAds.IsAdReady())
            {
                unityAds.TryInit();
            }
        }

        /// <summary>
        /// True when an ad is ready to show for the placement.
        /// </summary>
        public bool IsInterstitialLoaded(int placementId)
        {
            return unityAds.IsAdReady();
        }

        /// <summary>
        /// Shows an ad for the placement: the rewarded video for PlacementID.REWARDED_VIDEO, an
        /// interstitial otherwise. The result arrives through the registered callbacks.
        /// </summary>
        public void ShowInterstitial(int placementId)
        {
            bool isReward = placementId == PlacementID.REWARDED_VIDEO;
            unityAds.Show(isReward, isReward ? (int)AdConfigReward.SUCCESS : (int)AdConfigReward.FAIL);
        }

        /// <summary>
        /// Hides the banner wherever it is. No banner network is wired into this game (nothing
        /// shows a banner), so there is never one to take down.
        /// </summary>
        public void HideBanner()
        {
        }

        /// <summary>
        /// Hides the banner at a position (an SDKDefine.BannerAlign value); see HideBanner().
        /// </summary>
        public void HideBanner(int position)
        {
            HideBanner();
        }

        /// <summary>
        /// Hides the banner at a position; see HideBanner().
        /// </summary>
        public void HideBanner(AdPosition position)
        {
            HideBanner((int)position);
        }
    }
}
