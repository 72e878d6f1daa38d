/*
 * Plays background music and two one-shot effects through three assigned AudioSources, all gated
 * by soundOn. OnEnable reads the saved sound setting before Start runs, and Start then starts or
 * stops the music to match. TriggerSound only flips the flag, and the change takes effect on the
 * next Play call.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

public class SoundManager : MonoBehaviour
{
    public static SoundManager Instance { get; private set; }
    public bool soundOn;

    public AudioSource backgroundAudioSource;
    public AudioSource unlockAudioSource;
    public AudioSource buySoundAudioSource;

    private void Awake()
    {
        if (Instance != null)
        {
            Destroy(gameObject);
        }
        else
        {
            Instance = this;
        }
    }

    public void Start()
    {
        if (!soundOn)
        {
            backgroundAudioSource.Stop();
        }
        else
        {
            backgroundAudioSource.Play();
        }
    }

    private void OnEnable()
    {
        // PlayerPrefs.GetInt returns 0 for a missing key, so sound is on unless "soundStatus"
        // holds some other value.
        if (PlayerPrefs.GetInt("soundStatus") == 0)
        {
            soundOn = true;
            PlayBackgroundSound();
        }
        else
        {
            soundOn = false;
        }
    }

    public void PlayBackgroundSound()
    {
        // When sound is off, each Play method stops its source instead of playing.
        if (!soundOn)
        {
            backgroundAudioSource.Stop();
        }
        else if (!backgroundAudioSource.isPlaying)
        {
            backgroundAudioSource.Play();
            backgroundAudioSource.loop = true;
        }
    }

    public void PlayUnlockSound()
    {
        if (!soundOn)
        {
            unlockAudioSource.Stop();
        }
        else
        {
            unlockAudioSource.PlayOneShot(unlockAudioSource.GetComponent<AudioSource>().clip);
        }
    }

    public void PlayBuySound()
    {
        if (!soundOn)
        {
            buySoundAudioSource.Stop();
        }
        else if (!buySoundAudioSource.isPlaying)
        {
            buySoundAudioSource.PlayOneShot(buySoundAudioSource.GetComponent<AudioSource>().clip);
        }
    }

    /// <summary>
    /// Flips soundOn without touching playback or PlayerPrefs.
    /// </summary>
    public void TriggerSound()
    {
        if (soundOn)
        {
            soundOn = false;
        }
        else
        {
            soundOn = true;
        }
    }
}
