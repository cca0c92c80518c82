/*
 * At startup, stores the app version in obscured prefs if it differs from the stored one. It then
 * loads audio preferences and, after a short delay, the splash screen scene.
 */
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.SceneManagement;

public class InitialSettings : MonoBehaviour
{
    public string SceneName;

    void Start()
    {
        if (ObscuredPrefs.GetString ("Version", "0") != Application.version) {
			ObscuredPrefs.SetString ("Version", Application.version);
		}
        AudioSaveManager.LoadAudioPreferences();
        StartCoroutine(Load());
    }

    IEnumerator Load()
    {
        // Real-time wait, so it is not affected by the time scale.
        yield return new WaitForSecondsRealtime(0.2f);
        SceneManager.LoadScene("SplashScreen");
    }
}
