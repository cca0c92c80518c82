/*
 * Mirrors a stored music or sound preference onto a UI toggle and writes it back when clicked; a
 * checked toggle means the channel is off.
 */
using UnityEngine;
using UnityEngine.UI;

public class AudioButtonControler : MonoBehaviour
{
    public AudioButtonType AudioControl;
    public Toggle Toggle;

    public void Awake()
    {
        // Preferences are loaded first so the static flags read below hold the saved values.
        AudioSaveManager.LoadAudioPreferences();
        switch (AudioControl)
        {
            case AudioButtonType.MUSIC:
                Toggle.isOn = !AudioSaveManager.s_musicEnable;
                break;
            case AudioButtonType.SOUNDS:
                Toggle.isOn = !AudioSaveManager.s_SoundEnable;
                break;
            default:
                break;
        }
    }

    public void OnClic()
    {
        switch (AudioControl)
        {
            case AudioButtonType.MUSIC:
                // Saving the negation keeps the toggle's checked state meaning muted.
                AudioSaveManager.SaveMusicPreference(!Toggle.isOn);
                break;
            case AudioButtonType.SOUNDS:
                AudioSaveManager.SaveSoundPreference(!Toggle.isOn);
                break;
            default:
                break;
        }
    }
}
