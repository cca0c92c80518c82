/*
 * Plays one FMOD music event at a time through a persistent, lazily created instance. It remembers
 * the event path so that asking for the same track again does not restart it.
 */
using UnityEngine;
using FMOD;
using FMOD.Studio;

public class AudioControler : MonoBehaviour  
{
    public static AudioControler instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = Resources.Load<AudioControler>("Audio/AudioManager");
                m_instance = Instantiate(m_instance);
                DontDestroyOnLoad(m_instance.gameObject);
            }
            return m_instance;
        }
    }
    private static AudioControler m_instance;

    private EventInstance m_curentMusic;
    private EventInstance m_curenAmbiance;
    private string m_musicName;

    void Awake()
    {
        DontDestroyOnLoad(this.gameObject);
    }
    
    public void PlayMusic(string Music, int timeCode = 0)
    {
        // If the instance is still valid and has the same path, the method returns early and the
        // track keeps playing. A different path fades the old track out and releases it before the new one starts.
        if(m_curentMusic.isValid())  
        {
            if(string.Compare(this.m_musicName, Music) == 0)
            {
                return;
            }    
            m_curentMusic.stop(STOP_MODE.ALLOWFADEOUT);
            m_curentMusic.release();
        }
        this.m_musicName = Music;
        m_curentMusic = FMODUnity.RuntimeManager.CreateInstance(Music);
        m_curentMusic.start();
    }

    public void StopMusic()
    {
        m_curentMusic.stop(STOP_MODE.ALLOWFADEOUT);
        this.m_musicName = string.Empty;
    }

    /// <summary>
    /// Sets the current music event's "Music_lvl" parameter to the given value.
    /// </summary>
    public void SetProgression(float progression)
    {
        m_curentMusic.setParameterValue("Music_lvl", progression);
    }
}
