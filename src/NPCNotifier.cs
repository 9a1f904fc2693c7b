/*
 * Shows a brief NPC picture, with a sound, when a matching NPC reaches its day location. Each NPC
 * is shown at most once until ResetHasShownTodayFlag clears the daily flags. While one picture is
 * showing, further ids wait in SaveIdsToShow. After two seconds, the hide coroutine replays the
 * first waiting id through the same handler.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Links one NPC sprite to a save id, along with visibility and shown-today flags.
/// </summary>
[System.Serializable]
public class NPCPic
{
    public Sprite NPCSprite;
    public int saveId;
    public bool isVisible;
    public bool hasShownToday;
}

public class NPCNotifier : MonoBehaviour
{
    public Image image;
    public GameObject NotificationBackground;
    public List<NPCPic> nPCPics;
    AudioSource audioSource;
    public List<int> SaveIdsToShow;
    bool isShowing = false;
    void Start()
    {
        audioSource = GetComponent<AudioSource>();
        SaveIdsToShow = new List<int>();
        CharacterController.onDayLocationReached += CharacterController_onDayLocationReached;   
    }

    private void OnDestroy()
    {
        CharacterController.onDayLocationReached -= CharacterController_onDayLocationReached;
    }

    private void CharacterController_onDayLocationReached(int saveId)
    {
        foreach (NPCPic pic in nPCPics)
        {
            if (pic.saveId == saveId)
            {
                // Hidden NPCs and NPCs already shown today are dropped, not queued.
                if (pic.isVisible == false) { return; }
                if (pic.hasShownToday == true) { return; }
                // While busy, the id is queued once; a duplicate id is ignored.
                if (isShowing == true)
                {
                    if (SaveIdsToShow.Contains(saveId) == false)
                    {
                        SaveIdsToShow.Add(saveId);
                    }
                    return;
                }
                image.sprite = pic.NPCSprite;
                isShowing = true;
                audioSource.Play();
                // When this call comes from HideNotification, index 0 holds the id that is now
                // being shown, so it is removed.
                if (SaveIdsToShow.Count > 0)
                {
                    SaveIdsToShow.RemoveAt(0);
                }
                NotificationBackground.SetActive(true);
                pic.hasShownToday = true;
                StartCoroutine(HideNotification());
            }
        }
    }

    public void ResetHasShownTodayFlag()
    {
        foreach (NPCPic pic in nPCPics)
        {
            pic.hasShownToday = false;
        }
    }

    private IEnumerator HideNotification()
    {
        // WaitForSeconds runs on scaled time, so a timeScale of 0 postpones the hide.
        yield return new WaitForSeconds(2f);
        isShowing = false;
        NotificationBackground.SetActive(false);
        if (SaveIdsToShow.Count > 0)
        {
            int id = SaveIdsToShow[0];
            CharacterController_onDayLocationReached(id);
        }
    }

    public void PlayNotificationSound()
    {
        audioSource.Play();
    }
}
