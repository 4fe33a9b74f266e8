/*
 * Drives a lives HUD widget. Once per second, the parameterless updateTimerData picks which
 * elements to show: the timer while infinite lives are active or while lives are below the length
 * of timeToFillLevel, and the full indicator otherwise. Every frame, Update writes the life count.
 * While the timer is visible, it also reads the matching cooldown from TimerManager. A negative
 * cooldown shows "Full". Otherwise the TimeSpan overload rewrites the text about once a second
 * through formatTimer.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class TimerInstance : MonoBehaviour
{
    public GameObject TimerUI;
    public GameObject TimerFull;

    public GameObject Background;
    public Text timerTextUI;
    public Text liveRemainingUI;
    public Image infinityStatus;

    public AnimatedButton btn;
    public GameObject message;
    /// <summary>
    /// Seconds built up since the timer text was last written. Zero means the next call writes it.
    /// </summary>
    float elapsed;

    private void OnEnable()
    {
        // First call comes one second after enabling, then repeats every second. Until then, the
        // elements keep their scene state.
        InvokeRepeating("updateTimerData", 1f, 1f);
    }

    void updateTimerData()
    {
        if (PurchaseManager.Instance.isInfinity)
        {
            infinityStatus.gameObject.SetActive(true);
            liveRemainingUI.gameObject.SetActive(false);
            Background.SetActive(true);
            TimerUI.SetActive(true);

            if (btn)
            {
                btn.interactable = false;
            }
            if (message)
            {
                message.SetActive(false);
            }
            if (TimerFull)
            {
                TimerFull.SetActive(false);
            }
        }
        else
        {
            infinityStatus.gameObject.SetActive(false);
            liveRemainingUI.gameObject.SetActive(true);
            // Fewer lives than entries in timeToFillLevel means a refill is pending, so the
            // countdown shows. Otherwise the full indicator replaces it.
            if (TimerManager.Instance.lives < TimerManager.Instance.timeToFillLevel.Length)
            {
                Background.SetActive(true);
                TimerUI.SetActive(true);
                if (TimerFull)
                {
                    TimerFull.SetActive(false);
                }
            }
            else
            {
                Background.SetActive(false);
                TimerUI.SetActive(false);
                if (TimerFull)
                {
                    TimerFull.SetActive(true);
                }
            }


            if (btn)
            {
                btn.interactable = true;
            }
            if (message)
            {
                message.SetActive(true);
            }
        }

    }

    /// <summary>
    /// The text follows the visibility chosen by the once-a-second update. A hidden TimerUI skips
    /// formatting entirely.
    /// </summary>
    void Update()
    {
        liveRemainingUI.text = TimerManager.Instance.lives.ToString();

        if (!PurchaseManager.Instance.isInfinity)
        {
            if (TimerUI.activeSelf)
            {
                TimeSpan timeCount = TimerManager.Instance.liveCooldownTimer;
                // A negative cooldown returns early, so elapsed does not advance while "Full" is
                // shown.
                if (timeCount.TotalSeconds < 0)
                {
                    timerTextUI.text = "Full";
                    return;
                }
                updateTimerData(timeCount);
            }

        }
        else
        {
            if (TimerUI.activeSelf)
            {
                TimeSpan timeCount = TimerManager.Instance.infinityCooldownTimer;
                if (timeCount.TotalSeconds < 0)
                {
                    timerTextUI.text = "Full";
                    return;
                }
                updateTimerData(timeCount, true);
            }
        }

    }

   

    /// <summary>
    /// Writes the text only when elapsed is zero, then adds frame time and resets after one second.
    /// This limits formatting to about once per second even though Update calls it every frame.
    /// </summary>
    private void updateTimerData(TimeSpan timeSpan, bool isInfinity = false)
    {
        if (elapsed == 0f)
        {

            timerTextUI.text = formatTimer(timeSpan, isInfinity);

        }
        elapsed += Time.deltaTime;
        if (elapsed >= 1f)
        {
            elapsed = 0f;

        }
    }

    string formatTimer(TimeSpan time, bool isInfinity = false)
    {
        int seconds = (int)time.TotalSeconds;
        if (!isInfinity)
        {
            // Wraps the count into 0–899 seconds. For example, 1000 seconds becomes 100, shown as
            // "01:40".
            seconds %= 900;

            int secondsInCurrentMinute = seconds % 60;
            int minutes = seconds / 60;
            string minuteStr = string.Empty;
            string secondTr = string.Empty;
            if (minutes < 10)
            {
                minuteStr = "0" + minutes;
            }
            else
            {
                minuteStr = minutes.ToString();
            }
            if (secondsInCurrentMinute < 10)
            {
                secondTr = "0" + secondsInCurrentMinute;
            }
            else
            {
                secondTr = secondsInCurrentMinute.ToString();
            }
            return minuteStr + ":" + secondTr;
        }
        else
        {
            // From one hour up the format is hours:minutes. For example, 3h 25m 10s shows "03:25",
            // and 100 or more hours prints all the digits.
            int hour = (int)time.TotalHours;
            if (hour >= 1)
            {

                int minutesInHour = (int)time.TotalMinutes % 60;
                string minuteStr = string.Empty;
                string hourStr = string.Empty;
                if (minutesInHour < 10)
                {
                    minuteStr = "0" + minutesInHour;
                }
                else
                {
                    minuteStr = minutesInHour.ToString();
                }
                if (hour < 10)
                {
                    hourStr = "0" + hour;
                }
                else
                {
                    hourStr = hour.ToString();
                }
                return hourStr + ":" + minuteStr;
            }
            else
            {
                // Under an hour the format is minutes:seconds. For example, 754 seconds shows
                // "12:34".
                int minutes = (int)time.TotalMinutes;
                int secondsInMinute = (int)time.TotalSeconds % 60;
                string minuteStr = string.Empty;
                string secondStr = string.Empty;

                if (minutes < 10)
                {
                    minuteStr = "0" + minutes;
                }
                else
                {
                    minuteStr = minutes.ToString();
                }
                if (secondsInMinute < 10)
                {
                    secondStr = "0" + secondsInMinute;
                }
                else
                {
                    secondStr = secondsInMinute.ToString();
                }
                return minuteStr + ":" + secondStr;
            }



        }

    }

    public void OnClickOpenLivePanel()
    {
    }
}
