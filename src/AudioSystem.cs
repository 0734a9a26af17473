/*
 * Plays sound through one AudioSystem kept in a static field. Awake registers the instance and
 * mutes every AudioSource to match the user's setting, and Start loops the Music clip. The static
 * helpers look up clips by name in the game data's AudioDB. ToggleMute flips the saved flag,
 * applies it to every source and announces the change.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using static Obdevel.Game;

public class AudioMuteEvent
{
    public AudioMuteEvent()
    {
    }
}

[Serializable]
public class AudioData
{
    public string m_name;
    public AudioClip m_clip;
}

public class AudioDB : ScriptableObject
{
    public List<AudioData> m_sounds;

    public AudioClip Get(string p_name)
    {
        AudioData data = m_sounds.Find(d => d.m_name == p_name);
        // An unknown name gives null, which PlaySFX skips.
        return data != null ? data.m_clip : null;
    }
}

public class AudioSystem : MonoBehaviour
{
    private static AudioSystem _instance;

    public AudioSource m_sfxSource;
    public AudioSource m_musicSource;

    void Awake()
    {
        _instance = this;
        ApplyMute();
    }

    void Start()
    {
        PlaySFXLoop("Music", m_musicSource);
    }

    // Stands for the mixer snapshot that muffles the music under the game-over screen.
    public static void EnableMixer(bool p_enable)
    {
        if (_instance != null)
        {
            // Music drops to 0.3 while enabled and returns to full volume otherwise.
            _instance.m_musicSource.volume = p_enable ? 0.3f : 1f;
        }
    }

    public static void PlaySFX(string p_name)
    {
        // Nothing plays before an instance has woken or while muted.
        if (_instance != null && !User.m_mute)
        {
            AudioClip clip = Data.m_audioDB.Get(p_name);
            if (clip != null)
            {
                _instance.m_sfxSource.PlayOneShot(clip);
            }
        }
    }

    public static void PlaySFXLoop(string p_name, AudioSource p_source)
    {
        p_source.clip = Data.m_audioDB.Get(p_name);
        p_source.loop = true;
        p_source.mute = User.m_mute;
        p_source.Play();
    }

    public void ToggleMute()
    {
        User.m_mute = !User.m_mute;
        ApplyMute();
        NotificationSystem.Publish(new AudioMuteEvent());
    }

    void ApplyMute()
    {
        foreach (AudioSource source in FindObjectsOfType<AudioSource>())
        {
            source.mute = User.m_mute;
        }
    }
}
