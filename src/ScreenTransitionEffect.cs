/*
 * Runs a full-screen transition. A StartEffect overload shows Image and fires the show trigger.
 * HandleCompleteStartEffect then moves the player to the stored ExitPoint, if any, invokes
 * onReachingDestination and calls EndEffect, which plays any pending clip and fires the end
 * trigger. HandleCompleteEndEffect clears the clip and hides Image. ShowMessage shows a text panel
 * first and stores the exit point and clip, and HandleMovePlayer later hides the panel and starts
 * the transition.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ScreenTransitionEffect : MonoBehaviour
{
    public PlayerController Player;
    public GameObject Image;
    public GameObject Panel;
    public Text Text;
    public Image ButtonFillImage;
    public UnityEvent onReachingDestination;
    Animator animator;

    Transform ExitPoint;
    AudioClip clipToPlay;
    AudioSource audioSource;

    private void Start()
    {
        animator = GetComponent<Animator>();
        audioSource = GetComponent<AudioSource>();

    }
    public void StartEffect(bool ShouldExit)
    {
        Image.SetActive(true);
        animator.SetTrigger("ShowScreenTransition");
        // False clears ExitPoint so the player is not moved; true keeps whatever ExitPoint was
        // stored earlier.
        if (!ShouldExit)
        {
            ExitPoint = null;
        }

    }

    public void SetOnReachingDestination(UnityEvent unityEvent)
    {
        onReachingDestination = unityEvent;
    }
    public void StartEffect()
    {
        Image.SetActive(true);
        animator.SetTrigger("ShowScreenTransition");

    }

    public void StartEffect(Transform exitPoint)
    {
        this.ExitPoint = exitPoint;
        Player.BlockAttack();
        StartEffect();

    }

    /// <summary>
    /// Same as StartEffect(Transform) but without blocking the player's attack.
    /// </summary>
    public void StartEffectWithoutBlockAttack(Transform exitPoint)
    {
        this.ExitPoint = exitPoint;
        StartEffect();
    }
 

    public void HandleCompleteStartEffect()
    {

        if (Player == null)
        {
            Player = FindObjectOfType<PlayerController>();
        }

        var distance = (Player.gameObject.transform.position - Camera.main.transform.position);

        // Unity's object truthiness applies, so an unassigned or destroyed ExitPoint skips both
        // the move and the event.
        if (ExitPoint && Player)
        {
            Player.gameObject.transform.position = ExitPoint.position;

            onReachingDestination?.Invoke();

         
        }

        EndEffect();

    }
    public void EndEffect()
    {
        if (clipToPlay != null)
        {
            // The volume is read from the SFX setting on every play.
            audioSource.volume = SystemPlayerDataForPrefs.current.SFXVolume;
            audioSource.clip = clipToPlay;
            audioSource.Play();
        }
        else
        {
            Debug.Log("Clip is null");
        }
        animator.SetTrigger("EndScreenTransition");
    }

    public void HandleCompleteEndEffect()
    {

        // Cleared so that a later transition started without ShowMessage plays nothing.
        clipToPlay = null;
        Image.SetActive(false);
    }

    public void ShowMessage(string message, Transform exitPoint, AudioClip audioClip)
    {
        StartCoroutine(HandleShowMessage(message, exitPoint, audioClip));

    }
    IEnumerator HandleShowMessage(string message, Transform exitPoint, AudioClip audioClip)
    {
        // Waits one frame before showing the panel and storing the exit point and clip.
        yield return null;

        Panel.SetActive(true);
        this.Text.text = message;
        this.ExitPoint = exitPoint;
        this.clipToPlay = audioClip;
        Player.BlockAttack();
    }

    public void HandleMovePlayer()
    {
        Panel.SetActive(false);
        StartEffect();
    }

    public void HideMessage()
    {
        Panel.SetActive(false);
    }

    /// <summary>
    /// fillAmount goes to the Image fillAmount, which ranges from 0 to 1.
    /// </summary>
    public void ButtonProgess(float fillAmount)
    {
        ButtonFillImage.fillAmount = fillAmount;
    }



}
