/*
 * Cross-fades the scene's music to one of three clips picked by a type string. ChangeAudio starts
 * a chain of one-frame coroutines that lowers the AudioSource volume until it reaches zero, then
 * swaps and plays the clip. A second chain then raises the volume to the music volume held in the
 * player prefs data.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BackgroundMusic : MonoBehaviour
{
    public AudioClip backgroundAudioClip;
    public AudioClip workAudioClip;
    public AudioClip dungeonAudioClip;
    /// <summary>
    /// Starts as "bg", so ChangeAudio("bg") does nothing until another type has been chosen.
    /// </summary>
    public string MusicType = "bg";
    private AudioSource audioSource;
    private bool isDecreasingVolume;
    private bool isIncreasingVolume;
    private float volume;

    void Start()
    {
        audioSource = GetComponent<AudioSource>();
        volume = SystemPlayerDataForPrefs.current.MusicVolume;
    }

    private void XBoxFileSaveSystemScript_onVolumeInfoLoaded(PlayerVolumeData playerVolumeData) {
        volume = playerVolumeData.MusicVolume;
    }

    public void ChangeAudio(string type) {
        if (MusicType != type)
        {
            isDecreasingVolume = true;
            // Stored before the fade, so the clip chosen at zero volume matches the latest call.
            MusicType = type;
            StartCoroutine(DecreaseVolume());
        }
    }

    IEnumerator DecreaseVolume()
    {
        yield return null;
        audioSource.volume -= 0.01f;
        if (audioSource.volume <= 0)
        {
            isIncreasingVolume = true;
            switch (MusicType)
            {
                case "bg":
                    audioSource.clip = backgroundAudioClip;
                    break;
                case "work":
                    audioSource.clip = workAudioClip;
                    break;
                case "dungeon":
                    audioSource.clip = dungeonAudioClip;
                    break;
            }
            volume = SystemPlayerDataForPrefs.current.MusicVolume;
            isDecreasingVolume = false;
            audioSource.Play();
            StartCoroutine(IncreaseVolume());
        }
        else
        {
            StartCoroutine(DecreaseVolume());
        }
    }

    IEnumerator IncreaseVolume() {
        yield return null;
        // Rises by frame time, so reaching a target of 0.5 takes about half a second of scaled
        // time; the last step can pass the target.
        audioSource.volume += Time.deltaTime;
        if (audioSource.volume >= volume) {
            isIncreasingVolume = false;
        }
        else
        {
            StartCoroutine(IncreaseVolume());
        }
    }
}
