/*
 * Runs the upgrade screen for one building. UpgradeManager fills itemname, lightItems,
 * upgradeSprite and upgradeManager, then enables this object. OnEnable defers three coroutines by
 * one frame: one plays the open sound, one lists the required items with the player's counts, and
 * one opens input and the player's dialog state. Holding the upgrade action fills HoldKey over
 * TimeToUpdate seconds. When it is full, HandleUpgrade either removes the items and asks
 * UpgradeManager to apply the upgrade, or plays the error sound. ClearOutItems empties the fields
 * UpgradeManager set, so they must be filled again before each opening.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.InputSystem;
using UnityEngine.Localization;
using System;

public class UpgradeCanvasManager : MonoBehaviour
{
    public Text UpgradeText;
    public List<LightItem> lightItems;

    public string itemname;

    public UpgradeManager upgradeManager;

    public Sprite upgradeSprite;

    public GameObject ContentContainer;

    public GameObject ItemDescPanelPrefab;

    public Sprite UnavailableSprite;

    public Image UpgradeImage;

    public Image HoldKey;

    [Header("Audio for interations")]
    public AudioClip OpenSound;

    public AudioClip ErrorSound;

    bool isOpen;

    float CurrentTimeToUpdate;

    public float TimeToUpdate;

    PlayerInputActions playerInputActions;

    bool isInUpgrade;

    /// <summary>
    /// Raised with an event name, a key of SUCCESS or FAIL, and the upgrade name; with no handler
    /// attached, nothing happens.
    /// </summary>
    public delegate void OnHandleAnalytics(string CustomEventName, string CustomEventKey, string CustomEventValue);
    public static event OnHandleAnalytics onHandleAnalytics;


    PlayerController playerController;

    private void Awake()
    {
        // Created in Awake so the map exists before the handlers subscribe in Start and before the
        // enable coroutine switches it on.
        playerInputActions = new PlayerInputActions();
    }

    // Start is called before the first frame update
    void Start()
    {
        // Subscribed once and removed in OnDestroy; every handler ignores input unless isOpen is
        // set.
        playerInputActions.Upgrade.Close.performed += Close_performed;
        playerInputActions.Upgrade.UpgradeItem.started += UpgradeItem_started;
        playerInputActions.Upgrade.UpgradeItem.canceled += UpgradeItem_canceled;
        playerController = FindObjectOfType<PlayerController>();
    }

    /// <summary>
    /// Releasing the action early resets progress to zero, so the hold must be continuous.
    /// </summary>
    private void UpgradeItem_canceled(InputAction.CallbackContext obj)
    {
        if (isOpen)
        {
            isInUpgrade = false;
            CurrentTimeToUpdate = 0;
            HoldKey.fillAmount = 0;
        }
    }

    private void UpgradeItem_started(InputAction.CallbackContext obj)
    {
        if (isOpen)
        {
            isInUpgrade = true;
        }
    }

    private void Close_performed(InputAction.CallbackContext obj)
    {
        if (isOpen)
        {
            isOpen = false;
            // Read before ClearOutItems, because that method sets upgradeManager to null.
            upgradeManager.GetComponentInParent<MarkerHandler>().needsExtraction=true;
            ClearOutItems();
            gameObject.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (isOpen&&isInUpgrade)
        {
            // With TimeToUpdate 2 at 60 frames a second, each frame adds about 0.0167, and the
            // fill reaches 1 after about 120 frames.
            CurrentTimeToUpdate += Time.deltaTime;
            HoldKey.fillAmount = CurrentTimeToUpdate / TimeToUpdate;
            if (CurrentTimeToUpdate>=TimeToUpdate)
            {
                HandleUpgrade();                
                // The reset follows HandleUpgrade. After a failure isInUpgrade is already false,
                // so filling stops until a new press.
                CurrentTimeToUpdate = 0;
                HoldKey.fillAmount = 0;
            }
        }
    }

    void HandleBatNotification(string message)
    {
        FindObjectOfType<BatNotificationManager>().ShowNotification(message);
    }



    void HandleUpgrade()
    {

        //Get the item managed for the player
        ItemManager itemManager = playerController.GetComponent<ItemManager>();
        //If idem is altar and upgrade level is 3 via button press, check if the last quest is completed
        if (itemname=="Altar"&&upgradeManager.UpgradeLevel==3)
        {
            //Get village state
            CastleUpdater[] castleUpdaters=FindObjectsOfType<CastleUpdater>();

            // Keeps the last updater whose isChurch is false. FindObjectsOfType returns objects in
            // no set order, so with several such updaters any one may be used.
            CastleUpdater updater = new CastleUpdater();
            foreach (var item in castleUpdaters)
            {
                if (!item.isChurch)
                {
                    updater = item;
                }
            }
            // At level 3 the Altar may be upgraded only when the castle state is 3. Otherwise the
            // screen shows a notice and closes without taking any items.
            if (updater.CastleSelectedState!=3)
            {
                LocalizedString localKey = new LocalizedString("MainCityUI", "altar_update_unavailable");
                HandleBatNotification(localKey.GetLocalizedString());
                isOpen = false;
                ClearOutItems();
                gameObject.SetActive(false);
                return;
            }
        }

        //Loop through required items and check if player has it all: 
        List<LightItem> TempItems=new List<LightItem>();
        // Each required entry is checked on its own against the full stock. For example, needing 3
        // wood while holding 5 passes.
        foreach (LightItem lightItemToUpgrade in lightItems)
        {
            int itemQty = itemManager.GetItemQuantity(lightItemToUpgrade.name);
            if (itemQty>=lightItemToUpgrade.quantity)
            {
                TempItems.Add(lightItemToUpgrade);
            }
        }

        //Dispatch successful if total matches.
        if (TempItems.Count==lightItems.Count)
        {
            //Remove items
            foreach (LightItem lightItemToUpgrade in lightItems)
            {
                // Removal runs only after every entry has passed, so a failed upgrade never takes
                // some of the items.
                itemManager.RemoveItems(lightItemToUpgrade.name, lightItemToUpgrade.quantity);
            }
            // HandleUpdate only activates the current level's GameObjectToActivate; this method
            // does not change UpgradeLevel.
            upgradeManager.HandleUpdate();
            isOpen = false;
            // Called before ClearOutItems so upgradeManager is still set when its name is read.
            HandleAnalytics("UPGRADEMANAGEREvent", "SUCCESS", upgradeManager.UpgradeName);
            ClearOutItems();
            gameObject.SetActive(false);
        }
        else //Fail upgrade
        {
            // Requires an AudioSource on this object.
            AudioSource _AudioSource = GetComponent<AudioSource>();
            _AudioSource.clip = ErrorSound;
            _AudioSource.Play();
            isInUpgrade = false;
            HandleAnalytics("UPGRADEMANAGEREvent", "FAIL", upgradeManager.UpgradeName);
        }
    }


    //When obejct is enabled
    private void OnEnable()
    {
        // All three coroutines wait one frame, so sound, canvas contents and input start together
        // on the frame after enabling.
        StartCoroutine(PlayOpenSound());
        StartCoroutine(StartBuild());
        StartCoroutine(StartEnableStuff());

    }

    IEnumerator PlayOpenSound()
    {
        yield return null;
        AudioSource _AudioSource = GetComponent<AudioSource>();
        _AudioSource.clip = OpenSound;
        _AudioSource.Play();
    }

    IEnumerator StartEnableStuff()
    {
        yield return null;
        isOpen = true;
        // The Upgrade map is enabled only here and disabled in OnDisable, so its actions do not
        // fire while the screen is hidden.
        playerInputActions.Upgrade.Enable();
        playerController.HandleDialogShowing();
    }

    IEnumerator StartBuild()
    {
        yield return null;
        BuildCanvas(itemname, lightItems, upgradeSprite);
    }

    private void OnDisable()
    {
        playerInputActions.Upgrade.Disable();
    }

    private void OnDestroy()
    {
        playerInputActions.Upgrade.Close.performed -= Close_performed;
        playerInputActions.Upgrade.UpgradeItem.started -= UpgradeItem_started;
        playerInputActions.Upgrade.UpgradeItem.canceled -= UpgradeItem_canceled;
    }

    void BuildCanvas(string itemname, List<LightItem> lightItems, Sprite upgradeSprite)
    {
        UpdateUpgradeTextToLLocalizedText(itemname);
        ShowListItemsOnCanvas(lightItems);
        UpgradeImage.sprite = upgradeSprite;
        UpgradeImage.preserveAspect = true;
    }

    //Get one item from playe scene collection
    Item GetItemFromItemsCollection(string name)
    {
        // Linear search by item name.
        foreach (var item in FindObjectOfType<ItemsCollection>().items)
        {
            if (item.name==name)
            {
                return item;
            }
        }
        // Returns null when no item has that name.
        return null;
    }

    //Show all the items in the list and generate in instantiate them in canvas scroll
    void ShowListItemsOnCanvas(List<LightItem> lightItems)
    {
        //Create a list avaialble for quantities for disablity when not able
        List<Transform> items = new List<Transform>();

        //Fill the items with needed components
        foreach (Transform child in ContentContainer.transform)
        {
            // Children are gathered first and destroyed in a second loop, not while the transform
            // is being iterated. Destroy takes effect at the end of the frame.
            items.Add(child);
        }
        //Clean out the prefabs from canvas
        foreach (Transform t in items)
        {
            Destroy(t.gameObject);
        }

        // Panel n sits at x 100 and y -25 + n × -50. So panel 0 is at -25, panel 1 at -75 and
        // panel 2 at -125.
        int count = 0;
        float topPos = -25;
        float HeightSpacer = -50;
        foreach (var lightItem in lightItems)
        {
            GameObject newPanel = Instantiate(ItemDescPanelPrefab);
            // Passing false keeps the prefab's local values relative to the container instead of
            // its world position.
            newPanel.transform.SetParent(ContentContainer.transform, false);
            newPanel.transform.localPosition = new Vector3(100, topPos + (count * +HeightSpacer), 0);
            Sprite ItemIcon = GetItemFromItemsCollection(lightItem.name).sprite;
            int QuantityPlayerHas = playerController.GetComponent<ItemManager>().GetItemQuantity(lightItem.name);
            // A row the player cannot cover gets UnavailableSprite; the text reads "have / need",
            // such as "2 / 5".
            if (QuantityPlayerHas < lightItem.quantity)
            {
                newPanel.GetComponent<Image>().sprite = UnavailableSprite;
            }
            newPanel.GetComponent<UpgradeItemDescPanelManager>().UpdateDescPanel(lightItem.name, ItemIcon, QuantityPlayerHas.ToString() + " / " + lightItem.quantity.ToString());
            count++;
        }
    }

    /// <summary>
    /// Clears the list UpgradeManager created for this opening, which is a copy, so its own
    /// upgradeItems entries stay intact.
    /// </summary>
    void ClearOutItems()
    {
        // The check skips the call when no PlayerController was found.
        if (playerController)
        {
            playerController.HandleDialogHiding();
        }
        isInUpgrade = false;
        CurrentTimeToUpdate = 0;
        HoldKey.fillAmount = 0;
        lightItems.Clear();
        upgradeManager = null;
        itemname = "";
    }

    void UpdateUpgradeTextToLLocalizedText(string itemname)
    {

        // If the lookup throws, the exception is logged and the text keeps its previous value.
        try
        {
            var localKey = new LocalizedString("MainCityUI", "upgrade_text");
            Dictionary<string, string> input = new Dictionary<string, string>();
            input.Add("itemname", itemname);
            // The dictionary supplies the value for an itemname placeholder in the localized
            // string.
            localKey.Arguments = new object[] { input };
            UpgradeText.text = localKey.GetLocalizedString();
        }
        catch (Exception e)
        {
            Debug.Log(e);
        }

    }

    void HandleAnalytics(string CustomEventName, string CustomEventKey, string CustomEventValue)
    {
        onHandleAnalytics?.Invoke(CustomEventName, CustomEventKey, CustomEventValue);
    }
}
