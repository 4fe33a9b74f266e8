/*
 * Persists across scenes. Pausing runs the quit handler and resuming reruns Start.
 * PushWhen48hOffline schedules one random offline reminder.
 */
using UnityEngine;
using MasterChief;

public class NotificationOfflineController : MonoBehaviour
{
    void Awake()
    {
        DontDestroyOnLoad(this.gameObject);
    }

    void Start()
    {
    }
    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus == true)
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
    }
    void PushWhen48hOffline()
    {
        // Range's integer maximum is exclusive, hence the +1 so FIVE_DAY_FROM_OFFLINE can be
        // picked. Every id in this range needs a text entry.
        int pushId = UnityEngine.Random.Range((int) PushType.THIRD_DAY_FROM_OFFLINE, (int) PushType.FIVE_DAY_FROM_OFFLINE + 1);
        // 48 * 60 * 60 = 172800 seconds.
        int timeWaiting = 48 * 60 * 60;// timer to seconds
        LocalNotification.SendNotification(pushId, timeWaiting, "Baking Dash", 
                                            GameManager.Instance.textTutorial.textPushDictionary[(PushType) pushId], 
                                            new Color32(255, 68, 68, 255), true, true, true, "app_icon");
    }
}
