/*
 * Plays its audio source when a tutorial indicator appears, at most once every TimeToNextSound
 * seconds.
 */
using UnityEngine;

public class TutorialIndicatorSoundManager : MonoBehaviour
{
    public float TimeToNextSound;

    private AudioSource audioSource;
    private float CurrentTimeToNextSound;
    void Awake()
    {
        CurrentTimeToNextSound = 0f;
        // The handler stays subscribed while this object is disabled, but the cooldown only drains
        // in Update, so it pauses during that time.
        TutorialIndicatorNotifier.onTutorialShown += TutorialIndicatorNotifier_onTutorialShown;
        audioSource = GetComponent<AudioSource>();
    }

    private void TutorialIndicatorNotifier_onTutorialShown()
    {
        // For example, with TimeToNextSound 3, indicators at 0 s and 2 s play once, and one at 3.5
        // s plays again.
        if (CurrentTimeToNextSound <= 0f)
        {
            audioSource.Play();
            CurrentTimeToNextSound = TimeToNextSound;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (CurrentTimeToNextSound > 0f)
        {
            CurrentTimeToNextSound -= Time.deltaTime;
        }


    }

    private void OnDestroy()
    {
        TutorialIndicatorNotifier.onTutorialShown -= TutorialIndicatorNotifier_onTutorialShown;
    }
}
