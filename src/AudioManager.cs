using UnityEngine;

//Plays the background music and the sound effects on two audio sources
public class AudioManager : MonoBehaviour
{
    [SerializeField] private AudioSource m_backgroundAudioSource;
    [SerializeField] private AudioSource m_sfxAudioSource;
    [SerializeField] private AudioClip m_backgroundMainClip, m_loadingClip, m_winClip, m_loseClip, m_keyMasterClip, m_clawGrabClip;
    [SerializeField] private float m_reducedBackgroundVolume = 0.2f;

    private float m_backgroundVolume;
    private bool m_isMusicOn = true;

    private void Awake()
    {
        m_backgroundVolume = m_backgroundAudioSource.volume;
        m_backgroundAudioSource.loop = true;
    }

    private AudioClip GetAudioClip(Audio audio)
    {
        switch (audio)
        {
            case Audio.BackgroundMain:
                return m_backgroundMainClip;
            case Audio.Loading:
                return m_loadingClip;
            case Audio.Win:
                return m_winClip;
            case Audio.Lose:
                return m_loseClip;
            case Audio.KeyMaster:
                return m_keyMasterClip;
            case Audio.ClawGrab:
                return m_clawGrabClip;
            default:
                return null;
        }
    }

    #region Background Music

    public void SetBackgroundMusicState(bool state, bool playNow)
    {
        m_isMusicOn = state;
        m_backgroundAudioSource.mute = !state;
        if (!state)
        {
            m_backgroundAudioSource.Stop();
        }
        else if (playNow)
        {
            m_backgroundAudioSource.Play();
        }
    }

    public void ChangeBackgroundMusic(Audio audio)
    {
        m_backgroundAudioSource.clip = GetAudioClip(audio);
        PlayBackgroundMusic();
    }

    public void PlayBackgroundMusic()
    {
        if (m_isMusicOn)
        {
            m_backgroundAudioSource.Play();
        }
    }

    public void PauseBackgroundMusic()
    {
        m_backgroundAudioSource.Pause();
    }

    public void UnpauseBackgroundAudio()
    {
        if (m_isMusicOn)
        {
            m_backgroundAudioSource.UnPause();
        }
    }

    public void ReduceBGVolume()
    {
        m_backgroundAudioSource.volume = m_reducedBackgroundVolume;
    }

    public void IncreaseBGVolume()
    {
        m_backgroundAudioSource.volume = m_backgroundVolume;
    }

    #endregion Background Music

    #region Sound Effects

    public void SetSFXStatus(bool status)
    {
        m_sfxAudioSource.mute = !status;
    }

    public void ChangeSFXAudio(Audio audio, bool fadeBackgroundAudio, bool stopBackgroundAudio, bool loopState)
    {
        if (fadeBackgroundAudio)
        {
            ReduceBGVolume();
        }
        // Paused rather than stopped, so UnpauseBackgroundAudio resumes it after the effect
        if (stopBackgroundAudio)
        {
            PauseBackgroundMusic();
        }

        m_sfxAudioSource.clip = GetAudioClip(audio);
        m_sfxAudioSource.loop = loopState;
        PlaySFXMusic();
    }

    public void PlaySFXMusic()
    {
        m_sfxAudioSource.Play();
    }

    public void PauseSFXAudio()
    {
        m_sfxAudioSource.Pause();
    }

    public void UnpauseSFXAudio()
    {
        m_sfxAudioSource.UnPause();
    }

    #endregion Sound Effects
}
