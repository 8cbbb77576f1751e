using System.Collections;
using UnityEngine;

/* @desc Singleton component for playing music and sfx through the applications as well as handle cross fading in between
 */
public class AudioManager : MonoBehaviour
{
    [Header("Audio sources")]
    public AudioSource _bgmSource;                  // Main background music source
    public AudioSource _ambientBgmSource;           // Secondary background music source
    public AudioSource _crossfadeBGM;               // Crossfade background music source
    public AudioSource _sfxSource;                  // SFX source

    public float _globalSfxVolume = 1f;             // Volume of sfx sources (default unit volume)
    public float _globalMusicVolume = 1f;           // Volume of music sources (default unit volume)
    public float _clickVolume = 0.2f;

    public static float GLOBAL_MUSIC_VOL_SCALER = 0.065f;

    public string SFX_KEY = "SfxVol";
    public string MUSIC_KEY = "MusicVol";

    [Header("Audio clips")]
    public AudioClip _titleSfx;
    public AudioClip _gameStartSfx;
    public AudioClip _loseSfx;
    public AudioClip _winSfx;
    public AudioClip _restartSfx;

    public AudioClip _titleMusic;
    public AudioClip _gameMusic;
    public AudioClip _ambientSound;

    public AudioClip _winMusic;
    public AudioClip _loseMusic;

    public AudioClip[] _uiClickSfx;
    public AudioClip[] _uiTransition;

    public bool _mute;

    public static AudioManager Instance { get; protected set; }

    protected void Awake()
    {
        // Only the first instance survives, and a duplicate destroys itself before it can
        // register.
        if (Instance != null)
        {
            Destroy(gameObject);
            return;
        }

        Instance = this;

        // The object is detached first because DontDestroyOnLoad only applies to root objects.
        transform.parent = null;
        DontDestroyOnLoad(gameObject);
    }

    // @desc Restore settings
    protected void Start()
    {
        RestoreAudioSettings();
    }

    // @desc Toggle mute
    public void ToggleMute()
    {
        _mute = !_mute;

        // Disabling the sources silences audio that is already playing. PlayOneShot and
        // PlayAmbient also skip new clips while muted.
        _bgmSource.enabled = !_mute;
        _ambientBgmSource.enabled = !_mute;
        _crossfadeBGM.enabled = !_mute;
        _sfxSource.enabled = !_mute;
    }

    // @desc Play an sfx
    public void PlayOneShot(AudioClip clip, float volume = 1f)
    {
        if (_mute || clip == null)
        {
            return;
        }

        _sfxSource.PlayOneShot(clip, volume * _globalSfxVolume);
    }

    // @desc Play an ambient clip to ambient audio source
    public void PlayAmbient(AudioClip clip, float volume = 0.1f)
    {
        if (_mute)
        {
            return;
        }

        if (clip == null)
        {
            clip = _ambientSound;
            if (clip == null)
            {
                return;
            }
        }
        // Play scales the ambient volume by the sfx setting, not the music setting.
        Play(_ambientBgmSource, clip, volume);
    }

    // @desc Play an sfx
    public void PlayOneShot(AudioClip[] clips, float volume = 1f)
    {
        if (clips == null || clips.Length == 0)
        {
            return;
        }

        // The int overload of Random.Range excludes the maximum, so every index from 0 to Length-1
        // can be picked.
        PlayOneShot(clips[Random.Range(0, clips.Length)], volume);
    }

    // @desc play music and sfx for title state
    public void PlayTitle(float volume = 1f)
    {
        PlayOneShot(_titleSfx, volume);
        _ambientBgmSource.Stop();
        CrossFadeMusic(_titleMusic);
    }

    // @desc play music and sfx for game start state
    public void PlayGameStart(float volume = 1f)
    {
        PlayOneShot(_gameStartSfx, volume);
        PlayAmbient(_ambientSound);
        CrossFadeMusic(_gameMusic);
    }

    // @desc play music and sfx for win state
    public void PlayWin(float volume = 1f)
    {
        PlayOneShot(_winSfx, volume);
        CrossFadeMusic(_winMusic);
    }

    // @desc play music and sfx for lost state
    public void PlayLose(float volume = 1f)
    {
        PlayOneShot(_loseSfx, volume);
        CrossFadeMusic(_loseMusic);
    }

    // @desc Play restart state and unpause music
    public void PlayRestart(float volume = 0.5f)
    {
        _sfxSource.Stop();
        PlayOneShot(_restartSfx, volume);
        _bgmSource.UnPause();
    }

    // @desc Play UI click SFX
    public void PlayUIClick()
    {
        PlayOneShot(_uiClickSfx, _clickVolume);
    }

    // @desc Play UI transition SFX
    public void PlayUITransition(float volume = 0.5f)
    {
        PlayOneShot(_uiTransition, volume);
    }

    // @desc Crossfade background music into another song
    public void CrossFadeMusic(AudioClip music, float volume = 1f, float time = 1)
    {
        // Requesting the song already playing does nothing, which avoids restarting it. A null
        // clip still fades the music out.
        if (_bgmSource.clip == music)
        {
            return;
        }

        StartCoroutine(HandleCrossFadeMusic(music, volume, time));
    }

    /// <summary>
    /// The new source starts at 0 volume and the old one fades to 0 over time seconds, then the two
    /// sources swap roles. Two overlapping fades can interleave the swap.
    /// </summary>
    protected IEnumerator HandleCrossFadeMusic(AudioClip music, float volume, float time)
    {
        // Elapsed fade time
        float timer = 0;

        // Crossfade volumes from old to new background music then swap music sources
        Play(_crossfadeBGM, music, 0); // Start off with 0 volume
        float startVol = _bgmSource.volume;

        // If time is 0 or less the loop never runs and the swap happens immediately at 0 volume.
        while (timer < time)
        {
            timer += Time.deltaTime;
            float s = Mathf.Clamp01(timer / time);

            _bgmSource.volume = Mathf.Lerp(startVol, 0, s);
            // The target volume is volume * music setting * 0.065, so 1 * 1 * 0.065 = 0.065.
            _crossfadeBGM.volume = Mathf.Lerp(0, volume * _globalMusicVolume * GLOBAL_MUSIC_VOL_SCALER, s);

            yield return new WaitForEndOfFrame();
        }

        // Swap
        _bgmSource.Stop();

        AudioSource temp = _crossfadeBGM;
        _crossfadeBGM = _bgmSource;
        _bgmSource = temp;
    }

    // @desc Play a clip on the given audio source, or pause it if no clip is given
    public void Play(AudioSource targetSource, AudioClip clip = null, float volume = 1f)
    {
        if (clip == null)
        {
            // A null clip pauses the source, so a crossfade to null fades the old song out over a
            // paused source.
            targetSource.Pause();
        }
        else
        {
            // Play new music
            targetSource.volume = volume * _globalSfxVolume;
            targetSource.clip = clip;
            targetSource.Play();
        }
    }

    public void RestoreAudioSettings()
    {
        // Missing keys default to full volume, 1.
        _globalSfxVolume = PlayerPrefs.GetFloat(SFX_KEY, 1f);
        _globalMusicVolume = PlayerPrefs.GetFloat(MUSIC_KEY, 1f);
    }

    public void SaveAudioSettings()
    {
        // This applies the music volume to the current bgm source right away. Save is not called
        // here, so persistence relies on PlayerPrefs writing on quit.
        _bgmSource.volume = _globalMusicVolume * GLOBAL_MUSIC_VOL_SCALER;
        PlayerPrefs.SetFloat(SFX_KEY, _globalSfxVolume);
        PlayerPrefs.SetFloat(MUSIC_KEY, _globalMusicVolume);
    }
}
