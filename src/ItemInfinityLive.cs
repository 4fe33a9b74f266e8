/*
 * Tracks a timed infinite-lives period as an absolute end timestamp taken from UnbiasedTime and
 * kept in PlayerPrefs under one key as DateTime binary text. set saves the status and duration
 * through PlayerDataManager and writes the end as now plus the remaining seconds. Update then
 * recomputes the remaining seconds each frame. When they reach zero, or the flag is off, Update
 * clears the saved status, clears PurchaseManager.isInfinity and destroys its GameObject. Pausing
 * and quitting write the timestamp, and resuming reads it back.
 */
using System;
using UnityEngine;

public class ItemInfinityLive : ItemPurchase
{
    public bool isInfinityLive;
    public float infinityLiveRemainningTime;

    public DateTime unbiasedTimerEndTimestamp;
    public TimeSpan unbiasedRemaining;


    public ItemInfinityLive(int id, string name, bool isConsumable, bool isRefundable): base(id, name,isConsumable, isRefundable) { }

    void Awake()
    {
        isInfinityLive = Singleton<PlayerDataManager>.Instance.getInfinityLiveStatus();

        // With no saved key the end defaults to now, so any remaining time computed in Update is
        // at most zero.
        unbiasedTimerEndTimestamp =  ReadTimestamp("unbiasedInfinityTimer", UnbiasedTime.Instance.Now().AddSeconds(0));
    }

    public void set(bool isActive, float remainingTime)
    {
        unbiasedTimerEndTimestamp = UnbiasedTime.Instance.Now().AddSeconds(0);
        WriteTimestamp("unbiasedInfinityTimer", unbiasedTimerEndTimestamp);

        isInfinityLive = isActive;
        infinityLiveRemainningTime = remainingTime;

        Singleton<PlayerDataManager>.Instance.saveInfinityLiveStatus(isActive);
        Singleton<PlayerDataManager>.Instance.saveInfinityLiveDuration(remainingTime);

        // The end is now plus remainingTime, so 3600 puts it one hour ahead; because the end is
        // absolute, time spent while the app is closed still counts down.
        unbiasedTimerEndTimestamp =  unbiasedTimerEndTimestamp.AddSeconds(remainingTime);
        WriteTimestamp("unbiasedInfinityTimer", unbiasedTimerEndTimestamp);
    }

    void Update()
    {
        // set has to run before the first Update, or a false status read in Awake makes this
        // object clear the flag and destroy itself.
        if (isInfinityLive)
        {
            unbiasedRemaining = (unbiasedTimerEndTimestamp - UnbiasedTime.Instance.Now());
            infinityLiveRemainningTime = (float)unbiasedRemaining.TotalSeconds;

            if (infinityLiveRemainningTime <= 0)
            {
                Singleton<PlayerDataManager>.Instance.saveInfinityLiveStatus(false);
                Singleton<PlayerDataManager>.Instance.saveInfinityLiveDuration(0);
                Singleton<PurchaseManager>.Instance.isInfinity = false;
                isInfinityLive = false;

                unbiasedTimerEndTimestamp = UnbiasedTime.Instance.Now().AddSeconds(0);
                WriteTimestamp("unbiasedInfinityTimer", unbiasedTimerEndTimestamp);

                Singleton<PurchaseManager>.Instance.isInfinity = false;

                Destroy(gameObject);
            }
        }
        else
        {
            Singleton<PurchaseManager>.Instance.isInfinity = false;
            Destroy(gameObject);
        }
    }

    void OnApplicationPause(bool paused)
    {
        if (paused)
        {
            WriteTimestamp("unbiasedInfinityTimer", unbiasedTimerEndTimestamp);
        }

        else
        {
            unbiasedTimerEndTimestamp =  ReadTimestamp("unbiasedInfinityTimer", UnbiasedTime.Instance.Now().AddSeconds(0));
        }
    }

    void OnApplicationQuit()
    {
        WriteTimestamp("unbiasedInfinityTimer", unbiasedTimerEndTimestamp);
    }


    DateTime ReadTimestamp(string key, DateTime defaultValue)
    {
        // A missing key returns "0", which maps to defaultValue below.
        var binaryTime = Convert.ToInt64(PlayerPrefs.GetString(key, "0"));

        if (binaryTime == 0)
        {
            return defaultValue;
        }
        else
        {
            return DateTime.FromBinary(binaryTime);
        }
    }

    void WriteTimestamp(string key, DateTime time)
    {
        // ToBinary keeps the DateTime kind, so FromBinary in ReadTimestamp restores the same
        // instant.
        PlayerPrefs.SetString(key, time.ToBinary().ToString());
    }

    
}
