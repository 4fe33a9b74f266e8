/*
 * Holds game-wide static flags and PlayerPrefs keys, with helpers that read and write booster
 * unlock state, compare saved timestamps and roll a random sale offer. The flags are shared
 * mutable state read and set across the game, and Rest puts a subset of them back to their
 * starting values. The time checks parse strings with DateTime.Parse, so a malformed string throws
 * FormatException.
 */
using System;
using MasterChief;
using UnityEngine;


public static class Helper
{
    public const string CHECK_FIRST_LOGIN = "Check Firt Login";
    public static bool isShowTutMatchElement = false;
    /// <summary>
    /// Block.Destroy raises the break-blocker tutorial event only while this is false, then sets it
    /// back to true.
    /// </summary>
    public static bool isBreakBlockerFinished = true;
    public static bool isExcuteSpecialElement = true;
    public static bool isCheckOffNPC = false;
    public static float timeToCheckStart = 0.0f;
    public static bool isDestroyEnemy = false;
    public static bool isUseBooster = false;
    public static bool isFirstLogin = false;
    public static bool isChangeText = false;

    public const string TIME_CLOSE_RATE = "TIME_CLOSE_RATE";
    public const string CheckShowAds = "CheckShowAds";
    public const string CheckFirstShowAds = "CheckFirstShowAds";
    public const string ShowAdsMove = "ShowAdsMove";
    public const string CheckNewDayResetMove = "CheckNewDayResetMove";
    public const string PrestartBooster = "PrestartBooster";
    public static bool isShowAskLive = false;

    /// <summary>
    /// isDestroyEnemy, isFirstLogin and isShowAskLive are not touched here and keep their current
    /// values.
    /// </summary>
    public static void Rest()
    {
        isShowTutMatchElement = false;
        isBreakBlockerFinished = true;
        isExcuteSpecialElement = true;
        isCheckOffNPC = false;
        timeToCheckStart = 0.0f;
        isUseBooster = false;
        isChangeText = false;
    }

    /// <summary>
    /// The byte selects an entry of CheckUnlockBooster by its position in the array Enum.GetValues
    /// returns, and that entry's name is the PlayerPrefs key; a position past the end throws. Only
    /// a stored 1 counts as unlocked, and a missing key reads as 0.
    /// </summary>
    public static bool CheckUnlockBoosters(byte type)
    {
        CheckUnlockBooster[] typeArray = Enum.GetValues(typeof(CheckUnlockBooster)) as CheckUnlockBooster[];
        int check = PlayerPrefs.GetInt(typeArray[type].ToString());

        return check == 1 ? true : false;
    }

    public static void SetUnlockBooster(byte type)
    {
        CheckUnlockBooster[] typeArray = Enum.GetValues(typeof(CheckUnlockBooster)) as CheckUnlockBooster[];
        PlayerPrefs.SetInt(typeArray[type].ToString(), 1);
    }

    /// <summary>
    /// Reports a first login until a non-zero value is stored under CHECK_FIRST_LOGIN.
    /// </summary>
    public static bool IsFirstLogin()
    {
        return PlayerPrefs.GetInt(CHECK_FIRST_LOGIN, 0) == 0 ? true : false;
    }

    /// <summary>
    /// The saved time is cut back to midnight of its day, so any current time on a later calendar
    /// day passes. Saved 23:50 and current 00:10 the next day gives 24 h 10 min, which is true.
    /// Saved 08:00 and current 22:00 the same day gives 22 h, which is false. An empty saved value
    /// counts as a new day.
    /// </summary>
    public static bool CheckTimeOtherDay(string stringTime)
    {
        DateTime timeCurrent = System.DateTime.Parse(stringTime);

        string sTimeOld = PlayerPrefs.GetString(TIME_CLOSE_RATE);
        if (sTimeOld.Equals(string.Empty))
        {
            return true;
        }
        DateTime timeOld = System.DateTime.Parse(sTimeOld);

        DateTime dateOfTimeOld = new DateTime(timeOld.Year, timeOld.Month, timeOld.Day, 0, 0, 0);

        long ticksTimeCurr = timeCurrent.Ticks;
        long tickstimeOld = dateOfTimeOld.Ticks;

        long ticksDisatance = ticksTimeCurr - tickstimeOld;
        TimeSpan spanTime = new TimeSpan(ticksDisatance);

        if (spanTime.TotalDays >= 1)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Same day test as CheckTimeOtherDay, but against a caller-supplied old time instead of the
    /// TIME_CLOSE_RATE preference.
    /// </summary>
    public static bool CheckNewDay(string _timeOld, string stringTime)
    {
        DateTime timeCurrent = System.DateTime.Parse(stringTime);

        string sTimeOld = _timeOld;
        if (sTimeOld.Equals(string.Empty))
        {
            return true;
        }

        DateTime timeOld = System.DateTime.Parse(sTimeOld);

        DateTime dateOfTimeOld = new DateTime(timeOld.Year, timeOld.Month, timeOld.Day, 0, 0, 0);

        long ticksTimeCurr = timeCurrent.Ticks;
        long tickstimeOld = dateOfTimeOld.Ticks;

        long ticksDisatance = ticksTimeCurr - tickstimeOld;
        TimeSpan spanTime = new TimeSpan(ticksDisatance);

        if (spanTime.TotalDays >= 1)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Compares the full elapsed time without trimming to midnight: old 10:00, current 16:30 and
    /// amount 6 give 6.5 hours, which is true. An empty old time returns true.
    /// </summary>
    public static bool CheckPeriodTime(string stringTimeCur, string stringTimeOld, int amount)
    {
        DateTime timeCurrent = System.DateTime.Parse(stringTimeCur);

        if(stringTimeOld.Equals(string.Empty))
        {
            return true;
        }
        DateTime timeOld = System.DateTime.Parse(stringTimeOld);

        long ticksTimeCurr = timeCurrent.Ticks;
        long tickstimeOld = timeOld.Ticks;

        long ticksDisatance = ticksTimeCurr - tickstimeOld;
        TimeSpan spanTime = new TimeSpan(ticksDisatance);

        if (spanTime.TotalHours >= amount)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Same hour test as CheckPeriodTime, except an empty old time returns false.
    /// </summary>
    public static bool CheckDistanceTime(string stringTimeCur, string stringTimeOld, int amount)
    {
        DateTime timeCurrent = System.DateTime.Parse(stringTimeCur);

        if(stringTimeOld.Equals(string.Empty))
        {
            return false;
        }
        DateTime timeOld = System.DateTime.Parse(stringTimeOld);

        long ticksTimeCurr = timeCurrent.Ticks;
        long tickstimeOld = timeOld.Ticks;

        long ticksDisatance = ticksTimeCurr - tickstimeOld;
        TimeSpan spanTime = new TimeSpan(ticksDisatance);

        if (spanTime.TotalHours >= amount)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Each gold bracket splits the roll differently, as no sale / SALE_PAC_15 / SALE_PAC_10. Under
    /// 10 gold gives 30/50/20 percent, 10 to 15 gives 10/65/25, 16 to 25 gives 15/20/65, and above
    /// 25 gives 5/20/75.
    /// </summary>
    public static TypeSale PackageSale(int gold)
    {
        if (gold < 10)
        {
            // Range with int bounds excludes 100, so roll is 0 to 99 and thresholds read directly
            // as percentages.
            int roll = UnityEngine.Random.Range(0, 100);

            if (roll < 30)
            {
                return TypeSale.NO_SALE;
            }
            else if (roll < 80)
            {
                return TypeSale.SALE_PAC_15;
            }
            else
            {
                return TypeSale.SALE_PAC_10;
            }
        }
        else if (gold <= 15)
        {
            int roll = UnityEngine.Random.Range(0, 100);

            if (roll < 10)
            {
                return TypeSale.NO_SALE;
            }
            else if (roll < 75)
            {
                return TypeSale.SALE_PAC_15;
            }
            else
            {
                return TypeSale.SALE_PAC_10;
            }
        }
        else if (gold <= 25)
        {
            int roll = UnityEngine.Random.Range(0, 100);

            if (roll < 15)
            {
                return TypeSale.NO_SALE;
            }
            else if (roll < 35)
            {
                return TypeSale.SALE_PAC_15;
            }
            else
            {
                return TypeSale.SALE_PAC_10;
            }
        }
        else
        {
            int roll = UnityEngine.Random.Range(0, 100);

            if (roll < 5)
            {
                return TypeSale.NO_SALE;
            }
            else if (roll < 25)
            {
                return TypeSale.SALE_PAC_15;
            }
            else
            {
                return TypeSale.SALE_PAC_10;
            }
        }
    }
}
