using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the clips of Resources/Sounds by name, each sound on its own AudioSource, and the music on
/// another. The settings buttons switch sound and music with SoundOn/SoundOff and MusicOn/MusicOff.
/// </summary>
public class AudioManager : MonoBehaviour
{
    private bool _soundOn = true;
    private bool _musicOn = true;

    private Dictionary<string, AudioSource> _sources = new Dictionary<string, AudioSource>();
    private List<AudioSource> _asyncSources = new List<AudioSource>();
    private AudioSource _music;

    private AudioClip Clip(string name)
    {
        return Resources.Load("Sounds/" + name) as AudioClip;
    }

    public AudioSource Play(string name)
    {
        return Play(name, 1.0f, false);
    }

    /// <summary>
    /// Null while the sound is off, or when there is no such clip.
    /// </summary>
    public AudioSource Play(string name, float volume, bool loop)
    {
        if (!_soundOn) return null;

        // Each sound keeps its source, and the source keeps the clip loaded the first time.
        AudioSource source;
        if (!_sources.TryGetValue(name, out source))
        {
            AudioClip clip = Clip(name);
            if (clip == null) return null;
            source = gameObject.AddComponent<AudioSource>();
            source.clip = clip;
            _sources[name] = source;
        }
        source.volume = volume;
        source.loop = loop;
        source.Play();
        return source;
    }

    public void Stop(string name)
    {
        AudioSource source;
        if (_sources.TryGetValue(name, out source)) source.Stop();
    }

    /// <summary>
    /// A one-shot on a free source, so the same sound may overlap itself.
    /// </summary>
    public void PlayAsync(string name)
    {
        if (!_soundOn) return;
        AudioClip clip = Clip(name);
        if (clip == null) return;

        AudioSource source = _asyncSources.Find(s => !s.isPlaying);
        if (source == null)
        {
            source = gameObject.AddComponent<AudioSource>();
            _asyncSources.Add(source);
        }
        source.clip = clip;
        source.Play();
    }

    public void PlayMusicTrack(string name, float volume, bool loop)
    {
        if (_music == null) _music = gameObject.AddComponent<AudioSource>();
        _music.clip = Clip(name);
        _music.volume = volume;
        _music.loop = loop;
        if (_musicOn && _music.clip != null) _music.Play();
    }

    public void SoundOn()
    {
        _soundOn = true;
    }

    public void SoundOff()
    {
        _soundOn = false;
        foreach (var source in _sources.Values) source.Stop();
    }

    public void MusicOn()
    {
        _musicOn = true;
        if (_music != null && _music.clip != null) _music.Play();
    }

    public void MusicOff()
    {
        _musicOn = false;
        if (_music != null) _music.Stop();
    }
}
