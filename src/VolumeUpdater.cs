/*
 * Keeps the volume of an AudioSource or VideoPlayer on this object in line with the player's saved
 * setting for its audioType. OnEnable applies the saved value, or 0.5 before prefs exist, and
 * until disabled it listens for the prefs-loaded event, which applies the value again. Volume
 * changes from the settings menu are received from Start until destroy, even while disabled, but
 * they only reach the AudioSource.
 */
using UnityEngine;
using UnityEngine.Video;

public class VolumeUpdater : MonoBehaviour
{
    /// <summary>
    /// Selects which of the SFX, MUSIC, BIRD or RAIN volumes this object follows.
    /// </summary>
    public AudioType audioType;
    // Start is called before the first frame update
    void Start()
    {
        SettingsMainCityManager.onVolumeChange += SettingsMainCityManager_onVolumeChange;
    }

    private void SettingsMainCityManager_onVolumeChange(AudioType _audioType, float newVolume)
    {
        // Other audio types' changes are ignored; a VideoPlayer is not updated here.
        if(_audioType == audioType)
        {
            AudioSource audioSource = GetComponent<AudioSource>();
            if (audioSource != null)
            {
                audioSource.volume = newVolume;
            }
        }
    }

    private void OnEnable()
    {
        AudioSource audioSource = GetComponent<AudioSource>();
        VideoPlayer videoPlayer = GetComponent<VideoPlayer>();
        // Objects with neither component get no volume and no prefs-loaded subscription.
        if (audioSource != null || videoPlayer != null)
        {
            // Kept when prefs are not loaded yet or audioType matches none of the four checks.
            float newVolumeValue = 0.5f;
            if (SystemPlayerDataForPrefs.current != null)
            {
                if(audioType == AudioType.SFX)
                {
                    newVolumeValue = SystemPlayerDataForPrefs.current.SFXVolume;
                }
                if (audioType == AudioType.MUSIC)
                {
                    newVolumeValue = SystemPlayerDataForPrefs.current.MusicVolume;
                }
                if (audioType == AudioType.BIRD)
                {
                    newVolumeValue = SystemPlayerDataForPrefs.current.BirdVolume;
                }
                if (audioType == AudioType.RAIN)
                {
                    newVolumeValue = SystemPlayerDataForPrefs.current.RainVolume;
                }
            }

            // Added on each enable and removed in OnDisable, so the handler never stacks.
            PlayerPrefStorageManager.onPlayerPrefStorageManagerLoaded += PlayerPrefStorageManager_onPlayerPrefStorageManagerLoaded;
            if (audioSource != null)
            {
                audioSource.volume = newVolumeValue;
            }
            if (videoPlayer != null)
            {
                // Sets direct-output track 0 only.
                videoPlayer.SetDirectAudioVolume(0, newVolumeValue);
            }
        }
    }

    /// <summary>
    /// Repeats the OnEnable lookup once prefs are loaded and applies it to whichever of the two
    /// components exists.
    /// </summary>
    private void PlayerPrefStorageManager_onPlayerPrefStorageManagerLoaded()
    {
        AudioSource audioSource = GetComponent<AudioSource>();
        VideoPlayer videoPlayer = GetComponent<VideoPlayer>();
        float newVolumeValue = 0.5f;
        if (audioType == AudioType.MUSIC)
        {
            newVolumeValue = SystemPlayerDataForPrefs.current.MusicVolume;
        }
        else if (audioType == AudioType.SFX)
        {
            newVolumeValue = SystemPlayerDataForPrefs.current.SFXVolume;
        }
        else if (audioType == AudioType.BIRD)
        {
            newVolumeValue = SystemPlayerDataForPrefs.current.BirdVolume;
        }
        else if (audioType == AudioType.RAIN)
        {
            newVolumeValue = SystemPlayerDataForPrefs.current.RainVolume;
        }

        if (audioSource != null)
        {
            audioSource.volume = newVolumeValue;
        }
        if (videoPlayer != null)
        {
            videoPlayer.SetDirectAudioVolume(0, newVolumeValue);
        }
    }

    private void OnDisable()
    {
        PlayerPrefStorageManager.onPlayerPrefStorageManagerLoaded -= PlayerPrefStorageManager_onPlayerPrefStorageManagerLoaded;
    }

    private void OnDestroy()
    {
        SettingsMainCityManager.onVolumeChange -= SettingsMainCityManager_onVolumeChange;
    }
}
