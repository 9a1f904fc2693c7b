/*
 * Runs the library's book deposit panel for the request picked by Selected. Enabling the object
 * opens the panel only if the player holds the "Book Seller's Permit"; otherwise it shows a bat
 * notification and deactivates itself. While the panel is open, Interact checks the player's items
 * against the request and, if every quantity is met, removes them, sets hasItemsToSubmit and
 * closes after a short delay. StartSubmission is called separately to pay MoneySent, show the
 * completed-request object and advance the librarian's quest dialog. Selected indexes both
 * libraryRequestedItems and completedRequests, so the two lists must stay in the same order.
 */
using Michsky.UI.ModernUIPack;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.Localization;
using UnityEngine.UI;

public class BooksDepositHandler : MonoBehaviour
{
    /// <summary>
    /// Its GameObject also carries the BookDepositManager used for the librarian message and the
    /// tutorial indicator; it is disabled once the books are handed in.
    /// </summary>
    public MarkerHandler booksDepositMarkerHanndler;
    public List<LibraryRequestedItems> libraryRequestedItems;
    /// <summary>
    /// Index of the active request. It must be valid for both libraryRequestedItems and
    /// completedRequests.
    /// </summary>
    public int Selected;
    /// <summary>
    /// One object per request, in the same order as libraryRequestedItems; it is activated when
    /// that request is paid.
    /// </summary>
    public List<GameObject> completedRequests;
    [Space(10)]
    public CharacterController LibrarianCharacterController;
    public DialogManager LibrarianDialogManager;

    [Space(10)]
    [Header("Canvas Information")]
    public GameObject BookDepositCanvas;
    public GameObject ItemDescPanelPrefab;
    public GameObject ContentContainer;
    public Sprite UnavailableSprite;
    public delegate void OnMarkerShowNotify(Transform transformToShowThisOn, bool isHold);
    public static event OnMarkerShowNotify onMarkerShowNotify;
    public delegate void OnMarkerHideNotify();
    /// <summary>
    /// Raised after a successful deposit so that listeners hide the interaction prompt.
    /// </summary>
    public static event OnMarkerHideNotify onMarkerHideNotify;

    private PlayerController playerController;
    private bool hasHandledBooksSubmission;
    /// <summary>
    /// Set by CheckForItems when the books are handed over and cleared by HandleSendingMoney after
    /// payment.
    /// </summary>
    public bool hasItemsToSubmit;
    private bool isOpen;
    private PlayerInputActions playerInputActions;

    private void Awake()
    {
        playerInputActions = new PlayerInputActions();
    }
    // Start is called before the first frame update
    void Start()
    {
        playerInputActions.BookDeposit.Close.performed += Close_performed;
        playerInputActions.BookDeposit.Interact.performed += Interact_performed;
    }

    private void Interact_performed(InputAction.CallbackContext obj)
    {
        if (isOpen)
        {
            CheckForItems();
        }
    }

    /// <summary>
    /// Deactivating the object runs OnDisable, which hides the canvas, disables the input map and
    /// ends the dialog state.
    /// </summary>
    private void Close_performed(InputAction.CallbackContext obj)
    {
        if (!hasHandledBooksSubmission)
        {
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The guard flag is set before the object is deactivated and cleared at the end, so it holds
    /// only while this call runs.
    /// </summary>
    public void StartSubmission()
    {
        if (!hasHandledBooksSubmission)
        {
            HandleSendingMoney();
            hasHandledBooksSubmission = true;
            booksDepositMarkerHanndler.GetComponent<BookDepositManager>().ShowMeetLibrarianMessage(Selected);
            gameObject.SetActive(false);
        }
        hasHandledBooksSubmission = false;
    }

    public void UpdateSelected(int selected)
    {
        Selected = selected;
    }
    private void OnEnable()
    {
        // The player is looked up again on every enable. HandleDialogShowing here is paired with
        // HandleDialogHiding in OnDisable, which also runs when the object shuts itself off below.
        playerController = FindObjectOfType<PlayerController>();
        playerController.HandleDialogShowing();
        if (playerController.GetComponent<ItemManager>().hasItem("Book Seller's Permit"))
        {
            isOpen = true;
            playerInputActions.BookDeposit.Enable();
            OpenBookDepositCanvas();
        }
        else
        {
            LocalizedString localizedString = new LocalizedString("DialogueCollection", "BatBookSellerMessage");
            HandleBatNotification(localizedString.GetLocalizedString());
            gameObject.SetActive(false);
        }
    }
    private void OnDisable()
    {
        playerInputActions.BookDeposit.Disable();
        BookDepositCanvas.SetActive(false);
        playerController.HandleDialogHiding();

    }

    /// <summary>
    /// Rebuilds the rows for a request: old rows are gathered, then destroyed, then one panel is
    /// laid out per item. Rows sit at x 130 and step down 75 units from y -40, so the first three
    /// are at -40, -115 and -190.
    /// </summary>
    private void ShowListItemsOnCanvas(List<LightItem> lightItems)
    {
        List<Transform> children = new List<Transform>();
        foreach (Transform child in ContentContainer.transform)
        {
            children.Add(child);
        }
        foreach (Transform child in children)
        {
            Destroy(child.gameObject);
        }

        int i = 0;
        float initialYLocation = -40;
        float yIncrement = -75;
        ItemManager itemManager = FindObjectOfType<PlayerController>().GetComponent<ItemManager>();
        foreach (LightItem lightItem in lightItems)
        {
            GameObject ItemDescPanel = Instantiate(ItemDescPanelPrefab, transform.position, Quaternion.identity);
            ItemDescPanel.transform.SetParent(ContentContainer.transform, false);
            ItemDescPanel.transform.localPosition = new Vector3(130, initialYLocation + (i * yIncrement), 0);
            Sprite sprite = GetItemFromItemsCollection(lightItem.name).sprite;
            int quantity = itemManager.GetItemQuantity(lightItem.name);
            // A row switches to UnavailableSprite when the player holds fewer than requested. Its
            // text reads held over required, for example "2 / 3".
            if (quantity < lightItem.quantity)
            {
                ItemDescPanel.GetComponent<Image>().sprite = UnavailableSprite;
            }
            ItemDescPanel.GetComponent<UpgradeItemDescPanelManager>().UpdateDescPanel(lightItem.name, sprite, quantity.ToString() + " / " + lightItem.quantity.ToString());
            i++;
        }
    }

    /// <summary>
    /// Removes the handlers that Start added.
    /// </summary>
    private void OnDestroy()
    {
        playerInputActions.BookDeposit.Close.performed -= Close_performed;
        playerInputActions.BookDeposit.Interact.performed -= Interact_performed;
    }

    /// <summary>
    /// Linear search of the scene's ItemsCollection that returns the first item whose name matches,
    /// or null if none matches.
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
    private void OpenBookDepositCanvas()
    {
        BookDepositCanvas.SetActive(true);
        ShowListItemsOnCanvas(libraryRequestedItems[Selected].items);
    }
    /// <summary>
    /// Pays the selected request. If no PlayerController is found in the scene, it uses the one
    /// held by PlayerControllerManager. The paid amount goes into the localized confirmation as
    /// "totalMoney", and the amount is also reported to the AchievementTracker.
    /// </summary>
    private void HandleSendingMoney()
    {
        playerController = FindObjectOfType<PlayerController>();
        if(playerController==null)
        {
            playerController = FindObjectOfType<PlayerControllerManager>().playerController;
        }
        playerController.AddMoney(libraryRequestedItems[Selected].MoneySent);
        LocalizedString localizedString = new LocalizedString("MainCityUI", "library_money_confirmation");
        localizedString.Arguments = new object[] { new Dictionary<string, string> { { "totalMoney", libraryRequestedItems[Selected].MoneySent.ToString() } } };
        HandleBatNotification(localizedString.GetLocalizedString());
        completedRequests[Selected].SetActive(true);
        LibrarianDialogManager.CurrentQuestDialogNumber = libraryRequestedItems[Selected].CurrentQuestDialogNum;
        hasItemsToSubmit = false;
        FindObjectOfType<AchievementTracker>().HandleMoneyEarned(libraryRequestedItems[Selected].MoneySent);
    }
    /// <summary>
    /// The first pass checks every requested item without stopping early, and nothing is taken
    /// unless all of them are met. The second pass removes each item and shows one message per
    /// item, for example "3 x" followed by the name. A failed check only plays the AudioSource.
    /// </summary>
    private void CheckForItems()
    {
        ItemManager itemManager = playerController.GetComponent<ItemManager>();
        bool hasAll = true;
        foreach (LightItem lightItem in libraryRequestedItems[Selected].items)
        {
            if (itemManager.hasItem(lightItem.name))
            {
                if (itemManager.GetItemQuantity(lightItem.name) < lightItem.quantity)
                {
                    hasAll = false;
                }
            }
            else
            {
                hasAll = false;
            }
        }
        if (hasAll)
        {
            foreach (LightItem lightItem in libraryRequestedItems[Selected].items)
            {
                itemManager.RemoveItems(lightItem.name, lightItem.quantity);
                LocalizedString localizedString = new LocalizedString("MainCityUI", "bookdepositmessage");
                localizedString.Arguments = new object[] { new Dictionary<string, string> { { "items", lightItem.quantity.ToString() + " x " + lightItem.name } } };
                HandleNotification(localizedString.GetLocalizedString());
            }
            hasItemsToSubmit = true;
            StartCoroutine(HideMarkerHandler());
        }
        else
        {
            GetComponent<AudioSource>().Play();
        }
    }

    /// <summary>
    /// Waits 0.1 seconds, then hides the marker prompt, turns off the marker and its tutorial
    /// indicator, and closes the panel.
    /// </summary>
    private IEnumerator HideMarkerHandler()
    {
        yield return new WaitForSeconds(0.1f);
        onMarkerHideNotify?.Invoke();
        booksDepositMarkerHanndler.enabled = false;
        booksDepositMarkerHanndler.GetComponent<BookDepositManager>().HideTutorialIndicator();
        gameObject.SetActive(false);
    }

    private void HandleBatNotification(string message)
    {
        BatNotificationManager batNotificationManager = FindObjectOfType<BatNotificationManager>();
        batNotificationManager.ShowNotification(message);
    }

    private void HandleNotification(string message)
    {
        ConsumtionNotificationManager consumtionNotificationManager = FindObjectOfType<ConsumtionNotificationManager>();
        consumtionNotificationManager.ShowNotifications(message);
    }
}

/// <summary>
/// One library request: the items and quantities needed, the money paid for them, and the quest
/// dialog number the librarian is set to after payment.
/// </summary>
[System.Serializable]
public class LibraryRequestedItems
{
    public List<LightItem> items;
    public int MoneySent;
    public int CurrentQuestDialogNum;
}
