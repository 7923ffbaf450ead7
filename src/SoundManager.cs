/*
 * A persistent audio player that maps names to clips and plays them through a pool of AudioSources
 * on its own object. Awake keeps the first instance, builds the name table and adds
 * _amountAudioSources sources. Looping sources count as music, and other sources play short
 * effects. The saved SoundState and MusicState flags gate playback: effects are skipped when sound
 * is off, while music still starts but is paused at once so UnPause can resume it. ChangeMusic
 * runs one fade coroutine at a time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// A name and clip pair set in the inspector; NameAudio is the key used by the play calls.
/// </summary>
[System.Serializable]
public class AudioFile
{
    public string NameAudio;
    public AudioClip AudioClip;
}

[RequireComponent(typeof(AudioSource))]
public class SoundManager : SingletonAsComponent<SoundManager>
{

    [SerializeField] 
    private AudioFile[] _audioDatabase;
    [SerializeField]
    private AudioFile[] _audioForMonsters;
    /// <summary>
    /// The number of sources created in Awake. PlaySound adds one more each time it finds none
    /// free.
    /// </summary>
    [SerializeField] private int _amountAudioSources = 10;
    private List<AudioSource> _audioSources = new List<AudioSource>();
    
    private Dictionary<string, AudioClip> _soundBase = new Dictionary<string, AudioClip>();
    private Coroutine _swichMusic;

    /// <summary>
    /// This is its own static field, separate from the base class lookup. SoundManager.Instance is
    /// null until an Awake has run.
    /// </summary>
    public static SoundManager Instance;
    
    public void Awake()
    {
        if (Instance != null)
        {
            Destroy(gameObject);
            return;
        }
        
        Instance = this;
        DontDestroyOnLoad(gameObject);
        
        foreach (var file in _audioDatabase)
        {
            // Dictionary.Add throws on a repeated NameAudio, so names in _audioDatabase must be
            // unique.
            _soundBase.Add(file.NameAudio, file.AudioClip);
        }

        for (int i = 0; i < _amountAudioSources; i++)
        {
            _audioSources.Add(gameObject.AddComponent<AudioSource>());
        }
    }

    public AudioFile[] GetAudioForMonsters()
    {
        return _audioForMonsters;
    }
    
    public float GetSoundLength(string nameAudio)
    {
        // An unknown name throws KeyNotFoundException. The same holds for PlayMusic, ShortSound
        // and ChangeMusic.
        return _soundBase[nameAudio].length;
    }

    public bool IsMusicPlaying()
    {
        // Music counts as playing only if a source is playing with loop on; a paused music source
        // does not count.
        return _audioSources.FirstOrDefault(a => a.isPlaying && a.loop) != null;
    }
    
    public void PlayMusic(string nameAudio, float volume = 1)
    {
        var audioClip = _soundBase[nameAudio];
        PlaySound(audioClip, true, 1, volume);
    }

    public void PlaySound(string nameAudio, float pitch = 1)
    {
        AudioClip audioClip;
        // An unknown name is logged and the exception is rethrown, so the caller still fails.
        try{
             audioClip = _soundBase[nameAudio];
        }catch(Exception ex){
            Debug.LogError($"Аудо клип {nameAudio} отсутствует в SoundManager");
            Console.WriteLine(ex);
            throw;
        }
        
        PlaySound(audioClip, false, pitch);
    }
    public void PlaySound(AudioClip audioClip, bool isLoop = false, float pitch = 1, float volume = 1)
    {
        // Effects are dropped when SoundState is not 1. Music ignores this flag.
        if (!isLoop && PlayerPrefs.GetInt("SoundState", 1) != 1) return;
        
        // Only sources that are neither playing nor looping are free, so a paused music source is
        // not reused for an effect.
        AudioSource audioSource = _audioSources.FirstOrDefault(a => !a.isPlaying && !a.loop);
        // When no source is free, one is added for later calls, but this clip is not played.
        if (!audioSource)
        {
            _audioSources.Add(gameObject.AddComponent<AudioSource>());
            Debug.LogError("---AudioSources недостаточно! Добавь еще!!!");
        }
        else
        {
            audioSource.clip = audioClip;
            audioSource.loop = isLoop;
            audioSource.pitch = pitch;
            audioSource.volume = volume;
            audioSource.Play();
        }
                
        // Runs after Play, so music starts paused. Pause pauses every playing looping source.
        if(isLoop && PlayerPrefs.GetInt("MusicState", 1) != 1) Pause();
    }

    public void ShortSound(string nameAudio)
    {
        var audioClip = _soundBase[nameAudio];
        PlaySound(audioClip);
    }

    public void StopSound()
    {
        foreach (var audioSource in _audioSources)
        {
            if (audioSource.isPlaying)
            {
                audioSource.Stop();
            }

            // Clearing loop makes the music sources free for PlaySound again.
            audioSource.loop = false;

        }
    }

    public void Pause()
    {
        foreach (AudioSource a in _audioSources)
        {
            if (a.isPlaying && a.loop) a.Pause();
        }
    }
    public void UnPause()
    {
        foreach (AudioSource a in _audioSources)
        {
            a.UnPause();
        }
    }

    public void ChangeMusic(string nameNewClip)
    {
        // Fades the current music source if there is one, otherwise takes the first idle source,
        // or a new one when none is idle.
        AudioSource audioSource = _audioSources.FirstOrDefault(a => a.loop && a.isPlaying) ;

        if (!audioSource)
        {
            audioSource = _audioSources.FirstOrDefault(a => !a.isPlaying);
            if (!audioSource)
            {
                audioSource = gameObject.AddComponent<AudioSource>();
                _audioSources.Add(audioSource);
            }
        }
        
        var newAudioClip = _soundBase[nameNewClip];
        // Stopping the previous fade lets a new change take over mid-fade, starting from the
        // source's current volume.
        if (_swichMusic != null)
        {
            StopCoroutine(_swichMusic);
        }
        _swichMusic = StartCoroutine(SwichMusic(newAudioClip, audioSource));
    }

    private IEnumerator SwichMusic(AudioClip newClip, AudioSource audioSource)
    {
        float volume = audioSource.volume;

        // Volume drops by deltaTime each step, so a fade from 1.0 to 0.1 takes roughly 0.9
        // seconds. A start at or below 0.1 switches at once.
        while (volume > 0.1f)
        {
            volume -= Time.deltaTime;
            audioSource.volume = volume;
            yield return new WaitForSeconds(Time.deltaTime);
        }

        audioSource.clip = newClip;
        audioSource.loop = true;
        audioSource.Play();
        // As in PlaySound, music switched off starts paused, so UnPause can resume it later.
        if (PlayerPrefs.GetInt("MusicState", 1) != 1) audioSource.Pause();
        
        // Fades back up until the volume passes 0.9, not to 1.
        while (volume < 0.9f)
        {
            volume += Time.deltaTime;
            audioSource.volume = volume;
            yield return new WaitForSeconds(Time.deltaTime);
        }
        
        StopCoroutine(_swichMusic);
    }
}
