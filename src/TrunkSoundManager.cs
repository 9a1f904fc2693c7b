/*
 * Plays trunk clips through one AudioSource on the same GameObject; error and select sounds are
 * skipped while any clip plays, while open and transfer sounds cut it off.
 */
using UnityEngine;

public class TrunkSoundManager : MonoBehaviour
{
    public AudioClip errorClip;
    public AudioClip openClip;
    public AudioClip transferClip;
    public AudioClip selectClip;

    private AudioSource audioSource;

    void Start()
    {
        // The Play methods dereference this field, so calling them before Start runs throws.
        audioSource = GetComponent<AudioSource>();
    }

    public void PlayErrorSound()
    {
        if (!audioSource.isPlaying)
        {
            audioSource.clip = errorClip;
            audioSource.Play();
        }
    }

    public void PlayOpenSound()
    {
        audioSource.clip = openClip;
        audioSource.Play();
    }

    public void PlaySelectSound()
    {
        if (!audioSource.isPlaying)
        {
            audioSource.clip = selectClip;
            audioSource.Play();
        }
    }

    public void PlayTransferSound()
    {
        audioSource.clip = transferClip;
        audioSource.Play();
    }
}
