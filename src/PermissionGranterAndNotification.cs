/*
 * PermissionGranter forwards an Android runtime-permission request to a Java plugin, naming the
 * callback by GameObject and method name. NotificationManager reads the notification settings from
 * PlayerPrefs, cancels earlier notifications, schedules a loot-box reminder and one randomly
 * chosen daily reminder with sequential ids, then records how many ids it used. That record is
 * written through MainThread.Call, so the bookkeeping needs a MainThread component in the scene to
 * complete. MainThread holds a single InvokePump and calls its Update every frame.
 */
using System;

using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

using ObscuredPrefs = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs;
using Debug = UnityEngine.Debug;

/// <summary>
/// 'Android.java' need to be there => manifest.
/// you need to include these lines => <uses-permission android:name="android.permission.RECORD_AUDIO" />
/// </summary>
public class PermissionGranter
{
    public const string RecordAudio = "android.permission.RECORD_AUDIO";
    /// <summary>
    /// Whitelist of permissions; any other value throws NotSupportedException before the Java
    /// plugin is called.
    /// </summary>
    private static readonly System.Collections.Generic.HashSet<string> PermissionSet = new System.Collections.Generic.HashSet<string>()
    {
        RecordAudio
    };

    public static void GrantPermission(GameObject callbackGameObject, System.Action<string> callbackMethod, string permission, string title, string message)
    {
        if (!PermissionSet.Contains(permission))
        {
            throw new NotSupportedException(permission);
        }

        var grantPermissionPlugin = new AndroidJavaClass("com.pelnerix.android.plugin.PermissionGranter");
        // Only the method's name is passed, so callbackMethod must be a named method on a
        // component of callbackGameObject; a lambda's name would not match any method the plugin
        // can call.
        grantPermissionPlugin.CallStatic("grantPermission",
                title,
                message,
                callbackGameObject.name,
                callbackMethod.Method.Name,
                permission);
    }
}

public class NotificationManager
{
    /// <summary>
    /// Each Daily action takes the next id through the post-increment, so the ids of one run are 0,
    /// 1, 2… in the order they are scheduled.
    /// </summary>
    public static Action<long> Daily1 = t => { LocalNotification.SendNotification(_currentIdTmp++, t, TranslationBase.Instance.GetTranslationFor("Notification_Daily_Title1"), TranslationBase.Instance.GetTranslationFor("Notification_Daily_Message1"), true, true, true); };

    public static Action<long, int, int> Daily2 = (t, enemies, wave) =>
    {
        // The enemy count and the wave are passed as string arguments to the translated message.
        LocalNotification.SendNotification(_currentIdTmp++, t, TranslationBase.Instance.GetTranslationFor("Notification_Daily_Title2"), TranslationBase.Instance.GetTranslationFor("Notification_Daily_Message2", enemies.ToString(), wave.ToString()), true, true, true);
    };

    public static Action<long, int, int> Daily3 = (t, enemies, wave) =>
    {
        LocalNotification.SendNotification(_currentIdTmp++, t, TranslationBase.Instance.GetTranslationFor("Notification_Daily_Title3"), TranslationBase.Instance.GetTranslationFor("Notification_Daily_Message3", enemies.ToString(), wave.ToString()), true, true, true);
    };

    public static Action<long> DailyLootBox = t =>
    {
        LocalNotification.SendNotification(_currentIdTmp++, t, TranslationBase.Instance.GetTranslationFor("Notification_DailyLootbox_Title"), TranslationBase.Instance.GetTranslationFor("Notification_DailyLootbox_Message"), true, true, true);
    };

    /// <summary>
    /// Counter for the current run; reset to 0 before scheduling and copied to CurrentId
    /// afterwards, so it ends up equal to the number of notifications scheduled.
    /// </summary>
    private static int _currentIdTmp = 0;
    /// <summary>
    /// Persisted count of ids used by the last run; 0 when never stored.
    /// </summary>
    private static int CurrentId
    {
        get
        {
            if (PlayerPrefs.HasKey("notification.last.id"))
                return PlayerPrefs.GetInt("notification.last.id");

            return 0;
        }

        set { PlayerPrefs.SetInt("notification.last.id", value); }
    }

    /// <summary>
    /// Each setting defaults to true when its key is absent and is stored as 1 or 0.
    /// </summary>
    public static bool SoundEnabled
    {
        get
        {
            if (PlayerPrefs.HasKey("sound.enabled"))
                return PlayerPrefs.GetInt("sound.enabled") == 1;

            return true;
        }

        set { PlayerPrefs.SetInt("sound.enabled", value ? 1 : 0); }
    }
    public static bool NotificationEnabled
    {
        get
        {
            if (PlayerPrefs.HasKey("notification.enabled"))
                return PlayerPrefs.GetInt("notification.enabled") == 1;

            return true;
        }

        set { PlayerPrefs.SetInt("notification.enabled", value ? 1 : 0); }
    }

    public static bool VibrationEnabled
    {
        get
        {
            if (PlayerPrefs.HasKey("vibration.enabled"))
                return PlayerPrefs.GetInt("vibration.enabled") == 1;

            return true;
        }

        set { PlayerPrefs.SetInt("vibration.enabled", value ? 1 : 0); }
    }

    /// <summary>
    /// Settings copied from PlayerPrefs before work starts; the scheduling code reads these copies.
    /// </summary>
    public static bool PushSoundEnable = false;
    public static bool PushAllowed = false;
    public static bool PushVibrationEnable = false;

    /// <summary>
    /// Inclusive upper bound for the id-by-id cancel loop.
    /// </summary>
    private static int _maxId;

    private const int TwoDaysSecondsDuration = 60 * 60 * 24 * 2;

    public static void CalculateAndPushNotifications()
    {
        _maxId = CurrentId;
        PushAllowed = NotificationEnabled;
        PushSoundEnable = SoundEnabled;
        PushVibrationEnable = VibrationEnabled;
        // Runs the scheduling synchronously on the caller's thread, using null as the unused
        // state.
        CalculateAndPushNotifOnThread(null);
    }

    public static void CalculateAndPushNotificationsThread()
    {
        _maxId = CurrentId;
        PushAllowed = NotificationEnabled;
        PushSoundEnable = SoundEnabled;
        PushVibrationEnable = VibrationEnabled;
        // Same snapshot as the synchronous version, but the work runs on a later frame through the
        // MainThread pump: the prefs, the save data and Random it reads are main-thread only.
        MainThread.Call(CalculateAndPushNotifOnThread, null);
    }

    private static bool _alreadyNotifying = false;

    private static void CalculateAndPushNotifOnThread(object state)
    {
        // Re-entry guard; it is cleared only in SetCurentId, so when no MainThread pump exists the
        // queued call is dropped, the flag stays set and every later call returns here.
        if (_alreadyNotifying)
            return;

        _alreadyNotifying = true;

        // Cancels ids 0 through _maxId from the previous run before ids are reused from 0.
        CancelNotificationsThread();

        _currentIdTmp = 0;
        if (PushAllowed)
        {
            PushDailyLootBoxNotification();
        }
        MainThread.Call(SetCurentId);
    }

    private static void PushDailyLootBoxNotification()
    {
        // With no stored loot time the default is now, giving a zero or negative difference and no
        // loot-box notification; e.g. a stored time 5 hours ahead schedules it in 18000 seconds.
        TimeSpan timeSpan = DateTime.Parse(ObscuredPrefs.GetString("lootDaily", DateTime.Now.ToString())).Subtract(DateTime.Now);
        double totalSecondsDif = timeSpan.TotalSeconds;
        if (totalSecondsDif > 0.0)
        {
            DailyLootBox((long)totalSecondsDif);
        }

        int enemies = LocalSaveData.instance.AsteroidRemainingCount;
        int wave = PlanetTools.WaveFromMeter((int)ObscuredPrefs.GetFloat("BestRun")) + 1;

        // Random.Range with int bounds excludes the maximum: with no enemies left the result is
        // always 0 (Daily1), otherwise 0, 1 or 2 pick Daily1, Daily2 or Daily3 with equal chance.
        int type = UnityEngine.Random.Range(0, enemies <= 0 ? 1 : 3);

        if (type > 1)
        {
            // All daily reminders use the fixed 172800-second (two-day) delay.
            Daily3(TwoDaysSecondsDuration, enemies, wave);
        }
        else if (type > 0)
        {
            Daily2(TwoDaysSecondsDuration, enemies, wave);
        }
        else
        {
            Daily1(TwoDaysSecondsDuration);
        }
    }

    public static void SetCurentId()
    {
        // E.g. a loot-box plus a daily reminder leaves _currentIdTmp at 2, so the next run cancels
        // ids 0 through 2.
        CurrentId = _currentIdTmp;
        _alreadyNotifying = false;
    }

    public static void CancelNotifications()
    {
        LocalNotification.DeleteAllNotifications();

        // The previous count is kept in _maxId before CurrentId is reset to 0.
        _maxId = CurrentId;
        CurrentId = 0;
    }

    private static void CancelNotificationsThread()
    {
        for (int i = 0; i <= _maxId; ++i)
            LocalNotification.CancelNotification(i);
    }
}




public class MainThread : MonoBehaviour
{
    public static MainThread Instance;
    public static InvokePump Pump { get; private set; }

    /// <summary>
    /// Both Call overloads silently drop the action when no MainThread has run Awake yet.
    /// </summary>
    public static void Call(Action<object> func, object obj) { if (Pump is null) { return; } Pump.BeginInvoke(() => func(obj)); }

    public static void Call(Action func) { if (Pump is null) { return; } Pump.BeginInvoke(func); }

    private void Awake()
    {
        if (Instance != null)
        {
            Debug.LogWarning("Multiple MainThread InvokePumps were added to the scene.");
            // Destroys only this duplicate component, not its GameObject.
            Destroy(this);
            return;
        }

        // Kept across scene loads so queued actions keep being pumped after a scene change.
        DontDestroyOnLoad(gameObject);
        Pump = new InvokePump();
        Instance = this;
    }

    void Update()
    {
        if (Pump is null) { return; }
        // Called from Unity's frame loop on the main thread, which gives actions passed to
        // BeginInvoke a main-thread place to run.
        Pump.Update();
    }
}
