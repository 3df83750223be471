using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays clips by name: one-shots through one shared source, each loop through a source of its own.
/// </summary>
public class SoundManager : MonoBehaviour
{
    [Serializable]
    public class Sound
    {
        public string name;
        public AudioClip clip;
    }

    public static SoundManager Instance;

    [SerializeField] private List<Sound> sounds = new List<Sound>();
    private AudioSource oneShotSource;
    private readonly Dictionary<AudioClip, AudioSource> loopSources = new Dictionary<AudioClip, AudioSource>();

    private void Awake()
    {
        Instance = this;
        oneShotSource = gameObject.AddComponent<AudioSource>();
    }

    public void PlaySFXOneShot(string name, bool spatial = false, Vector3 position = default)
    {
        Sound sound = FindSound(name);
        if (sound == null)
        {
            return;
        }

        if (spatial)
        {
            AudioSource.PlayClipAtPoint(sound.clip, position);
        }
        else
        {
            oneShotSource.PlayOneShot(sound.clip);
        }
    }

    public void PlaySFXLoop(string name)
    {
        Sound sound = FindSound(name);
        if (sound != null)
        {
            PlaySFXLoop(sound.clip, 1f);
        }
    }

    public void PlaySFXLoop(AudioClip clip, float volume)
    {
        if (!loopSources.TryGetValue(clip, out AudioSource source))
        {
            source = gameObject.AddComponent<AudioSource>();
            loopSources[clip] = source;
        }
        source.clip = clip;
        source.loop = true;
        source.volume = volume;
        source.Play();
    }

    public void StopSFXLoop(string name)
    {
        Sound sound = FindSound(name);
        if (sound != null)
        {
            StopSFXLoop(sound.clip);
        }
    }

    public void StopSFXLoop(AudioClip clip)
    {
        if (loopSources.TryGetValue(clip, out AudioSource source))
        {
            source.Stop();
        }
    }

    private Sound FindSound(string name)
    {
        Sound sound = sounds.Find(s => s.name == name);
        if (sound == null)
        {
            Debug.LogWarning("SoundManager: no sound named " + name);
        }
        return sound;
    }
}
