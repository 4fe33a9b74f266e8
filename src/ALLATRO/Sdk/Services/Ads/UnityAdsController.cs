/*
 * Drives Unity Ads and forwards its events to the delegates on an AdManager. Start checks
 * connectivity by fetching a fixed URL; on success isInternet becomes true two seconds later, and
 * Update then initializes the SDK with the Android game id and the sandbox flag from Init, then
 * clears isInitAds. TryInit runs the check again once that pass is done. Show records the reward
 * amount and starts a coroutine that waits for a ready ad, shows the reward or interstitial
 * placement, and fires callbacks. HandleShowResult maps the SDK's show result to AdManager
 * delegates.
 */
namespace ALLATRO.Sdk.Services.Ads
{
    using System.Collections;
    using UnityEngine;
    using UnityEngine.Advertisements;
    using UnityEngine.Events;
    using Debug = UnityEngine.Debug; 
    using Advertisement = UnityEngine.Advertisements.Advertisement;
    public class UnityAdsController : MonoBehaviour
    {
        public AdManager adsManager;
        public string androidGameId;
        public string iosGameId;
        public string zoneInterstitial;
        public string zoneReward;
        private bool isInternet;
        /// <summary>
        /// Starts true so the first Update after connectivity is confirmed runs initialization; it
        /// is cleared there and set again by TryInit.
        /// </summary>
        private bool isInitAds = true;
        private ShowOptions showOption;
        /// <summary>
        /// Passed to onGetReward when an ad finishes, and overwritten by each Show call.
        /// </summary>
        private int lastRewardValue;
        private bool isSandbox;
        private string url = "https://www.google.com/";
        private void Start()
        {
            showOption = new ShowOptions
            {
                resultCallback = HandleShowResult
            };
            // Init must run before isInternet turns true, at least two seconds after a successful
            // check, for its sandbox flag to reach Advertisement.Initialize.
            StartCoroutine(Access());
            Advertisement.debugLevel = Advertisement.DebugLevel.Error;
        }
        private void Update()
        {
            if (isInternet && isInitAds)
            {
                Debug.Log("UnityAds start init...");
                if (!Advertisement.isInitialized)
                {
                    Advertisement.Initialize(androidGameId, isSandbox);
                }
                isInitAds = false;
            }
        }
        /// <summary>
        /// Only stores the flag; initialization happens later in Update or ShowAds.
        /// </summary>
        public void Init(bool isSandbox)
        {
            this.isSandbox = isSandbox;
        }
        public bool IsAdReady()
        {
            return Advertisement.IsReady();
        }
        public void TryInit()
        {
            // Does nothing while isInitAds is still true, so a pending check or initialization is
            // never started twice.
            if (!isInitAds)
            {
                StartCoroutine(Access());
                isInitAds = true;
            }
        }
        /// <summary>
        /// A request error sets isInternet false and reports onFailedToLoad; success sets it true
        /// only through the delayed SetInternetTrue.
        /// </summary>
        IEnumerator Access()
        {
            var www = new WWW(url);
            yield return www;
            if (www.error != null)
            {
                isInternet = false;
                if (adsManager.onFailedToLoad != null)
                {
                    adsManager.onFailedToLoad("UnityAd - No Internet");
                }
            }
            else
            {
                StartCoroutine(SetInternetTrue());
            }
            www.Dispose();
        }
        IEnumerator SetInternetTrue()
        {
            yield return new WaitForSeconds(2);
            isInternet = true;
        }

        public void Show(bool isReward, int rewardValue, UnityAction<bool> callback = null)
        {
            lastRewardValue = rewardValue;
            StartCoroutine(ShowAds(isReward, callback));
        }
        /// <summary>
        /// Does nothing while isInternet is false, so calls made before the check succeeds fire no
        /// callback. Otherwise it yields every frame until an ad is ready, with no timeout.
        /// </summary>
        IEnumerator ShowAds(bool isReward, UnityAction<bool> callback = null)
        {
            if (isInternet)
            {
                if (!Advertisement.isInitialized)
                {
                    Advertisement.Initialize(androidGameId, isSandbox);
                }
                while (!Advertisement.IsReady())
                {
                    yield return null;
                }
                if (Advertisement.IsReady())
                {
                    if (isReward)
                    {
                        Advertisement.Show(zoneReward, showOption);
                    }
                    else
                    {
                        Advertisement.Show(zoneInterstitial, showOption);
                    }
                    // callback(true), onLoaded and onOpening fire right after Show is called,
                    // before the ad's result reaches HandleShowResult.
                    if (callback != null)
                    {
                        callback.Invoke(true);
                    }
                    if (adsManager.onLoaded != null)
                    {
                        adsManager.onLoaded();
                    }
                    if (adsManager.onOpening != null)
                    {
                        adsManager.onOpening();
                    }
                }
                else
                {
                    if (callback != null)
                    {
                        callback.Invoke(false);
                    }
                    if (adsManager.onFailedToLoad != null)
                    {
                        adsManager.onFailedToLoad("I dont know why");
                    }
                }
            }
        }

        /// <summary>
        /// Finished fires onLeavingApplication and then onGetReward with the amount from the last
        /// Show, for interstitial placements too; Skipped fires only onClosed, and Failed reports
        /// onFailedToLoad.
        /// </summary>
        private void HandleShowResult(ShowResult result)
        {
            switch (result)
            {
                case ShowResult.Finished:
                    if (adsManager.onLeavingApplication != null)
                    {
                        adsManager.onLeavingApplication();
                    }
                    if (adsManager.onGetReward != null)
                    {
                        adsManager.onGetReward(lastRewardValue);
                    }
                    break;
                case ShowResult.Skipped:
                    if (adsManager.onClosed != null)
                    {
                        adsManager.onClosed();
                    }
                    break;
                case ShowResult.Failed:
                    if (adsManager.onFailedToLoad != null)
                    {
                        adsManager.onFailedToLoad("The unity ad failed to be shown.");
                    }
                    break;
            }
        }
    }
}
