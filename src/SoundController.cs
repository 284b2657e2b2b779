/*
 * Plays the game's music and sound effects and persists the on/off settings in PlayerPrefs under
 * "Sound" and "Music". Effects play as one-shots on engineSound, which also carries the engine
 * loop. Music plays on this object's own AudioSource. Start plays the menu music and then loads
 * the saved settings, stopping sources and dimming UIController buttons for whatever is off.
 * SetSound and SetMusic toggle and save the settings. SetWaitSound suppresses one-shot effects for
 * one second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SoundController : MonoBehaviour
{
    public static SoundController instance;

    public bool soundEnabled;
    public bool musicEnabled;

    /// <summary>
    /// While true, every PlaySound variant returns without playing.
    /// </summary>
    public bool wait;

    public AudioSource engineSound;

    [Header("Music")]
    public AudioClip menuMusic;
    public AudioClip gameMusic;

    [Header("Sounds")]
    public AudioClip crashSound;
    public AudioClip[] crashCarSound;
    public AudioClip explodeSound;
    public AudioClip buySound;
    public AudioClip droppingSound;
    public AudioClip freeCarSound;
    public AudioClip resultCarSound;
    public AudioClip winSound;
    public AudioClip slamaSound;
    public AudioClip drevoSound;
    public AudioClip hardObstSound;


    /// <summary>
    /// If an instance already exists, this copy only logs and returns.
    /// </summary>
    void Awake()
    {
        if(instance != null)
        {
            Debug.Log("instance CarsController used");
            return;
        }

        instance = this;
    }
    private void Start()
    {
        // PlayMenuMusic runs before the saved settings are read, so it uses the current field
        // value. LoadMusic then stops the source if the stored setting is off.
        PlayMenuMusic();
        LoadMusic();
    }

    public void PlayDroppingSound()
    {
        PlaySound(droppingSound);
    }
    public void PlayHardObstSound()
    {
        PlaySound(hardObstSound);
    }
    public void PlayResultCarSound()
    {
        PlaySound(resultCarSound);
    }
    public void PlaySlamaSound()
    {
        PlaySound(slamaSound);
    }
    public void PlayDrevoSound()
    {
        PlaySound(drevoSound);
    }

    private void LoadMusic()
    {
        // A missing key defaults to 1, so sound and music start on; any positive stored value
        // counts as on.
        soundEnabled = (PlayerPrefs.GetInt("Sound", 1) > 0);
        musicEnabled = (PlayerPrefs.GetInt("Music", 1) > 0);

        if (!soundEnabled)
        {
            engineSound.Stop();
            UIController.instance.SetSoundButton();
        }
        if (!musicEnabled)
        {
            GetComponent<AudioSource>().Stop();
            UIController.instance.SetMusicButton();
        }

    }

    public void PlayCrashSound()
    {
        PlaySound(crashSound);
    }

    public void PlayExplodeSound()
    {
        PlaySound(explodeSound);
    }
    public void PlayCrashCarSound()
    {
        PlaySound(crashCarSound);
    }

    /// <summary>
    /// The clip is assigned even when music is off, so a later SetMusic toggle resumes this clip.
    /// </summary>
    public void PlayMusic(AudioClip clip)
    {
        GetComponent<AudioSource>().clip = clip;
        if (musicEnabled)
            GetComponent<AudioSource>().Play();
        else GetComponent<AudioSource>().Stop();
    }

    public void PlayBuySound()
    {
        PlaySound(buySound);
    }
    public void PlayFreeCarSound()
    {
        PlaySound(freeCarSound);
    }

    public void PlayWinSound()
    {
        PlaySoundOnMusic(winSound);
    }

    public void PlaySound(AudioClip clip)
    {
        if (wait)
            return;

        if (soundEnabled)
            engineSound.PlayOneShot(clip);
    }
    /// <summary>
    /// Plays on the music source but is gated by soundEnabled, not musicEnabled.
    /// </summary>
    public void PlaySoundOnMusic(AudioClip clip)
    {
        if (wait)
            return;

        if (soundEnabled)
            GetComponent<AudioSource>().PlayOneShot(clip);
    }

    public void PlaySound(AudioClip[] clip)
    {
        if (wait)
            return;

        // The integer Range excludes its upper bound, so any index from 0 to Length-1 can be
        // chosen.
        if (soundEnabled)
            engineSound.PlayOneShot(clip[Random.Range(0, clip.Length)]);
    }

    public void PlayMenuMusic()
    {
        PlayMusic(menuMusic);
    }

    public void PlayGameMusic()
    {
        PlayMusic(gameMusic);
    }

    public void SetMusic()
    {
        if (musicEnabled)
        {
            musicEnabled = false;
            GetComponent<AudioSource>().Stop();
        }
        else
        {
            musicEnabled = true;
            GetComponent<AudioSource>().Play();
        }
        PlayerPrefs.SetInt("Music", musicEnabled ? 1 : 0);
    }

    public void PlayEngineSound()
    {
        if (soundEnabled)
        {
            engineSound.Play();
        }
    }

    public void StopEngineSound()
    {
        engineSound.Stop();
    }

    public void SetSound()
    {
        if (soundEnabled)
        {
            soundEnabled = false;
            engineSound.Stop();
        }
        else
        {
            // When sound is turned back on, the engine loop restarts only during gameplay or while
            // time is frozen.
            if (BackController.instance.actualState == BackController.State.Game || Time.timeScale == 0)
                engineSound.Play();
            soundEnabled = true;
        }
        PlayerPrefs.SetInt("Sound", soundEnabled ? 1 : 0);
    }

    public void SetWaitSound()
    {
        StartCoroutine(SetWait());
    }

    /// <summary>
    /// WaitForSeconds uses scaled time, so while timeScale is 0 the flag stays set. Overlapping
    /// calls each clear wait one second after they start, so the earliest call to finish clears it.
    /// </summary>
    IEnumerator SetWait()
    {
        wait = true;
        yield return new WaitForSeconds(1f);
        wait = false;
    }
}
