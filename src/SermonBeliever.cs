/*
 * A churchgoer spawned for a sermon. It walks in through its CharacterController and prays. When
 * the sermon ends, it either leaves and donates money or, by chance, offers blood the player can
 * drink. The spawner must call SetDestination and SetProbabilityForBloodOfFaith first, and
 * EndSermon then picks the outcome. On the blood path, CanDonateBlood makes trigger enter and exit
 * toggle the Interact action and raise the static marker events. Interact hides the player and
 * starts the sucking animation, whose events call EndSucking and DieEnd. Believers that walked
 * home are destroyed when the night location is reached.
 */
using Pathfinding;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.Localization.Settings;
using UnityEngine.Localization.Tables;

public class SermonBeliever : MonoBehaviour
{
    public Animator animator;

    public GameObject BloodOfFaithIndicator;

    public GameObject BloodOfFaithBadgePrefab;

    public Vector3 offset;


    [Header("Shader Changer")]
    public bool ShouldChangeMaterial;

    public SpriteRenderer spriteRenderer;

    public Material DefaultMaterial;

    public Material SelectedMaterial;


    CharacterController characterController;

    AIDestinationSetter aIDestinationSetter;
    bool isPraying;
    bool hasPrayStarted;
    AIPath aIPath;
    Transform Destination;

    Transform StartPoint;
    bool CanDonateBlood;
    public delegate void OnMarkerHideNotify();
    /// <summary>
    /// Static, so one subscriber hears every believer; raised when the blood interaction marker
    /// should be hidden.
    /// </summary>
    public static event OnMarkerHideNotify onMarkerHideNotify;


    public delegate void OnMarkerShowNotify(Transform transformToShowThisOn,bool isHold);
    /// <summary>
    /// Raised with this believer's transform and false when something enters range while a blood
    /// offer is open.
    /// </summary>
    public static event OnMarkerShowNotify onMarkerShowNotify;

    GameObject BloodOfFaithIcon;

    bool isInRange;

    bool isSucking;
    float ProbabilityForBloodOfFaith;
    PlayerController playerController;

    PlayerInputActions playerInputActions;

    private void Awake()
    {
        // Each believer owns its own input actions instance, enabled only while something is in
        // range of an open blood offer.
        playerInputActions = new PlayerInputActions();
    }
    private void Start()
    {
        isPraying = true;
        aIPath = GetComponent<AIPath>();
        playerController = FindObjectOfType<PlayerControllerManager>().playerController;
        aIDestinationSetter = GetComponent<AIDestinationSetter>();
        playerInputActions.SermonBeliever.Interact.performed += Interact_performed;
    }

    private void Interact_performed(UnityEngine.InputSystem.InputAction.CallbackContext obj)
    {
        

        // Both conditions are needed: something is inside the trigger and the blood offer is still
        // open.
        if (isInRange)
        {
            if (CanDonateBlood)
            {
                // Taking the offer removes the indicator and highlight and clears the offer flags
                // so it cannot be taken twice; isSucking stops Update from destroying the believer
                // during the animation.
                Destroy(BloodOfFaithIcon);
                HideShader();
                onMarkerHideNotify?.Invoke();
                CanDonateBlood = false;
                isInRange = false;
                isPraying = false;
                isSucking = true;
                // The player is hidden while the animation plays and shown again in EndSucking.
                playerController.gameObject.SetActive(false);

                animator.SetTrigger("StartSucking");

                // Disabling every box collider keeps this believer out of further trigger
                // contacts.
                foreach (BoxCollider2D boxcol in GetComponents<BoxCollider2D>())
                {
                    boxcol.enabled = false;
                }

            }
        }



    }

    public void HandlePraying()
    {
        // Switches the animator into its praying state.
        animator.SetBool("IsPraying", true);
        hasPrayStarted = true;
    }

    // Update is called once per frame
    void Update()
    {
        // After praying ends, through EndPray or the start of sucking, the believer is removed
        // once its controller reports the night location reached, unless it is being sucked.
        if (isPraying == false)
        {
            if (characterController.IsNightSerminLocationReached())
            {
                if (isSucking == false)
                {
                    Destroy(gameObject);
                }
            }
        }
    }

    public void DieEnd()
    {
        Destroy(gameObject);
    }

    /// <summary>
    /// Called through the sprite handler's animation event. It disables interaction, plays the
    /// death animation and restores the player; with DisplayBlood true it also attaches a badge at
    /// the believer's origin and records the drink with the achievement tracker.
    /// </summary>
    public void EndSucking(bool DisplayBlood)
    {
        playerInputActions.SermonBeliever.Disable();

        animator.SetTrigger("Die");
        playerController.gameObject.SetActive(true);
        if (DisplayBlood == true)
        {
             
            GameObject badge =  Instantiate(BloodOfFaithBadgePrefab);
            badge.transform.SetParent(transform);
            badge.transform.localPosition = Vector3.zero;

            FindObjectOfType<AchievementTracker>().HandleBloodSucking();

        }
        

    }

    public void EndSermon()
    {
        // The float Range includes both ends, so a probability of 0.3 takes the blood path on
        // about 30% of draws, and a value of 1 or more always does.
        float random = UnityEngine.Random.Range(0f, 1f);
        if (random <= ProbabilityForBloodOfFaith)
        {
            StartCoroutine(ShowBloodSymbol());
        }
        else
        {
            StartCoroutine(EndPray());
        }
        
    }


    IEnumerator EndPray()
    {
        // Believers stop praying at staggered times, 2 to 5 seconds after the sermon ends.
        float waitTime = UnityEngine.Random.Range(2f, 5f);
        yield return new WaitForSeconds(waitTime);
        animator.SetBool("IsPraying", false);
        isPraying = false;
        characterController.HandleResetDestination(false);
        // The donation comes after a further random delay of 0.1 to 3 seconds in PlayMoneySound.
        StartCoroutine(PlayMoneySound());


    }

    private void OnDestroy()
    {
        // Removes the Interact handler added in Start.
        playerInputActions.SermonBeliever.Interact.performed -= Interact_performed;
    }

    void DonateMoney()
    {
        int min = 1;
        int max = 20;
        // The integer Range excludes its maximum, so the donation is 1 to 19.
        int randomAmount = UnityEngine.Random.Range(min, max);
        playerController.AddMoney(randomAmount);

        // The localized message receives the amount through a dictionary argument named money.
        LocalizedString message = new LocalizedString("MainCityUI", "moneyMessage");
        Dictionary<string, string> arguments = new Dictionary<string, string>();
        arguments.Add("money", randomAmount.ToString());
        message.Arguments = new object[] { arguments };
        HandleNotification(message.GetLocalizedString());
        // The sound is optional; a believer without an AudioSource still donates, silently.
        AudioSource audioSource = GetComponent<AudioSource>();
        if(audioSource != null)
        {
            audioSource.Play();
        }

        FindObjectOfType<AchievementTracker>().HandleMoneyEarned(randomAmount);
        
    }

   

    void ShowShader()
    {
        // Material swaps happen only when ShouldChangeMaterial is set; otherwise highlighting does
        // nothing.
        if (ShouldChangeMaterial == true)
        {
            spriteRenderer.material = SelectedMaterial;
        }
    }

    void HideShader()
    {
        if (ShouldChangeMaterial == true)
        {
            spriteRenderer.material = DefaultMaterial;
        }
    }

    IEnumerator PlayMoneySound()
    {
        float waitTime = UnityEngine.Random.Range(.1f, 3f);
        yield return new WaitForSeconds(waitTime);
        DonateMoney();
    }

    void HandleNotification(string message)
    {
        FindObjectOfType<ConsumtionNotificationManager>().ShowNotifications(message);
    }

    IEnumerator ShowBloodSymbol()
    {
        // After 2 seconds the offer opens and a blood indicator is attached at offset relative to
        // the believer; it is kept so Interact can destroy it.
        yield return new WaitForSeconds(2);
        CanDonateBlood = true;

       


        GameObject indicator = Instantiate(BloodOfFaithIndicator);
        indicator.transform.SetParent(this.transform);
        indicator.transform.localPosition = offset;
        BloodOfFaithIcon = indicator;
    }

    public void SetProbabilityForBloodOfFaith(float probality)
    {
        ProbabilityForBloodOfFaith = probality;
    }

    /// <summary>
    /// Builds a three-stop route each way. By day it goes start point, church entry, then seat; by
    /// night it goes seat, the entry's ExitPoint, then start point. It also caches the controller
    /// Update relies on, so it must run before praying ends.
    /// </summary>
    public void SetDestination(Transform destination, Transform startPoint, ExitAndEnterManager exitAndEnterManager)
    {
        characterController = GetComponent<CharacterController>();

        characterController.multipleDayDestinations = new Transform[3];
        characterController.multipleDayDestinations[0] = startPoint;
        characterController.multipleDayDestinations[1] = exitAndEnterManager.transform;
        characterController.multipleDayDestinations[2] = destination;

        characterController.multipleNightDestinations = new Transform[3];
        characterController.multipleNightDestinations[0] = destination;
        characterController.multipleNightDestinations[1] = exitAndEnterManager.ExitPoint;
        characterController.multipleNightDestinations[2] = startPoint;

        characterController.selected = 0;
        characterController.isGoingToWork = true;
        // Asks the AIPath to compute a path right away for the new route.
        characterController.GetComponent<AIPath>().SearchPath();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Enter and exit react to any collider, not only the player, and only while a blood offer
        // is open.
        if (CanDonateBlood)
        {
            ShowShader();
            playerInputActions.SermonBeliever.Enable();
            onMarkerShowNotify?.Invoke(transform, false);
            isInRange = true;
        }
        
 
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (CanDonateBlood)
        {
            HideShader();
            playerInputActions.SermonBeliever.Disable();
            onMarkerHideNotify?.Invoke();
            isInRange = false;
        }
       
        
    }
}
