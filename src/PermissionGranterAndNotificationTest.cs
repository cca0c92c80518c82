/*
 * Test behaviour whose UI buttons request the microphone permission and push or cancel the
 * scheduled notifications, reporting each step in StatusText.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using Debug = UnityEngine.Debug;
using ObscuredPrefs = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs;
using UnityEngine.UI;

public class PermissionGranterAndNotificationTest : MonoBehaviour
{
    public Text StatusText;
    // Use this for initialization
    void Start()
    {
        // Turns every notification setting on, so a push from this screen is never skipped because
        // of a disabled setting.
        NotificationManager.PushAllowed = true;
        NotificationManager.NotificationEnabled = true;
        NotificationManager.SoundEnabled = true;
        NotificationManager.VibrationEnabled = true;
    }

    public void GrantAudioPermission()
    {
        // OnYes is passed so that its method name and this GameObject's name identify the
        // callback, so renaming either breaks the reply.
        PermissionGranter.GrantPermission(gameObject, OnYes, PermissionGranter.RecordAudio, "We need Audio", " Please accept, we don't want to spy your conversations or ... other things !");
    }



    public void PushNotif()
    {
        NotificationManager.CalculateAndPushNotifications();
        StatusText.text = "Notif Pushed";
    }

    public void CancelNotif()
    {
        StatusText.text = "Cancel notif ";
        NotificationManager.CancelNotifications();
    }

    void OnYes(string s)
    {
        StatusText.text = "Permission granted !\n" + s;
    }
}
