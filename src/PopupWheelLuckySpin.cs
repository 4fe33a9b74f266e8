/*
 * Runs a lucky-wheel popup that grants one free spin per calendar day and, once that is used, an
 * extra spin unlocked by watching an interstitial ad after a cooldown. OnEnable refreshes the spin
 * count and the day counter from saved data. StartSpin picks a prize index into forceReward
 * (weighted random, then overridden on early days or early ad spins) and starts the wheel, and
 * OnWheelSpinningFinish shows and grants that prize. spiningWatchAdsStage is shared state: -1
 * while the cooldown runs, 0 when an ad may be watched, 1 after an ad succeeded. The cooldown end
 * is a DateTime saved to PlayerPrefs on pause, on quit and whenever a new cooldown starts.
 */
using ALLATRO.Sdk.Services.Manager;
using I2.MiniGames;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PopupWheelLuckySpin : UICanvas
{
    /// <summary>
    /// Moment the ad cooldown ends, taken from UnbiasedTime and stored under
    /// "unbiasedSpiningTimer"; Update compares it with the current unbiased time every frame.
    /// </summary>
    public DateTime spiningCooldownFiller;
    public TimeSpan spiningCooldownTimer;

    /// <summary>
    /// Cooldown length in seconds, added to the unbiased current time by StartCooldownTimer.
    /// </summary>
    public float timeRemaining;

    /// <summary>
    /// Weights for RandomReward, read as consecutive ranges of a roll from 1 to 1000 in this order:
    /// gold, Bua booster, life, CanBot booster, 3 moves, infinity life. For example, with 400, 200,
    /// 200, 100, 50, 50 a roll of 650 is past 600 and within 800, so it gives the life prize.
    /// </summary>
    public int _20Gold;
    public int _1BoosterBua;
    public int _1Life;
    public int _1boosterCanBot;
    public int _3Move;
    public int _InfinityLife;

    public PopupGetLive getLive;

    /// <summary>
    /// Prize index passed to the wheel, used to index listReward and set from RewardType values, so
    /// listReward entries follow RewardType order.
    /// </summary>
    public int forceReward = 3;
    public Button btnWatchVideo;

    public bool isTest;
    /// <summary>
    /// -1 means the cooldown is running, 0 means an ad can be watched, and 1 means an ad was
    /// watched and its spin is ready.
    /// </summary>
    public int spiningWatchAdsStage;
    /// <summary>
    /// Seconds accumulated by updateTimerData; the label is rewritten only while this is zero, so
    /// about once a second.
    /// </summary>
    private float elapsed = 0.0f;

    public PrizeWheel wheel;
    public Text btnSpinTitle;
    public GameObject AdsPanel;
    /// <summary>
    /// Free spins available, capped at 1 in OnEnable and saved through PlayerDataManager when
    /// spent.
    /// </summary>
    private int spinningLeft;
    private int dayChangeCount;
    /// <summary>
    /// Number of ad-unlocked spins taken so far, saved as "watchAdsCountered"; StartSpin uses the
    /// values 0 to 2 to force prizes.
    /// </summary>
    private int watchAdsCountered;

    public GameObject PanelReward;
    public List<GameObject> listReward;
    public SharingPanel sharingPanel;

    public GameObject NotifyPanel;
    public Text NotifyText;

    private bool isUnityAds = false;
    bool isReceiBonusLive = false;

    /// <summary>
    /// The values 0 to 5 are the prize indices shared by forceReward, listReward and
    /// updatePlayerData.
    /// </summary>
    private enum RewardType
    {
        _CanBot,
        _3Move,
        _20Gold,
        _1Life,
        _1Bua,
        _Infinity
    }

    protected override void Awake()
    {
        base.Awake();

        // Restores the saved cooldown end; when nothing is saved, the current unbiased time is
        // used, so the cooldown counts as already over.
        spiningCooldownFiller = ReadTimestamp("unbiasedSpiningTimer", UnbiasedTime.Instance.Now().AddSeconds(0));
    }

    private void OnApplicationPause(bool paused)
    {
        if (paused)
        {

            // Saved on pause because a mobile app may be killed while it is in the background.
            WriteTimestamp("unbiasedSpiningTimer", spiningCooldownFiller);
        }
        else
        {

            spiningCooldownFiller = ReadTimestamp("unbiasedSpiningTimer", UnbiasedTime.Instance.Now().AddSeconds(0));
        }
    }

    private void OnApplicationQuit()
    {
        WriteTimestamp("unbiasedSpiningTimer", spiningCooldownFiller);
        // Also saves the remaining free spins.
        Singleton<PlayerDataManager>.Instance.setSpinning(spinningLeft);
    }

    public void StartCooldownTimer()
    {
        // Clears the flag that Update sets once the cooldown has run out.
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool("isWaitedForAds", false);
        // Stage -1 makes Update show the countdown until the cooldown ends.
        spiningWatchAdsStage = -1;

        // For example, with timeRemaining 3600 the end moment is one hour after the unbiased
        // current time.
        spiningCooldownFiller = UnbiasedTime.Instance.Now().AddSeconds(0);
        spiningCooldownFiller = spiningCooldownFiller.AddSeconds(timeRemaining);
        WriteTimestamp("unbiasedSpiningTimer", spiningCooldownFiller);
    }

    protected override void Update()
    {
        base.Update();

        // Positive while the cooldown is still running, negative once it has passed.
        TimeSpan diff = spiningCooldownFiller - UnbiasedTime.Instance.Now();
        // A running cooldown forces stage -1, so the countdown shows even if the stage was left at
        // 0 or 1.
        if (diff.TotalSeconds > 0 && spiningWatchAdsStage != -1)
        {
            spiningWatchAdsStage = -1;
            if(spiningWatchAdsStage >= 0)
            {
                NotifyUpdate(spinningLeft + 1);
            }
            else
            {
                NotifyUpdate(spinningLeft);
            }
        }
        if (spiningWatchAdsStage == -1)
        {
            // Once the cooldown has passed, the button switches to the ad offer (stage 0) and the
            // badge counts the ad spin on top of the free spins; returning skips the timer update
            // for this frame.
            if (diff.TotalSeconds < 0)
            {
                btnSpinTitle.text = "Get Spin";
                spiningWatchAdsStage = 0;
                CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool("isWaitedForAds", true);
                if (spiningWatchAdsStage >= 0)
                {
                    NotifyUpdate(spinningLeft + 1);
                }
                else
                {
                    NotifyUpdate(spinningLeft);
                }
                return;
            }

            updateTimerData(diff);
        }
    }

    private void updateTimerData(TimeSpan timeSpan)
    {
        // Writes on the first frame and then each time elapsed wraps back to zero, which is after
        // about one second of frames.
        if (elapsed == 0f)
        {
            btnSpinTitle.text = formatTimer(timeSpan);
        }
        elapsed += Time.deltaTime;
        if (elapsed >= 1f)
        {
            elapsed = 0f;
        }
    }

    private string formatTimer(TimeSpan time)
    {
        // Only the Hours, Minutes and Seconds parts are used. Example: 1h 5m 9s gives "1:05:09",
        // while 4m 7s gives "04:07".
        int hours = time.Hours;
        string hoursText = string.Empty;
        if (hours < 10)
        {
            hoursText = "0" + hours;
        }
        else
        {
            hoursText = hours.ToString();
        }

        int minutes = time.Minutes;
        string minutesText = string.Empty;
        if (minutes < 10)
        {
            minutesText = "0" + minutes;
        }
        else
        {
            minutesText = minutes.ToString();
        }

        int seconds = time.Seconds;
        string secondsText = string.Empty;
        if (seconds < 10)
        {
            secondsText = "0" + seconds;
        }
        else
        {
            secondsText = seconds.ToString();
        }

        if (hours == 0)
        {
            return minutesText + ":" + secondsText;
        }
        return hours + ":" + minutesText + ":" + secondsText;
    }

    public override void OnEnableCanvas()
    {
        base.OnEnableCanvas();

        // Registers this popup as the ads manager's spiner reference each time the canvas is
        // enabled.
        Singleton<MCAdsManager>.Instance.spiner = this;
    }

    private void OnEnable()
    {
        // A missing key means a first run: start with one free spin and save it.
        if (Singleton<PlayerDataManager>.Instance.ContainKey("spinning"))
        {
            spinningLeft = Singleton<PlayerDataManager>.Instance.getSpinning();
        } else
        {
            spinningLeft = 1;
            Singleton<PlayerDataManager>.Instance.setSpinning(spinningLeft);
        }

        dayChangeCount = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("isFirstTimePlay", 0);
        watchAdsCountered = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("watchAdsCountered", 0);

        // Only the day-of-year number is compared, so any date whose number differs from the saved
        // one counts as a new day.
        if (!CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.HasKey("DayOfYear"))
        {
            CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetString("DayOfYear", DateTime.Today.DayOfYear.ToString());
        }
        else
        {
            string savedDay = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetString("DayOfYear", string.Empty);
            if (!savedDay.Equals(DateTime.Today.DayOfYear.ToString()))
            {
                CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetString("DayOfYear", DateTime.Today.DayOfYear.ToString());
                // On a new day, one spin is added to the saved count.
                spinningLeft = Singleton<PlayerDataManager>.Instance.getSpinning();
                spinningLeft++;
                Singleton<PlayerDataManager>.Instance.setSpinning(spinningLeft);
                // dayChangeCount counts day changes seen, so 0 means the first day and 1 the
                // second; StartSpin reads it to pick fixed prizes.
                dayChangeCount++;
                CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("isFirstTimePlay", dayChangeCount);
            }
        }

        // Capped at one so unused daily spins do not pile up; the saved value is not lowered here.
        if(spinningLeft > 1)
        {
            spinningLeft = 1;
        }

        if (spinningLeft <= 0)
        {
            btnSpinTitle.text = "Get Spin";
        }
        else
        {
            btnSpinTitle.text = "Free";
        }

        // The badge adds one for the ad spin when the stage is 0 or 1.
        if (spiningWatchAdsStage >= 0)
        {
            NotifyUpdate(spinningLeft + 1);
        }
        else
        {
            NotifyUpdate(spinningLeft);
        }
    }

    void Spin()
    {
        // isLocking stays true until OnWheelSpinningFinish clears it.
        isLocking = true;
        // The wheel is given the prize index before it turns, so the outcome is fixed in advance.
        wheel.StartSpinning(forceReward);

        LogEvent(StringParameters.Wheel_1);
        Singleton<PlayerDataManager>.Instance.LogEvent(StringParameters.BonusGame_Balance, StringParameters.Lucky_Wheel, StringParameters.Spin_reward_ + forceReward);
    }

    /// <summary>
    /// Called after a rewarded ad; stage 1 lets the next StartSpin use the ad spin.
    /// </summary>
    public void OnWatchedVideoSuccess()
    {
        btnSpinTitle.text = "Spin";
        spiningWatchAdsStage = 1;
        LogEvent(StringParameters.Lucky_Wheel_Succes);
    }

    public void OnWatchedVideoFailed()
    {
        btnSpinTitle.text = "Get Spin";
        spiningWatchAdsStage = 0;
    }

    public void TryWatchVideo() {
        // Checks connectivity before asking for interstitial 5, the same placement that Show
        // checks for a loaded ad.
        StartCoroutine(Singleton<MCNetworkManager>.Instance.checkInternetConnection((isConnected) =>
        {
            if (isConnected)
            {
                Singleton<MCAdsManager>.Instance.ShowInterstitialAd(5, MCAdsManager.TypeOfCommingCall.FromSpiner);
            }
            else
            {
                Singleton<GameManager>.Instance.ShowPopupInfo(PopupNotify.ENoConnection);
            }
        }));

        LogEvent(StringParameters.Lucky_Wheel_Click);
    }

    public void StartSpin()
    {
        // Rolls a prize first; the branches below may override it.
        RandomReward();

        // Test mode spins without spending spins or changing stages.
        if (isTest)
        {
            Spin();
        }
        else
        {
            if (spinningLeft > 0)
            {
                spinningLeft--;
                Singleton<PlayerDataManager>.Instance.setSpinning(spinningLeft);
                // On the first and second days the free spin's prize is fixed; after that the
                // random roll stands.
                switch (dayChangeCount) {
                    case 0:
                        Debug.Log("First free day spin");
                        forceReward = (int)RewardType._1Bua;
                        break;
                    case 1:
                        Debug.Log("Second free day spin");
                        forceReward = (int)RewardType._3Move;
                        break;
                    default:
                        break;
                }
                Spin();
            }
            else
            {
                // Stage 0 opens the ad panel without spinning; stage -1 does nothing.
                if (spiningWatchAdsStage == 0)
                {
                    AdsPanel.SetActive(true);
                }
                if(spiningWatchAdsStage == 1)
                {
                    // The first and third ad spins force a prize, and the second keeps the random
                    // one; after the third, the counter no longer changes.
                    switch (watchAdsCountered)
                    {
                        case 0:
                            Debug.Log("First watch ads spin");
                            forceReward = (int)RewardType._CanBot;
                            watchAdsCountered++;
                            CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("watchAdsCountered", watchAdsCountered);
                            break;
                        case 1:
                            Debug.Log("Second watch ads spin but not have reward");
                            watchAdsCountered++;
                            CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("watchAdsCountered", watchAdsCountered);
                            break;
                        case 2:
                            Debug.Log("Third watch spin");
                            forceReward = (int)RewardType._Infinity;
                            watchAdsCountered++;
                            CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("watchAdsCountered", watchAdsCountered);
                            break;
                        default:
                            break;
                    }
                    Spin();
                    // Each ad spin starts a new cooldown and sets the stage back to -1.
                    StartCooldownTimer();
                }
            }
            if (spiningWatchAdsStage >= 0)
            {
                NotifyUpdate(spinningLeft + 1);
            }
            else
            {
                NotifyUpdate(spinningLeft);
            }
        }
    }

    public void OnWheelSpinningFinish()
    {
        if (spinningLeft <= 0)
        {
        }
        else
        {
            btnSpinTitle.text = "Free";
        }

        if (spinningLeft <= 0)
        {
            if (spiningWatchAdsStage == -1)
            {

            }
            else if (spiningWatchAdsStage == 0)
            {
                btnSpinTitle.text = "Get Spin";
            }
        }

        // Shows the panel and the listReward entry at the prize index, then grants the prize.
        PanelReward.SetActive(true);

        listReward[forceReward].SetActive(true);
        sharingPanel.index = forceReward;
        updatePlayerData();

        if (spiningWatchAdsStage >= 0)
        {
            NotifyUpdate(spinningLeft + 1);
        }
        else
        {
            NotifyUpdate(spinningLeft);
        }

        // Releases the lock set in Spin.
        isLocking = false;
    }

    private void updatePlayerData() {
        switch (forceReward)
        {
            case (int)RewardType._CanBot:
                Singleton<PlayerDataManager>.Instance.updateBooster(3, 1);
                break;
            case (int)RewardType._3Move:
                Singleton<PlayerDataManager>.Instance.updateBonusMoveLeft(1);
                break;
            case (int)RewardType._20Gold:
                Singleton<PlayerDataManager>.Instance.addGold(20);
                break;
            case (int)RewardType._1Life:
                if (!isReceiBonusLive)
                {
                    isReceiBonusLive = true;
                    Singleton<PlayerDataManager>.Instance.giveLive(1);
                    isReceiBonusLive = false;
                }
                break;
            case (int)RewardType._1Bua:
                Singleton<PlayerDataManager>.Instance.updateBooster(1, 1);
                break;
            case (int)RewardType._Infinity:
                getLive.receiveInfinityLive(3600f);
                break;
            default:
                break;
        }
    }

    private DateTime ReadTimestamp(string key, DateTime defaultValue)
    {
        // Timestamps are stored as DateTime.ToBinary strings; a missing key reads as "0" and
        // returns the default.
        long binary = Convert.ToInt64(PlayerPrefs.GetString(key, "0"));

        if (binary == 0)
        {
            return defaultValue;
        }
        return DateTime.FromBinary(binary);

    }

    private void WriteTimestamp(string key, DateTime time)
    {
        PlayerPrefs.SetString(key, time.ToBinary().ToString());
    }

    private void RandomReward()
    {
        // Unity's int Range excludes its maximum, so this draws from 1 to 1000 inclusive.
        int reward = UnityEngine.Random.Range(1, 1000 + 1);
        Debug.Log("reward = " + reward);
        // If the weights add up to less than the roll, no branch matches and forceReward keeps its
        // previous value.
        if(reward <= _20Gold)
        {
            forceReward = (int)RewardType._20Gold;
        } else if(reward > _20Gold && reward <= _20Gold + _1BoosterBua) {
            forceReward = (int)RewardType._1Bua;
        } else if(reward > _20Gold + _1BoosterBua && reward <= _20Gold + _1BoosterBua + _1Life) {
            forceReward = (int)RewardType._1Life;
        } else if(reward > _20Gold + _1BoosterBua + _1Life && reward <= _20Gold + _1BoosterBua + _1Life + _1boosterCanBot) {
            forceReward = (int)RewardType._CanBot;
        } else if(reward > _20Gold + _1BoosterBua + _1Life + _1boosterCanBot && reward <= _20Gold + _1BoosterBua + _1Life + _1boosterCanBot + _3Move) {
            forceReward = (int)RewardType._3Move;
        } else if(reward > _20Gold + _1BoosterBua + _1Life + _1boosterCanBot + _3Move && reward <= _20Gold + _1BoosterBua + _1Life + _1boosterCanBot + _3Move + _InfinityLife) {
            forceReward = (int)RewardType._Infinity;
        }
    }

    private void LogEvent(string event3rd)
    {
    }



    /// <summary>
    /// Shows the count on the badge, or hides the badge when the count is zero or negative.
    /// </summary>
    private void NotifyUpdate(int spin)
    {
        if (spin > 0)
        {
            NotifyPanel.SetActive(true);
            NotifyText.text = spin.ToString();
        }
        else
        {
            NotifyPanel.SetActive(false);
        }
    }

    public override void Show(bool isShown)
    {
        base.Show(isShown);
        if (isShown)
        {
            if (isShown)
            {
                // The watch-video button is enabled only if interstitial 5 is loaded when the
                // popup opens.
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
        else
        {
            // Hiding the popup also hides banner 1.
            SdkManager.Instance.AdsManager.HideBanner(1);
        }
    }
}
