/*
 * Keeps one persistent player for sound effects and looping background music. Effects are looked
 * up by clip name and played one-shot on a single source. Music alternates between two sources.
 * goalTime holds the DSP time at which the current clip ends, and Update schedules the next copy
 * on the idle source a second before that, so the track loops without gaps until StopBGM clears
 * the clip. _bgmAudioSourceToggle names the source to use next.
 */
using System.Collections.Generic;
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    public static AudioManager Instance {get; private set;}

    [SerializeField] private AudioSource _sfxAudioSource;
    [SerializeField] private AudioSource[] _bgmAudioSource;
    [SerializeField] private int _bgmAudioSourceToggle;
    [SerializeField] private List<AudioClip> _sfxAudioClips = new List<AudioClip>();
    [SerializeField] private List<AudioClip> _bgmAudioClips = new List<AudioClip>();

    private double musicDuration;
    private double goalTime;
    private AudioClip _bgmCurrentClip;

    /// <summary>
    /// Only the first instance is kept across scene loads; a later copy destroys its own game
    /// object but still runs the goalTime line below.
    /// </summary>
    private void Awake() {
        if(Instance == null) {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else {
            Destroy(gameObject);
        }

        // Starting goalTime at the current DSP clock means a clip set by PlayBGM is scheduled on
        // the next Update.
        goalTime = AudioSettings.dspTime;
    }
    public void PlaySFX(string clipName)
    {
        // FindIndex gives -1 when no clip has that name, and indexing the list with -1 throws.
        int audioIndex = _sfxAudioClips.FindIndex(i => i.name == clipName);
        // Pitch is reset because the overload below leaves the shared source at whatever pitch it
        // was given.
        _sfxAudioSource.pitch = 1;
        _sfxAudioSource.PlayOneShot(_sfxAudioClips[audioIndex]);
    }

    public void PlaySFX(string clipName, float pitch)
    {
        int audioIndex = _sfxAudioClips.FindIndex(i => i.name == clipName);
        _sfxAudioSource.pitch = pitch;
        _sfxAudioSource.PlayOneShot(_sfxAudioClips[audioIndex]);
    }

    public void PlayOverrideBGM(string clipName) {

        // Stops the other source, which may hold a loop already scheduled by PlayScheduledClip.
        _bgmAudioSource[1 - _bgmAudioSourceToggle].Stop();

        int audioIndex = _bgmAudioClips.FindIndex(i => i.name == clipName);
        _bgmCurrentClip = _bgmAudioClips[audioIndex];

        _bgmAudioSource[_bgmAudioSourceToggle].clip = _bgmCurrentClip;
        _bgmAudioSource[_bgmAudioSourceToggle].Play();

        // Clip length in seconds, e.g. 441000 samples at 44100 Hz gives 10 s, so goalTime marks
        // when this clip ends.
        musicDuration = (double)_bgmCurrentClip.samples / _bgmCurrentClip.frequency;
        goalTime = AudioSettings.dspTime + musicDuration;

        _bgmAudioSourceToggle = 1 - _bgmAudioSourceToggle;
    }

    public void StopBGM() {
        // Stops the playing and the queued source, and clears the clip so Update queues no loop.
        foreach(AudioSource abgm in _bgmAudioSource) {
            abgm.Stop();
        }
        _bgmCurrentClip = null;
    }

    /// <summary>
    /// Only sets the clip; it starts when Update schedules it at goalTime, so it follows whatever
    /// loop is already queued.
    /// </summary>
    public void PlayBGM(string clipName) {
        int audioIndex = _bgmAudioClips.FindIndex(i => i.name == clipName);
        _bgmCurrentClip = _bgmAudioClips[audioIndex];
    }

    private void Update()
    {
        if (_bgmCurrentClip == null)
            return;

        // With goalTime 30.0, scheduling happens on the first frame after DSP time 29.0, one
        // second ahead of the boundary.
        if (AudioSettings.dspTime > goalTime - 1)
            PlayScheduledClip();
    }

    private void PlayScheduledClip() {
        _bgmAudioSource[_bgmAudioSourceToggle].clip = _bgmCurrentClip;
        _bgmAudioSource[_bgmAudioSourceToggle].PlayScheduled(goalTime);

        musicDuration = (double)_bgmCurrentClip.samples / _bgmCurrentClip.frequency;
        // Advancing from the previous goal rather than from the clock keeps the loops back to back
        // without drift.
        goalTime += musicDuration;

        _bgmAudioSourceToggle = 1 - _bgmAudioSourceToggle;
    }

    public bool ShouldEnququeBGM() {
        // A two-second window, wider than Update's one second, so this turns true before the next
        // loop is scheduled.
        return AudioSettings.dspTime > goalTime - 2;
    }

    public string GetCurrentBGMClipName() {
        return _bgmCurrentClip.name;
    }

    public void SetSFXVolume(float volume) {
        _sfxAudioSource.volume = volume;
    }

    public void SetBGMVolume(float volume) {
        foreach(AudioSource abgm in _bgmAudioSource) {
            abgm.volume = volume;
        }
    }

    public float GetSFXVolume() {
        return _sfxAudioSource.volume;
    }

    public float GetBGMVolume() {
        // Reads only the first source; SetBGMVolume sets both sources to the same value.
        return _bgmAudioSource[0].volume;
    }
}
