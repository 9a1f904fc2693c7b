/*
 * Runs a fishing spot. When a player carrying a fishing pole enters the trigger, it shows a
 * fishing prompt and enables the Interact action, and pressing Interact starts a two-stage
 * minigame. Outside callers then report each stage. SelectedPowerInFishing reads the first meter
 * slider to cast or abort. SelectedPowerInPulling reads the second slider, uses up one pole and
 * compares the cast slot with the FishSpawner's selection to decide whether a fish is caught. The
 * shared flag hasFishingStarted blocks trigger enter and exit handling while a round runs, and
 * isShowingFishingPanel gates Interact.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.Localization;

public class FishingStarter : MonoBehaviour
{
    /// <summary>
    /// Index 0 is read for the cast and index 1 for the pull; a selected value of 0 on either
    /// counts as a failed stage.
    /// </summary>
    public FishingMeterSlider[] fishingMeterSliders;
    [Space(10)]
    public GameObject[] FishPickableItems;
    public Vector3 offset;
    public delegate void OnHandleAnalytics(string CustomEventName, string CustomEventKey, string CustomEventValue);
    /// <summary>
    /// Static, so one subscriber receives events from every fishing spot; it is raised through
    /// HandleAnalytics with a null-conditional call, so with no subscriber nothing happens.
    /// </summary>
    public static event OnHandleAnalytics onHandleAnalytics;
    public string Bait;
    private bool hasFishingStarted = false;
    private FishingCanvasManager fishingCanvasManager;
    private PlayerController playerController;
    private bool isShowingFishingPanel = false;
    private float TimeToHold;
    private int CastPosition;
    private string ItemInUse;
    private bool hasInteractionStarted;
    private PlayerInputActions playerInputActions;
    /// <summary>
    /// The actions are created here so Start can subscribe to Interact; generated input actions
    /// start disabled, so the FishingStarter map stays off until HandleFishingInfo enables it.
    /// </summary>
    private void Awake()
    {
        playerInputActions = new PlayerInputActions(); 
    }
    private void Start()
    {
        fishingCanvasManager = FindObjectOfType<FishingCanvasManager>();
        playerInputActions.FishingStarter.Interact.performed += Interact_performed;
    }

    /// <summary>
    /// Interact only starts a round while the prompt is up; clearing the flag afterwards keeps a
    /// second press from restarting a round already running.
    /// </summary>
    private void Interact_performed(InputAction.CallbackContext obj)
    {
        if (isShowingFishingPanel)
        {
            HandleAnalytics("FISHING", "START", "START");
            HandleFishingStart();
            isShowingFishingPanel = false;
        }
      
    }

    /// <summary>
    /// Entry is ignored mid-round. When both poles are held, the plain Fishing Pole is preferred,
    /// so it is the one UseItem later consumes.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player") && !hasFishingStarted)
        {
            if (fishingCanvasManager == null)
            {
                fishingCanvasManager = FindObjectOfType<FishingCanvasManager>();
            }
            playerController = collision.GetComponent<PlayerController>();
            ItemManager itemManager = playerController.GetComponent<ItemManager>();
            if (itemManager.GetItemQuantity("Fishing Pole") > 0 || itemManager.GetItemQuantity("Expensive Fishing Pole") > 0)
            {
                if (itemManager.GetItemQuantity("Fishing Pole") > 0)
                {
                    ItemInUse = "Fishing Pole";
                }
                else
                {
                    ItemInUse = "Expensive Fishing Pole";
                }

                HandleFishingInfo();
            }
            else
            {
                HandleNotification();
            }
        }
    }

    /// <summary>
    /// The localized name of the plain Fishing Pole is passed as the itemname argument of the
    /// needs_item entry, so the text names that pole even though the expensive one would also be
    /// accepted.
    /// </summary>
    private void HandleNotification()
    {
        ConsumtionNotificationManager notificationManager = FindObjectOfType<ConsumtionNotificationManager>();

        LocalizedString itemName = new LocalizedString()
        {
            TableReference = "ItemsCollection",
            TableEntryReference = "Fishing Pole"
        };
        string localizedText = itemName.GetLocalizedString();

        LocalizedString notificationMessage = new LocalizedString()
        {
            TableReference = "MainCityUI",
            TableEntryReference = "needs_item"
        };

        var variables = new Dictionary<string, string>() { { "itemname", localizedText } };
        notificationMessage.Arguments = new[] { variables };

        string pText = notificationMessage.GetLocalizedString();

        notificationManager.ShowNotifications(pText);
    }

    /// <summary>
    /// Leaving resets the prompt and disables the input map only when no round is running; exiting
    /// mid-round leaves everything as it is until a result arrives.
    /// </summary>
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.CompareTag("Player") && !hasFishingStarted)
        {
            isShowingFishingPanel = false;
            hasInteractionStarted = false;
            fishingCanvasManager.UpdateValue(0);
            fishingCanvasManager.HideFishingOption();
            playerInputActions.FishingStarter.Disable();

            playerController.HandleDialogHiding();
        }
    }

    /// <summary>
    /// Called from Interact. It marks the round as running, which also freezes trigger enter and
    /// exit, swaps the prompt for the first meter and puts the player into the fishing pose.
    /// </summary>
    void HandleFishingStart()
    {
        hasFishingStarted = true;
        hasInteractionStarted = false;
        fishingCanvasManager.UpdateValue(0);
        fishingCanvasManager.HideFishingOption();
        fishingCanvasManager.StartFishing();
        playerController.StartFishing(false);
        playerController.HandleDialogShowing();
    }
    /// <summary>
    /// A selected slot of 0 aborts the round without using the pole and re-shows the prompt; any
    /// other slot is stored in CastPosition for the pull check and costs 2 stamina.
    /// </summary>
    public void SelectedPowerInFishing()
    {
        int position = fishingMeterSliders[0].selected;
        CastPosition = position;
        if (position == 0)
        {
            fishingCanvasManager.HideFishingOption();
            playerController.BackToIdle();
            fishingCanvasManager.StopFishing();
            isShowingFishingPanel = false;
            fishingCanvasManager.UpdateValue(0);
            hasFishingStarted = false;
            // This re-opens the prompt and re-enables input, turning isShowingFishingPanel back on
            // right after it was cleared.
            HandleFishingInfo();
            playerController.HandleDialogHiding();
            ShowFailureNotification();

            HandleAnalytics("FISHING", "MENU1", "Cast FAIL, Align FAIL");



        }
        else
        {
            playerController.FishingCastRight(position);
            playerController.ConsumeOneTimeStamina(2);
            fishingCanvasManager.StopFishing();

            fishingCanvasManager.StartPullBack();
        }
    }
    /// <summary>
    /// Whatever the outcome, the player returns to idle after 0.2 seconds, the round ends and one
    /// ItemInUse is consumed, so a failed pull still costs the pole.
    /// </summary>
    public void SelectedPowerInPulling()
    {
        int position = fishingMeterSliders[1].selected;

        StartCoroutine(StopFishing());
        fishingCanvasManager.StopPullBack();
        fishingCanvasManager.HideFishingOption();
        fishingCanvasManager.UpdateValue(0);


        hasFishingStarted = false;
        ItemManager itemManager = playerController.GetComponent<ItemManager>();
        itemManager.UseItem(ItemInUse, "");

        if (position == 0)
        {
            playerController.FishingPullBackEmpty();
            ShowFailureNotification();
            playerController.HandleDialogHiding();
            fishingCanvasManager.ShowFishingOption();
            isShowingFishingPanel = true;
            TimeToHold = 1;

            fishingCanvasManager.UpdateValue(0);


            HandleAnalytics("FISHING", "MENU2", "Align fail, PULLBACK FAIL");

        }
        else
        {
            GetComponent<FishSpawner>().hasReset = true;
            // The spawner's selection plus one must equal the cast slot: selected 2 with
            // CastPosition 3 is a catch, while selected 2 with CastPosition 2 fails.
            if (GetComponent<FishSpawner>().selected + 1 == CastPosition)
            {
                HandleAnalytics("FISHING", "MENU2", "PULLBACK SUCCESS");

                playerController.FishingPullBackFish();
                GetComponent<FishSpawner>().HandleCaught();
                // Random.Range with int bounds excludes the upper bound, so any index from 0 to
                // Length-1 can come up; the spawned fish is parented to this object while keeping
                // its world position.
                int randomIndex = Random.Range(0, FishPickableItems.Length);
                Instantiate(FishPickableItems[randomIndex], transform.position + offset, Quaternion.identity).transform.SetParent(this.transform, true);
                string itemName = FishPickableItems[randomIndex].GetComponent<PickableItem>().item.name;
                ShowNotification(itemName);
                // Each listed fish name triggers the same achievement call; a name not listed adds
                // nothing.
                switch (itemName)
                {
                    case "Gold Crucian":
                        FindObjectOfType<AchievementTracker>().HandleFishing();
                        break;
                    case "Anchovy":
                        FindObjectOfType<AchievementTracker>().HandleFishing();
                        break;
                    case "Bream":
                        FindObjectOfType<AchievementTracker>().HandleFishing();
                        break;
                    case "Carp":
                        FindObjectOfType<AchievementTracker>().HandleFishing();
                        break;
                    case "Sardine":
                        FindObjectOfType<AchievementTracker>().HandleFishing();
                        break;
                    case "Silver Crucian":
                        FindObjectOfType<AchievementTracker>().HandleFishing();
                        break;
                }


                playerController.HandleDialogHiding();
                playerInputActions.FishingStarter.Enable();

                hasFishingStarted = false;
                isShowingFishingPanel = true;
                fishingCanvasManager.ShowFishingOption();
                TimeToHold = 1;
                fishingCanvasManager.UpdateValue(0);
                
            }
            else
            {

                HandleAnalytics("FISHING", "MENU2", "PULLBACK FAIL");
                playerController.FishingPullBackEmpty();

                playerController.HandleDialogHiding();
                ShowFailureNotification();
                hasFishingStarted = false;
                fishingCanvasManager.ShowFishingOption();
                TimeToHold = 1;
                isShowingFishingPanel = true;
                fishingCanvasManager.UpdateValue(0);
                
            }


        }

        // The pole just used was the last of its kind: the prompt goes back to what entering
        // offers, the other pole or the notice that one is needed.
        if (itemManager.GetItemQuantity(ItemInUse) <= 0)
        {
            isShowingFishingPanel = false;
            fishingCanvasManager.HideFishingOption();
            // Re-entering passes the guard only because hasFishingStarted was cleared above and
            // the player's collider carries the Player tag; it then picks the remaining pole or
            // shows the needs-item notice.
            OnTriggerEnter2D(playerController.GetComponent<Collider2D>());
        }
    }

    /// <summary>
    /// Matches the caught item by name in the ItemsCollection, then hides the player's dialog.
    /// </summary>
    void ShowNotification(string name)
    {
        ItemsCollection collection = FindObjectOfType<ItemsCollection>();
        foreach (Item item in collection.items)
        {
            if (item.name == name)
            {
                Sprite notificationSprite = item.sprite;
            }
        }

        playerController.HandleDialogHiding();
    }

    void ShowFailureNotification()
    {
        PlayErrorSound();
    }

    /// <summary>
    /// Plays whatever clip the AudioSource on this object holds; with no AudioSource the failure is
    /// silent.
    /// </summary>
    void PlayErrorSound()
    {
        AudioSource audioSource = GetComponent<AudioSource>();
        if (audioSource != null)
        {
            audioSource.Play();
        }
    }

    /// <summary>
    /// Runs as a coroutine, so the return to idle lands 0.2 seconds after the pull-back calls made
    /// in the same frame.
    /// </summary>
    IEnumerator StopFishing()
    {
        yield return new WaitForSeconds(0.2f);
        playerController.BackToIdle();
    }

    /// <summary>
    /// Shared by entering the trigger, an aborted cast and running out of a pole. It shows the
    /// prompt at value 0, enables the FishingStarter input map and blocks the player's attack.
    /// </summary>
    private void HandleFishingInfo()
    {
        fishingCanvasManager.ShowFishingOption();
        isShowingFishingPanel = true;

        fishingCanvasManager.UpdateValue(0);
        TimeToHold = 1;
        playerInputActions.FishingStarter.Enable();
        playerController.BlockAttack();
    }

    void HandleAnalytics(string CustomEventName, string CustomEventKey, string CustomEventValue)
    {
        onHandleAnalytics?.Invoke(CustomEventName, CustomEventKey, CustomEventValue);
    }

    /// <summary>
    /// Removes the handler added in Start so the input actions no longer call into a destroyed
    /// object.
    /// </summary>
    private void OnDestroy()
    {
        playerInputActions.FishingStarter.Interact.performed -= Interact_performed;

    }
}
