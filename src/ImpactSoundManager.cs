/*
 * Plays one-shot sounds for chopping, digging, walking, running, errors and carrying through the
 * AudioSource on the same GameObject. Each method loads its clip into that one source and plays
 * it. Because the source is shared, starting any sound cuts off whichever clip was playing before.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

//ImpactSoundManager

public class ImpactSoundManager : MonoBehaviour
{

    public AudioClip ChoppingAudioCLip;
    public AudioClip WalkLeftAudioClip;
    public AudioClip WalkRightAudioClip;
    public AudioClip RunAudioClip;
    public AudioClip StonePickAxeClip;
    public AudioClip ShovelClip;
    public AudioClip ErrorClip;
    public AudioClip StartedCarryingSomethingClip;
    public AudioClip DiscardedCarryingItemClip;

    public void PlayErroSound()
    {
        // Each call looks the source up again, so an AudioSource must sit on this same GameObject.
        AudioSource ats = GetComponent<AudioSource>();
        // Replacing the clip makes Play start the new sound from its beginning.
        ats.clip = ErrorClip;
        ats.Play();
    }

    public void HandleChopping()
    {
        AudioSource ats = GetComponent<AudioSource>();
        ats.clip = ChoppingAudioCLip;
        ats.Play();
    }

    public void HandleStonePickAxe()
    {
        AudioSource ats = GetComponent<AudioSource>();
        ats.clip = StonePickAxeClip;
        ats.Play();
    }

    public void HandleShoveling()
    {
        AudioSource ats = GetComponent<AudioSource>();
        ats.clip = ShovelClip;
        ats.Play();
    }

    public void WalkLeft()
    {
        AudioSource ats = GetComponent<AudioSource>();
        ats.clip = WalkLeftAudioClip;
        ats.Play();
    }

    public void WalkRight()
    {
        AudioSource ats = GetComponent<AudioSource>();
        ats.clip = WalkRightAudioClip;
        ats.Play();
    }

    public void Run()
    {
        AudioSource ats = GetComponent<AudioSource>();
        ats.clip = RunAudioClip;
        ats.Play();
    }

    public void StartedCarryingSomething()
    {
        AudioSource ats = GetComponent<AudioSource>();
        ats.clip = StartedCarryingSomethingClip;
        ats.Play();
    }

    public void DiscardedCarryingItem()
    {
        AudioSource ats = GetComponent<AudioSource>();
        ats.clip = DiscardedCarryingItemClip;
        ats.Play();
    }
}
