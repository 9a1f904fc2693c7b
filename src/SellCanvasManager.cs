/*
 * Runs a store screen where the player gives up inventory items in exchange for money. OnEnable
 * subscribes the input handlers, then builds one row and one CartItem for each catalogue item that
 * ItemsCollection does not hide, and opens the canvas. PanelItems, cartItems and listItems are
 * filled together, so one index addresses all three. Up/down moves the selection, left/right sets
 * that row's quantity within what the player owns, and holding Buy for HoldTimer seconds completes
 * the trade. OnDisable unsubscribes, disables the map and destroys the rows.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using UnityEngine.Localization;

public class SellCanvasManager : MonoBehaviour
{
    [Header("Store Information")]
    public string StoreName;
    /// <summary>
    /// The store's catalogue: item names with a price per unit.
    /// </summary>
    public List<BuyItem> buyItems;
    public Vector3 Offset;
    /// <summary>
    /// Rows per column. After this many rows, the next row starts in the second column.
    /// </summary>
    public int ItemsPerColumn;
    [Header("Canvas Information")]
    public GameObject BuyCanvas;
    public Text StoreText;
    public GameObject PanelParent;
    public Text TotalPrice;
    public Slider BuySlider;
    public GameObject SliderFill;
    public GameObject BuyListItemPanelPrefab;
    public GameObject MoneyConsumedPrefab;
    public Text ItemDescriptionBox;
    public Text ItemStatsBox;

    private bool isOpen;
    private float TimeRemaingToNextButtonPress = 0;
    /// <summary>
    /// Seconds between accepted stick steps. It is shared by up/down and left/right, so a step on
    /// one axis also delays the other.
    /// </summary>
    private float ButtonPressDelateTime = 0.5f;
    /// <summary>
    /// -1 means no row is selected. Left/right does nothing until an up/down press picks a row.
    /// </summary>
    private int selected = -1;
    private List<BuyItem> listItems;
    private List<GameObject> PanelItems;
    private List<CartItem> cartItems;
    /// <summary>
    /// What the current cart is worth: the sum of quantity × price, recomputed by RecalculateCart.
    /// </summary>
    public int AmountToBePaid = 0;
    private PlayerController playerController;
    /// <summary>
    /// Seconds that Buy must be held to complete a trade.
    /// </summary>
    private float HoldTimer = 1f;
    private float HoldTimeElapsed;
    private GameObject MoneyConsumedGM;
    private PlayerInputActions playerInputActions;
    private bool isBuying;

    private void Awake()
    {
        playerInputActions = new PlayerInputActions();
    }

    /// <summary>
    /// Releasing Buy before the hold finishes resets the progress and empties the slider.
    /// </summary>
    private void Buy_canceled(InputAction.CallbackContext obj)
    {
        if (isOpen)
        {
            if (isBuying)
            {
                isBuying = false;
                HoldTimeElapsed = 0;
                BuySlider.value = 0;
            }
        }
    }

    private void Buy_started(InputAction.CallbackContext obj)
    {
        if (isOpen)
        {
            isBuying = true;
        }
    }

    private void Close_performed(InputAction.CallbackContext obj)
    {
        if (isOpen)
        {
            HandleClose();
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (isOpen)
        {
            if (isBuying)
            {
                // Hold progress is counted in scaled time. With HoldTimer 1, the slider shows 0.4
                // after 0.4 s. The slider only moves when the cart has value, but HandleBuy runs
                // after a full hold whatever the amount.
                HoldTimeElapsed += Time.deltaTime;
                if (this.AmountToBePaid > 0)
                {
                    SliderFill.SetActive(true);
                    BuySlider.value = (HoldTimeElapsed / HoldTimer);
                }
                if (HoldTimeElapsed >= HoldTimer)
                {
                    HandleBuy();
                    // Progress restarts while Buy is still held, so holding on repeats the trade
                    // every HoldTimer seconds.
                    HoldTimeElapsed = 0;
                    SliderFill.SetActive(false);
                }
            }

            Vector2 input = playerInputActions.BuyManager.Select.ReadValue<Vector2>();
            HandleUpDown(input.y);
            HandleLeftRight(input.x);
        }
    }

    private void OnEnable()
    {
        isOpen = true;
        // Handlers are added here and removed in OnDisable, so each opening subscribes them once.
        playerInputActions.BuyManager.Close.performed += Close_performed;
        playerInputActions.BuyManager.Buy.started += Buy_started;
        playerInputActions.BuyManager.Buy.canceled += Buy_canceled;
        playerInputActions.BuyManager.Enable();
        this.HoldTimeElapsed = 0;
        // The rows are built anew, so none is selected until an up/down press picks one.
        this.selected = -1;
        this.PanelItems = new List<GameObject>();
        this.cartItems = new List<CartItem>();
        this.AmountToBePaid = 0;
        this.TotalPrice.text = "$0";
        BuildList();
        this.StoreText.text = StoreName;
        this.playerController = FindObjectOfType<PlayerController>();
        this.playerController.HandleDialogShowing();
        this.BuyCanvas.SetActive(true);
        // The cart is empty here, so the amount is 0 and this only sets the plus buttons against
        // the player's full Money.
        RecalculateCart();
    }

    private void OnDisable()
    {
        isOpen = false;
        playerInputActions.BuyManager.Close.performed -= Close_performed;
        playerInputActions.BuyManager.Buy.started -= Buy_started;
        playerInputActions.BuyManager.Buy.canceled -= Buy_canceled;
        playerInputActions.BuyManager.Disable();
        HoldTimeElapsed = 0;
        AmountToBePaid = 0;
        ClearPanelsFromContentArea();

        if (BuyCanvas != null)
        {
            BuyCanvas.SetActive(false);
        }
    }

    private void HandleLeftRight(float xAxis)
    {
        // A row's quantity is capped at how many of that item the player holds.
        ItemManager itemManager = FindObjectOfType<PlayerController>().GetComponent<ItemManager>();

        if (TimeRemaingToNextButtonPress > 0)
        {
            TimeRemaingToNextButtonPress -= Time.deltaTime;
            return;
        }

        if (xAxis > 0.9f || xAxis < -0.9f)
        {
            if (selected < 0)
            {
                return;
            }

            TimeRemaingToNextButtonPress = ButtonPressDelateTime;

            // Since |xAxis| > 0.9, exactly one of these tests holds: left subtracts one, right adds
            // one.
            if (xAxis < 0.9f)
            {
                cartItems[selected].Quantity = cartItems[selected].Quantity - 1;
                // Example: when holding 3, left from quantity 0 gives -1, which clamps to 0. Right
                // from 3 gives 4, which clamps back to 3.
                cartItems[selected].Quantity = Mathf.CeilToInt(Mathf.Clamp(cartItems[selected].Quantity, 0, itemManager.GetItemQuantity(cartItems[selected].ItemName)));
            }

            if (xAxis > -0.9f)
            {
                cartItems[selected].Quantity = cartItems[selected].Quantity + 1;
                cartItems[selected].Quantity = Mathf.FloorToInt(Mathf.Clamp(cartItems[selected].Quantity, 0, itemManager.GetItemQuantity(cartItems[selected].ItemName)));
            }

            // The row's displayed quantity is updated before the total is recalculated.
            PanelItems[selected].GetComponentInChildren<BuyListItem>().UpdateQuantity(cartItems[selected].Quantity);

            RecalculateCart();
        }
    }


    private void HandleUpDown(float yAxis)
    {
        if (TimeRemaingToNextButtonPress > 0)
        {
            TimeRemaingToNextButtonPress -= Time.deltaTime;
            return;
        }

        if (yAxis > 0.9f || yAxis < -0.9f)
        {
            int OldItem = selected;
            TimeRemaingToNextButtonPress = ButtonPressDelateTime;

            if (yAxis > 0.9f)
            {
                selected -= 1;
                // From -1 (nothing selected), up gives -2, which clamps to 0, and down gives 0.
                // Either press therefore selects the first row.
                selected = Mathf.CeilToInt(Mathf.Clamp(selected, 0, listItems.Count - 1));
            }

            if (yAxis < -0.9f)
            {
                selected += 1;
                selected = Mathf.FloorToInt(Mathf.Clamp(selected, 0, listItems.Count - 1));
            }

            if (OldItem != -1)
            {
                // The previous row's background becomes fully transparent. The check skips this on
                // the first selection, when there is no previous row.
                PanelItems[OldItem].GetComponent<Image>().color = new Color(0, 0, 0, 0);
            }

            PanelItems[selected].GetComponent<Image>().color = new Color(255, 255, 255, 1);
            // The description and stats come from the ItemsCollection entry with the same name as
            // the selected listing.
            Item item = GetItemFromItemsCollection(listItems[selected].ItemName);
            UpdateDescription(item);
            UpdateStats(item);
        }
    }

    private void UpdateDescription(Item selectedItemFromCollection)
    {
        if (ItemDescriptionBox == null)
        {
            Debug.Log("PJ Error -> Description TextField Not Set in BuyManagerOpener in [" + StoreName + "]");
            return;
        }
        // An empty description hides the box instead of showing it blank.
        if (selectedItemFromCollection.Description != "")
        {
            ItemDescriptionBox.gameObject.SetActive(true);
            ItemDescriptionBox.text = selectedItemFromCollection.Description;
        }
        else
        {
            ItemDescriptionBox.gameObject.SetActive(false);
        }
    }

    private void UpdateStats(Item selectedItemFromCollection)
    {

        if (ItemStatsBox == null)
        {
            Debug.Log("PJ Error -> Stats TextField Not Set in BuyManagerOpener in [" + StoreName + "]");
            return;
        }
        // The stats box only shows placeholder text, chosen by whether the item has been
        // researched.
        if (selectedItemFromCollection.hasBeenResearched)
        {
            ItemStatsBox.text = "Stats Are being displayed";
        }
        else
        {
            ItemStatsBox.text = "Research Required";
        }
    }


    /// <summary>
    /// Looks up a listed item's price by name with a linear scan. A name that is not listed gives
    /// 0.
    /// </summary>
    public int GetPrice(string name)
    {
        foreach (BuyItem item in buyItems)
        {
            if (item.ItemName == name)
            {
                return item.Price;
            }
        }
        return 0;
    }

    /// <summary>
    /// Removes each cart quantity from the player's items, zeroes that quantity and its row, pays
    /// out AmountToBePaid, and then shows a "+$" popup. counter follows cartItems, which lines up
    /// with PanelItems because BuildList adds to both lists together.
    /// </summary>
    private void HandleBuy()
    {
        int counter = 0;
        PlayerController playerController = FindObjectOfType<PlayerController>();
        ItemManager itemManager = playerController.GetComponent<ItemManager>();

        foreach (CartItem item in cartItems)
        {
            if (item.Quantity > 0)
            {
                itemManager.RemoveItems(item.ItemName, item.Quantity);
                item.Quantity = 0;
                PanelItems[counter].GetComponentInChildren<BuyListItem>().UpdateQuantity(0);
            }
            counter++;
        }

        playerController.AddMoney(AmountToBePaid);

        // The popup is parented under PanelParent and moved 100 units right. Only the latest popup
        // is kept in MoneyConsumedGM, for HandleClose to remove.
        MoneyConsumedGM = Instantiate(MoneyConsumedPrefab, this.transform.position, Quaternion.identity);
        MoneyConsumedGM.transform.SetParent(PanelParent.transform, false);
        MoneyConsumedGM.transform.localPosition += new Vector3(100, 0, 0);
        MoneyConsumedGM.GetComponent<Text>().text = "+$" + AmountToBePaid.ToString();

        // All quantities are now zero, so the total and its label are reset to match.
        AmountToBePaid = 0;
        TotalPrice.text = "$0";
    }

    private void HandleClose()
    {
        if (MoneyConsumedGM != null)
        {
            Destroy(MoneyConsumedGM);
        }
        // The store's marker is marked for extraction, so Interact opens the menu again.
        GetComponentInParent<MarkerHandler>().needsExtraction = true;
        this.playerController.HandleDialogHiding();
        // Deactivating this object triggers OnDisable, which unsubscribes the input handlers and
        // destroys the rows.
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Hidden items take no slot, because counter only advances for rows that are shown. Example
    /// with ItemsPerColumn 3: rows sit at y 0, -30 and -60 at x -250, then the fourth starts again
    /// at y 0 with x 250.
    /// </summary>
    private void BuildList()
    {
        float StartX = -250;
        int counter = 0;
        listItems = new List<BuyItem>();
        foreach (BuyItem item in buyItems)
        {
            // Each catalogue name has to exist in ItemsCollection. Its isHiddenByBuy flag keeps it
            // off this list.
            Item SelectedItemFormItemCollection = GetItemFromItemsCollection(item.ItemName);
            if (SelectedItemFormItemCollection.isHiddenByBuy)
            {
                continue;
            }
            float StartY = counter * -30;
            GameObject BuyListItemPanel = Instantiate(BuyListItemPanelPrefab);
            BuyListItemPanel.transform.SetParent(PanelParent.transform, false);
            BuyListItemPanel.transform.localPosition += new Vector3(StartX, StartY, 0);
            Sprite ipicture = GetSpriteForItem(item.ItemName);
            // Each row starts at quantity 0 with the catalogue price.
            BuyListItemPanel.GetComponentInChildren<BuyListItem>().SetItemValues(ipicture,0,item.Price, item.ItemName);
            this.PanelItems.Add(BuyListItemPanel);
            CartItem cartItem = new CartItem();
            cartItem.ItemName = item.ItemName;
            cartItem.Price = item.Price;
            cartItem.Quantity = 0;
            cartItems.Add(cartItem);
            listItems.Add(item);
            counter++;

            if (counter >= ItemsPerColumn)
            {
                counter = 0;
                StartX = 250;

            }
        }
    }

    private Sprite GetSpriteForItem(string name)
    {
        foreach (Item item in FindObjectOfType<ItemsCollection>().items)
        {
            if (item.name == name)
            {
                return item.sprite;
            }
        }

        return null;
    }

    /// <summary>
    /// Returns the first ItemsCollection entry with this name, or null if there is none.
    /// </summary>
    private Item GetItemFromItemsCollection(string name)
    {
        foreach (Item item in FindObjectOfType<ItemsCollection>().items)
        {
            if (item.name == name)
            {
                return item;
            }
        }
        return null;
    }

    /// <summary>
    /// Called from OnDisable. OnEnable then creates a fresh list.
    /// </summary>
    private void ClearPanelsFromContentArea()
    {
        foreach (GameObject go in PanelItems)
        {
            Destroy(go);
        }
        PanelItems.Clear();
    }

    /// <summary>
    /// Works in two passes: first the total, then each row's plus button compared against Money
    /// minus the total. Example: with Money 50 and a cart worth 20, moneyLeft is 30, so a row
    /// priced 40 loses its plus button and one priced 25 keeps it.
    /// </summary>
    private void RecalculateCart()
    {
        AmountToBePaid = 0;
        foreach (CartItem item in cartItems)
        {
            if (item.Quantity > 0)
            {
                AmountToBePaid += (item.Quantity * item.Price);
            }

        }
        TotalPrice.text = "$" + AmountToBePaid.ToString();
        float moneyLeft = playerController.Money - AmountToBePaid;
        int i = 0;
        foreach (CartItem item in cartItems)
        {
            if (item.Price > moneyLeft)
            {
                PanelItems[i].GetComponentInChildren<BuyListItem>().DisablePlusButton();
            }
            else
            {
                PanelItems[i].GetComponentInChildren<BuyListItem>().EnablePlusButton();
            }
            i++;

        }
    }
}
