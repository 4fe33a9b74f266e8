// Stand-in for the Android local notification plugin's LocalNotification: nothing is shown, the scheduled notifications are kept in a list and each call is recorded as a device call.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Headless;

public static class LocalNotification
{
    /// <summary>One scheduled notification: its id, delay and message (nothing here shows the rest).</summary>
    public class Notification
    {
        public int id;
        public long delay;
        public string message;
    }

    /// <summary>Host/test helper: the notifications now scheduled (cleared on Engine.Reset).</summary>
    public static readonly List<Notification> Scheduled = new List<Notification>();

    static LocalNotification()
    {
        Engine.OnReset += Scheduled.Clear;
    }

    /// <summary>Schedules a notification; one with the same id replaces the earlier one.</summary>
    public static void SendNotification(int id, long delay, string title, string message, Color32 bgColor,
        bool sound = true, bool vibrate = true, bool lights = true, string bigIcon = "")
    {
        Scheduled.RemoveAll(n => n.id == id);
        Scheduled.Add(new Notification { id = id, delay = delay, message = message });
        Engine.DeviceCalls.Add("SendNotification " + id + " " + delay + " " + message);
    }

    public static void ClearNotifications()
    {
        Scheduled.Clear();
        Engine.DeviceCalls.Add("ClearNotifications");
    }
}
