/*
 * Drives a cat's feeding cycle. Update counts CurrentTimeToFeed down while the cat is quiet, and
 * at zero PlayMeow starts the sound, sits the cat and shows its info and marker. That stops the
 * countdown until PauseMeow, called by CatDepositManager, puts the cat back to sleep, shows a
 * heart for five seconds, restarts the timer and counts the feeding.
 */
using System.Collections;
using UnityEngine;

public class CatPetting : MonoBehaviour
{

    public float TimeToFeed;
    public int TimesAlreadyFed;

    public int LoveMeter;

    public GameObject HeartObject;
    public GameObject InfoObject;
    public GameObject tutorialIndicator;

    public DialogManager MayorDialogManager;

    


    float CurrentTimeToFeed;
    bool isPlayingSound;
    // Start is called before the first frame update
    void Start()
    {
        CurrentTimeToFeed = TimeToFeed;
    }

    void Awake()
    {

        CurrentTimeToFeed = TimeToFeed;
    }
    // Update is called once per frame
    void Update()
    {
        if (!isPlayingSound)
        {
            CurrentTimeToFeed -= Time.deltaTime;
            if (CurrentTimeToFeed <= 0)
            {
                PlayMeow();
            }
        }
    }

    void PlayMeow()
    {
        GetComponent<AudioSource>().Play();
        // This flag halts the countdown, so PlayMeow runs once per cycle rather than every frame
        // after zero.
        isPlayingSound = true;
        GetComponent<Animator>().SetTrigger("Sit");

        InfoObject.SetActive(true);
        GetComponent<MarkerHandler>().enabled = true;
    }

    public void PauseMeow()
    {
        InfoObject.SetActive(false);
        GetComponent<AudioSource>().Stop();
        GetComponent<Animator>().SetTrigger("Sleep");
        ShowHeart();
    }
    void ShowHeart()
    {

        HeartObject.SetActive(true);

        StartCoroutine(HideHeart());

        CurrentTimeToFeed = TimeToFeed;
        isPlayingSound = false;

        TimesAlreadyFed++;
        // Testing for exactly 10 means the quest step fires only on the tenth feeding, not on
        // later ones.
        if (TimesAlreadyFed == 10)
        {
            // pet cat task here
            FindObjectOfType<TaskManager>().CompleteTask("036");
            FindObjectOfType<TaskManager>().ShowTask("067");
            MayorDialogManager.CurrentQuestDialogNumber = 5;
        }
    }

    IEnumerator HideHeart()
    {
        yield return new WaitForSeconds(5f);
        HeartObject.SetActive(false);
        // The marker is switched off only here, five seconds after feeding.
        GetComponent<MarkerHandler>().enabled = false;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            tutorialIndicator.SetActive(false);
        }
    }

    public float GetCurrentTimeToFeed()
    {
        return CurrentTimeToFeed;
    }
    public void SetCurrentTimeToFeed(float _CurrentTimeToFeed)
    {
        CurrentTimeToFeed = _CurrentTimeToFeed;
    }
}
