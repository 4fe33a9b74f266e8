/*
 * Schedules a batch of local notifications when the app is paused or quits, and clears them when
 * it starts or resumes. The "SendNoti" PlayerPrefs value records that a batch is pending, so
 * clearing happens only when one was scheduled. Delays come from fixed day offsets, from the lives
 * cooldown timer and from a stored lucky-wheel timestamp. The object is kept across scene loads so
 * these callbacks run in every scene.
 */
using System;
using UnityEngine;

public class NotificationOffline : MonoBehaviour
{
    private const string Title = "I miss you!";

    private const string MessagePushBack = "Match me!";


    private const string MessageLuckyWheel = "Lucky wheel is ready! Spin it now?";
    private const string MessageFullEnergy = "Life is full! Let's go!";

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
        if (PlayerPrefs.GetInt("SendNoti", 0) == 1)
        {
            LocalNotification.ClearNotifications();
            PlayerPrefs.SetInt("SendNoti", 0);
        }
    }

    /// <summary>
    /// Pausing runs the same scheduling as quitting, and resuming reruns Start, so reminders set
    /// while the app is in the background are removed when the player returns.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            OnApplicationQuit();
        }
        else
        {
            Start();
        }
    }

    void OnApplicationQuit()
    {
        // Clears a batch still pending from an earlier pause before scheduling the next one, so
        // the two do not pile up.
        if (PlayerPrefs.GetInt("SendNoti", 0) == 1)
        {
            LocalNotification.ClearNotifications();
        }

        // Delays are in seconds: 43200 (half a day), 86400 (one day), then 3, 7, 15 and 30 days.
        int secondsOfDay = 86400;
        int sentTimeOne = secondsOfDay / 2;
        int sentTimeTwo = secondsOfDay;
        int sentTimeThree = 3 * secondsOfDay;
        int sentTimeFour = 7 * secondsOfDay;
        int sentTimeFive = 15 * secondsOfDay;
        int sentTimeSix = 30 * secondsOfDay;
        int secondsSendLivesNotification = 0;
        int currentLives = Singleton<PlayerDataManager>.Instance.getCurrentLives();
        // With no lives left, the lives reminder fires one hour after the cooldown ends. For
        // example, a 20-minute cooldown gives 1200 + 3600 = 4800 seconds, truncated to int.
        if (currentLives <= 0)
        {
            
            secondsSendLivesNotification =
                         (int) Singleton<TimerManager>.Instance.liveCooldownTimer.TotalSeconds + 3600;


          

        }
        

        //LuckyWheel notification
        int secondsSendwWheelNotification = 0;
        if (!CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool("isWaitedForAds"))
        {
            // A missing or "0" timestamp falls back to the current time, so the wheel delay comes
            // out at about 0 seconds.
            var nextLuckySpinTime = ReadTimestamp("unbiasedSpiningTimer",
                UnbiasedTime.Instance.Now().AddSeconds(0));
            secondsSendwWheelNotification = (int) (nextLuckySpinTime - UnbiasedTime.Instance.Now()).TotalSeconds;
        }

        LocalNotification.SendNotification(1, sentTimeOne, Title, MessagePushBack,
                                           new Color32(255, 68, 68, 255), true, true,
                                           true, "app_icon");
        LocalNotification.SendNotification(2, sentTimeTwo, Title, MessagePushBack,
                                           new Color32(255, 68, 68, 255),
                                           true, true, true, "app_icon");
        LocalNotification.SendNotification(3, sentTimeThree, Title, MessagePushBack,
                                           new Color32(255, 68, 68, 255),
                                           true, true, true, "app_icon");
        LocalNotification.SendNotification(4, sentTimeFour, Title, MessagePushBack, new Color32(255, 68, 68, 255)
                                           , true, true, true, "app_icon");


        LocalNotification.SendNotification(5, sentTimeFive, Title, MessagePushBack, new Color32(255, 68, 68, 255),
                                           true, true, true, "app_icon");
        // The 30-day reminder is the only fixed-delay one that uses the full-energy text.
        LocalNotification.SendNotification(6, sentTimeSix, Title, MessageFullEnergy,
                                           new Color32(255, 68, 68, 255), true, true, true, "app_icon");

        if (currentLives <= 0)
        {
            LocalNotification.SendNotification(7, secondsSendLivesNotification, Title, MessagePushBack, new Color32(255, 68, 68, 255)
                                               , true, true, true, "app_icon");
        }

        if (!CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool("isWaitedForAds"))
        {
            LocalNotification.SendNotification(8, secondsSendwWheelNotification, Title, MessageLuckyWheel,
                                               new Color32(255, 68, 68, 255), true, true, true, "app_icon");
        }

        // Marks the batch as pending, so the next Start or resume clears it.
        PlayerPrefs.SetInt("SendNoti", 1);
    }

    private DateTime ReadTimestamp(string key, DateTime defaultValue)
    {
        // The stored string holds a DateTime.ToBinary value, and 0 means unset. Text that is not a
        // number makes Convert.ToInt64 throw.
        long raw = Convert.ToInt64(PlayerPrefs.GetString(key, "0"));
        if (raw == 0)
        {
            return defaultValue;
        }

        return DateTime.FromBinary(raw);
    }
}
