/*
 * Keeps the sound-effect and music on/off settings in PlayerPrefs and in static flags, and applies
 * them by muting the matching FMOD buses. LoadAudioPreferences reads both keys and sets both
 * buses; each Save method updates one flag, its key and its bus together, while MuteMusic only
 * touches the bus.
 */
using FMODUnity;
using UnityEngine;
using FMOD.Studio;
using Debug = UnityEngine.Debug;


public class AudioSaveManager : MonoBehaviour
{
    public static bool s_SoundEnable;
    public static bool s_musicEnable;

    public static void LoadAudioPreferences()
    {
        try
        {
            // A missing key reads as 1, so both channels start enabled; any stored positive value
            // counts as on, and the bus is muted when the flag is off.
            s_SoundEnable = PlayerPrefs.GetInt("Sound", 1) > 0.5f;
            var SoundBus = RuntimeManager.GetBus("bus:/SOUND_DESIGN" );
            if (SoundBus.isValid())
            {
                
                SoundBus.setMute(!s_SoundEnable);
            }
        }
        catch (FMODUnity.BusNotFoundException e)
        {
            Debug.Log(e);
        }

        // Each bus has its own try block, so a missing sound bus still lets the music setting
        // load.
        try
        {
            s_musicEnable = PlayerPrefs.GetInt("Music", 1) > 0.5f;
            var MusicBus = RuntimeManager.GetBus("bus:/MUSIC");
            if(MusicBus.isValid())
            {
                MusicBus.setMute(!s_musicEnable);
            }
        }
        catch (FMODUnity.BusNotFoundException e)
        {
            Debug.Log(e);
        }
    }

    public static void SaveSoundPreference(bool enable)
    {
        s_SoundEnable = enable;
        PlayerPrefs.SetInt("Sound", s_SoundEnable?1:0);

        try
        {
            var SoundBus = RuntimeManager.GetBus("bus:/SOUND_DESIGN");
            if(SoundBus.isValid())
            {
                SoundBus.setMute(!s_SoundEnable);
            }
        }
        catch (FMODUnity.BusNotFoundException e)
        {
            Debug.Log(e);
        }
    }

    public static void SaveMusicPreference(bool enable)
    {
        s_musicEnable = enable;
        PlayerPrefs.SetInt("Music", s_musicEnable ? 1 : 0);

        try
        {
            var MusicBus = RuntimeManager.GetBus("bus:/MUSIC");
            if(MusicBus.isValid())
            {
                MusicBus.setMute(!s_musicEnable);
            }
        }
        catch (FMODUnity.BusNotFoundException e)
        {
            Debug.Log(e);
        }
    }

    /// <summary>
    /// Silences the music bus without changing s_musicEnable or the saved key, so a later
    /// LoadAudioPreferences or SaveMusicPreference restores the saved state.
    /// </summary>
    public static void MuteMusic()
    {
        var MusicBus = RuntimeManager.GetBus("bus:/MUSIC");
        if (MusicBus.isValid())
        {
            MusicBus.setMute(true);
        }
    }
}
