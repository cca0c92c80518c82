/*
 * Static entry points for sending, repeating and cancelling local notifications identified by
 * integer ids, with Android resource names and colors kept as constants. NotificationManager
 * drives it, passing delays in seconds and ids starting at 0.
 */
using System;
using System.Diagnostics;
using Debug = UnityEngine.Debug;
using UnityEngine;

/// <summary>
/// Facade classe for Android and iOS for local notification management.
/// </summary>
internal class LocalNotification
{
    private const string FullClassName = "com.pelnerix.android.plugin.LocalNotification";
    private const string MainActivityClassName = "com.unity3d.player.UnityPlayerActivity";

    private const string AndroidSmallIcon = "ic_stat_88";
    private const string AndroidBigIcon = "app_icon";

    private static readonly Color32 AndroidBgColor = new Color32(48, 211, 222, 255);
    private static readonly Color32 AndroidLightColor = new Color32(128, 0, 255, 255);

    private static SA.IOSNative.UserNotifications.NotificationRequest notification;

    /// <summary>
    /// Overload taking the delay as a TimeSpan.
    /// </summary>
    public static void SendNotification(int id, TimeSpan delay, string title, string message)
    {
        SendNotification(id, (long)delay.TotalSeconds, title, message);
    }

    /// <summary>
    /// NotificationManager calls this overload, passing the delay in seconds with sound, vibration
    /// and lights all true.
    /// </summary>
    public static void SendNotification(int id, long delay, string title, string message, bool sound = true, bool vibrate = true, bool lights = true)
    {
        new AndroidJavaClass(FullClassName).CallStatic("SendNotification", id, delay, title, message, sound, vibrate, lights, AndroidBigIcon, AndroidSmallIcon, MainActivityClassName);
    }

    private static void SendNotificationIOS(int id, TimeSpan delay, string title, string message)
    {
        // Nothing is sent on iOS while the persisted notification setting is off.
        if (NotificationManager.NotificationEnabled == false)
            return;
    }

    static void SendAsyncNotification(object state)
    {
    }

    public static void SendRepeatingNotification(int id, long delay, long timeout, string title, string message, bool sound = true, bool vibrate = true, bool lights = true)
    {
        new AndroidJavaClass(FullClassName).CallStatic("SendRepeatingNotification", id, delay, timeout, title, message, sound, vibrate, lights, AndroidBigIcon, AndroidSmallIcon, MainActivityClassName);
    }

    /// <summary>
    /// NotificationManager cancels ids 0 through its stored maximum one by one, so ids are expected
    /// to be small sequential numbers.
    /// </summary>
    public static void CancelNotification(int id)
    {
        new AndroidJavaClass(FullClassName).CallStatic("CancelNotification", id);
    }

    /// <summary>
    /// Used by NotificationManager.CancelNotifications before it resets the stored id counter.
    /// </summary>
    public static void DeleteAllNotifications()
    {
        new AndroidJavaClass(FullClassName).CallStatic("DeleteAllNotifications");
    }
}
