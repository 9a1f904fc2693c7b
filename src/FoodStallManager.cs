/*
 * Runs a food stall that opens only by day and only once per day: enabling it lists the required
 * items with owned and needed counts, and Interact with everything in stock starts a timed run.
 * The run fades the screen, fills the stall sprite, removes the items with a notification for
 * each, and hides the player while NPCs show for 20 seconds. It then drops a planetary stone,
 * restores the player, NPCs and sprite, counts the shift and deactivates the stall.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.UI;

public class FoodStallManager : MonoBehaviour
{
    private bool isOpen;
    public GameObject MeteorCratorDepositCanvas;
    public List<LightItem> itemsToDeposit;
    private PlayerInputActions playerInputActions;
    public GameObject ItemDescPanelPrefab;
    public GameObject ContentContainer;
    public Sprite UnavailableSprite;
    /// <summary>
    /// Set by ShowListItemsOnCanvas: true only when every listed item is owned in at least its
    /// required quantity.
    /// </summary>
    private bool hasAllItems;

    private GameObject Player;
    private PlayerController playerController;

    [Header("Player Information")]
    public Sprite EmptyFoodStallSprite;
    public Sprite FoodStallSpriteWithBrocula;
    public SpriteRenderer spriteRenderer;

    [Header("Effects Section")]
    public ScreenTransitionEffect screenTransitionEffect;

    public List<GameObject> NPCsToShow;
    public GameObject PlanetaryStonePrefab;

    [Header("Save Information")]
    public int NumTimesWorked;

    /// <summary>
    /// Set when the run starts and checked in OnEnable, which refuses to open the stall while it is
    /// true.
    /// </summary>
    public bool isDoneForTheDay;

    private void Awake()
    {
        playerInputActions = new PlayerInputActions();
    }

    // Start is called before the first frame update
    void Start()
    {
        playerInputActions.StallDeposit.Close.performed += Close_performed;
        playerInputActions.StallDeposit.Interact.performed += Interact_performed;
    }

    private void Interact_performed(UnityEngine.InputSystem.InputAction.CallbackContext obj)
    {
        if (isOpen && hasAllItems && !isDoneForTheDay)
        {
            // The run has begun: a second Interact or a Close (which would stop its coroutines
            // with the player hidden) is not taken until the stall opens again.
            playerInputActions.StallDeposit.Disable();
            MeteorCratorDepositCanvas.SetActive(false);
            screenTransitionEffect.StartEffect(false);

            StartCoroutine(StartStallOperations());
        }
    }

    private void Close_performed(UnityEngine.InputSystem.InputAction.CallbackContext obj)
    {
        isOpen = false;
        gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void OnEnable()
    {
        // The night check comes first, so at night the done-for-the-day message never shows; both
        // refusals deactivate the object again straight away.
        if (!FindObjectOfType<DayAndNightCycle>().GetIsDay())
        {
            var notification = new LocalizedString("MainCityUI", "food_stall_error");
            HandleBatNotification(notification.GetLocalizedString());
            gameObject.SetActive(false);
            return;
        }

        if (isDoneForTheDay)
        {
            var notification = new LocalizedString("MainCityUI", "food_stall_error_2");
            HandleBatNotification(notification.GetLocalizedString());
            gameObject.SetActive(false);
            return;
        }

        isOpen = true;
        MeteorCratorDepositCanvas.SetActive(true);
        playerController = FindObjectOfType<PlayerController>();
        playerController.HandleDialogShowing();

        playerInputActions.StallDeposit.Enable();
        ShowListItemsOnCanvas(itemsToDeposit);
    }

    private void OnDisable()
    {
        playerInputActions.StallDeposit.Disable();
        MeteorCratorDepositCanvas.SetActive(false);

        // Looked up through PlayerControllerManager rather than the field, which is only set after
        // a successful open.
        FindObjectOfType<PlayerControllerManager>().playerController.HandleDialogHiding();
    }

    private void OnDestroy()
    {
        playerInputActions.StallDeposit.Close.performed -= Close_performed;
        playerInputActions.StallDeposit.Interact.performed -= Interact_performed;
    }

    private void HandleBatNotification(string message)
    {
        FindObjectOfType<BatNotificationManager>().ShowNotification(message);
    }

    private IEnumerator StartStallOperations()
    {
        // Sprite, inventory and player changes happen 1.5 seconds after the transition started in
        // Interact_performed.
        yield return new WaitForSeconds(1.5f);
        UpdateSpriteToFilled();

        ConsumeItems();

        HidePlayer();
        isDoneForTheDay = true;
        foreach (var npc in NPCsToShow)
        {
            npc.SetActive(true);
        }

        // All three coroutines run on this component, so the stall's GameObject has to stay active
        // until DisableEverything ends; deactivating it earlier would stop them with the player
        // still hidden.
        StartCoroutine(EndStallOperations());
    }

    private void ConsumeItems()
    {
        var itemManager = playerController.GetComponent<ItemManager>();

        //remove items from inventory system
        foreach (var item in itemsToDeposit)
        {
            itemManager.RemoveItems(item.name, item.quantity);

            //send notification
            var notification = new LocalizedString("MainCityUI", "bookdepositmessage");
            // The items argument is quantity, " x ", then name, so a need of 3 gives "3 x "
            // followed by the item's name.
            var arguments = new Dictionary<string, string> { { "items", item.quantity.ToString()+" x "+item.name} };
            notification.Arguments = new object[] { arguments };

            HandleNotification(notification.GetLocalizedString());
        }
    }

    private void HandleNotification(string message)
    {
        FindObjectOfType<ConsumtionNotificationManager>().ShowNotifications(message);
    }

    private IEnumerator EndStallOperations()
    {
        yield return new WaitForSeconds(20f);
        screenTransitionEffect.StartEffect(false);

        StartCoroutine(DisableEverything());
    }

    private IEnumerator DisableEverything()
    {
        Instantiate(PlanetaryStonePrefab, transform.position, Quaternion.identity);

        yield return new WaitForSeconds(1.5f);
        ShowPlayer();

        foreach (var npc in NPCsToShow)
        {
            npc.SetActive(false);
        }
        UpdateSpriteToEmpty();

        NumTimesWorked++;
        // Triggers OnDisable, which disables input, hides the canvas and returns dialog control to
        // the player.
        gameObject.SetActive(false);
    }

    private void HidePlayer()
    {
        // Found again and kept as a GameObject because FindObjectOfType skips inactive objects, so
        // ShowPlayer could not find the player once it is hidden.
        playerController = FindObjectOfType<PlayerController>();
        Player = playerController.gameObject;
        playerController.gameObject.SetActive(false);
    }

    private void ShowPlayer()
    {
        Player.SetActive(true);
    }

    private void ShowListItemsOnCanvas(List<LightItem> lightItems)
    {
        //destroy previous list panel prefab children

        List<Transform> children = new List<Transform>();
        // Children are copied to a list first and destroyed from it, so reopening rebuilds the
        // panel list rather than adding to the old one.
        foreach (Transform child in ContentContainer.transform)
        {
            children.Add(child);
        }
        foreach (Transform child in children)
        {
            Destroy(child.gameObject);
        }

        //add new list panel prefab
        int selected = 0;
        // Rows stack downward at x 130: row 0 at y -40, row 1 at -115, row 2 at -190.
        float initialYValue = -40;
        float shiftFactor = -75;

        var itemManager = FindObjectOfType<PlayerController>().GetComponent<ItemManager>();

        // Starts true and any short item turns it false; an empty list leaves it true, so Interact
        // can run with nothing to consume.
        hasAllItems = true;

        foreach (var item in lightItems)
        {
            GameObject instance = Instantiate(ItemDescPanelPrefab, transform.position, Quaternion.identity);
            instance.transform.SetParent(ContentContainer.transform, false);
            instance.transform.localPosition = new Vector3(130, initialYValue + (selected * shiftFactor), 0);

            Sprite sprite = GetItemFromItemsCollection(item.name).sprite;

            int quanitity = itemManager.GetItemQuantity(item.name);

            // E.g. owning 2 of a needed 3 shows the unavailable sprite with the label 2 / 3 and
            // keeps Interact from starting the run.
            if(quanitity < item.quantity)
            {
                instance.GetComponent<Image>().sprite = UnavailableSprite;
                hasAllItems = false;
            }

            instance.GetComponent<UpgradeItemDescPanelManager>().UpdateDescPanel(item.name, sprite, "" + quanitity + " / " + item.quantity);

            selected++;
        }
    }

    /// <summary>
    /// Linear search by exact name in the scene's ItemsCollection; returns null when nothing
    /// matches.
    /// </summary>
    private Item GetItemFromItemsCollection(string name)
    {
        ItemsCollection itemsCollection = FindObjectOfType<ItemsCollection>();
        foreach (Item item in itemsCollection.items)
        {
            if (item.name == name)
            {
                return item;
            }
        }

        return null;
    }

    private void UpdateSpriteToFilled()
    {
        spriteRenderer.sprite = FoodStallSpriteWithBrocula;
    }

    private void UpdateSpriteToEmpty()
    {
        spriteRenderer.sprite = EmptyFoodStallSprite;
    }
}
