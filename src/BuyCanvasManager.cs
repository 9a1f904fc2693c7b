/*
 * Runs a store screen that shows one row per visible stock entry. The gamepad's vertical axis
 * moves a highlight and its horizontal axis changes quantities. Holding the buy button for
 * HoldTimer seconds completes the purchase. BuildList fills three parallel lists (PanelItems,
 * cartItems and listItems) together, so the selected index or a loop counter refers to the same
 * item in all three. RecalculateCart keeps the total and the plus-icon dimming in step with the
 * player's money after each change. Bought units go into the player's ItemManager while it has
 * space, and otherwise drop into the world as pickups.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Localization;
using UnityEngine.InputSystem;
using Pathfinding;
public class BuyCanvasManager : MonoBehaviour
{
    /// <summary>
    /// Index of the highlighted row in PanelItems, cartItems and listItems. OnEnable sets it to 0
    /// and HandleUpDown keeps it within 0..listItems.Count-1.
    /// </summary>
    private int selected = -1;
     private bool isOpen = false;
    [Header("Store Information")]
     public string StoreName;
     /// <summary>
     /// Stock as configured. Entries whose collection item has isHiddenByBuy get no row, so indices
     /// here need not match selected.
     /// </summary>
     public List<BuyItem> buyItems;
     /// <summary>
     /// World offset from this object where units that do not fit the inventory are dropped, with
     /// up to 0.02 of random jitter on x and y.
     /// </summary>
     public Vector3 Offset;
     /// <summary>
     /// Rows per column. When a column fills, BuildList restarts the rows at x 250.
     /// </summary>
     public int ItemsPerColumn;
     

     /// <summary>
     /// Cooldown shared by both stick axes: a press on either axis blocks both for
     /// ButtonPressDelateTime seconds. Each axis handler subtracts the frame time while the
     /// cooldown is positive.
     /// </summary>
     private float TimeRemaingToNextButtonPress;
     private float ButtonPressDelateTime = 0.5f;

     /// <summary>
     /// Seconds the buy button must be held before HandleBuy runs; the slider shows
     /// HoldTimeElapsed/HoldTimer.
     /// </summary>
     private float HoldTimer = 1.0f;

    [Header("Canvas Information")]
     public GameObject BuyCanvas;
     public Text StoreText;
     public GameObject PanelParent;
     public GameObject ItemPanel;
    
     public Text TotalPrice;

     public Slider BuySlider;
     public GameObject SliderFill;

     public GameObject BuyListItemPanelPrefab;
     public GameObject MoneyConsumedPrefab;

     public Text ItemName;
     public Text ItemDescriptionBox;
     public Text ItemStatsBox;

     /// <summary>
     /// Visible stock entries in row order, rebuilt by BuildList. HandleBuy takes the prefab for
     /// dropped units from here.
     /// </summary>
     private List<BuyItem> listItems;
     /// <summary>
     /// Row objects made by BuildList, destroyed and cleared in OnDisable.
     /// </summary>
     private List<GameObject> PanelItems;
     /// <summary>
     /// One quantity line per visible row, recreated empty on each enable, so a cart is not kept
     /// between visits.
     /// </summary>
     private List<CartItem> cartItems;

     /// <summary>
     /// Sum of Quantity times Price over the cart, recomputed by RecalculateCart after every
     /// quantity change.
     /// </summary>
     public int AmountToBePaid = 0;

     /// <summary>
     /// Upper bound for a single row's quantity.
     /// </summary>
     private int MaxQuantityToBuy = 99;

     private PlayerController playerController;

     /// <summary>
     /// Counts up while the buy button is held.
     /// </summary>
     private float HoldTimeElapsed = 0;

     /// <summary>
     /// Holds only the latest floating "-$" text. HandleClose destroys it if it still exists.
     /// </summary>
     private GameObject MoneyConsumedGM;
     public ScrollRect scrollRect;
     /// <summary>
     /// Added to the scroll position computed for the selected row.
     /// </summary>
     public Vector2 offset2;

     [Header("SFX")]
    public AudioClip BuySound;
    public AudioClip SelectSound;
    public AudioClip ErrorSound;
     

    private PlayerInputActions playerInputActions;
    private bool isBuying = false;

    private AudioSource audioSource;

    /// <summary>
    /// Looked up among the parents in Start; HandleClose tolerates it being absent.
    /// </summary>
    private MarkerHandler ParentMarkerHandler;

    void Awake()
    {
        // Created in Awake because the first OnEnable, which enables the map, runs before Start.
        playerInputActions = new PlayerInputActions();
    }

     void Start() 
     {
          ParentMarkerHandler = GetComponentInParent<MarkerHandler>();


          // Handlers are attached once. They fire only while OnEnable..OnDisable keep the
          // BuyManager map enabled, and each also checks isOpen.
          playerInputActions.BuyManager.Close.performed += Close_performed;
          playerInputActions.BuyManager.Buy.started += Buy_started;
          playerInputActions.BuyManager.Buy.canceled += Buy_canceled;
     }

     private void Buy_canceled(InputAction.CallbackContext obj)
     {
          if(isOpen)
          {
               if(isBuying)
               {
                    // Releasing early throws away the progress, so a purchase needs one unbroken
                    // hold.
                    isBuying = false;

                    HoldTimeElapsed = 0;
                    BuySlider.value = 0;
               }
          }
     }

     private void Buy_started(InputAction.CallbackContext obj)
     {
          if(isOpen)
          {
               // Only flags the hold; Update does the timing.
               isBuying = true;
          }
     }

     private void Close_performed(InputAction.CallbackContext obj)
     {
          if(isOpen)
          {
               HandleClose();
          }
     }

     void Update()
     {
          if(isOpen)
          {
               if(isBuying)
               {
                    HoldTimeElapsed += Time.deltaTime;

                    // The slider shows only with a non-empty cart, but the hold is counted either
                    // way.
                    if(AmountToBePaid>0)
                    {
                         SliderFill.SetActive(true);
                         BuySlider.value = HoldTimeElapsed/HoldTimer;
                    }


                    // The purchase runs at the threshold even with an empty cart. The timer then
                    // restarts while the button stays down, so a 2.5 second hold runs HandleBuy at
                    // about 1 and 2 seconds.
                    if(HoldTimeElapsed >= HoldTimer)
                    {
                         HandleBuy();

                         HoldTimeElapsed = 0;
                         SliderFill.SetActive(false);
                    }
               }

               // The stick is polled every frame rather than by event.
               Vector2 gamePadSelect = playerInputActions.BuyManager.Select.ReadValue<Vector2>();
               HandleUpDown(gamePadSelect.y);
               HandleLeftRight(gamePadSelect.x);
          }
     }

     private void OnEnable() 
     {
          audioSource = GetComponent<AudioSource>();

          isOpen = true;
          selected = 0;

          playerInputActions.BuyManager.Enable();

          HoldTimeElapsed = 0;

          // The lists must exist before BuildList appends to them.
          PanelItems = new List<GameObject>();
          cartItems = new List<CartItem>();

          AmountToBePaid = 0;
          TotalPrice.text = "$0";

          BuildList();

          // The store name is the key into the PlaceNames localization table.
          LocalizedString ls = new LocalizedString("PlaceNames", "" + StoreName);
          StoreText.text = ls.GetLocalizedString();

          
               // Must be found before RecalculateCart reads the player's money, and is kept for
               // OnDisable.
               playerController = FindObjectOfType<PlayerController>();  
               playerController.HandleDialogShowing();
          
          BuyCanvas.SetActive(true);

          // Needs at least one visible row and the audio source fetched above.
          SelectAPanel(selected);

          // Sets the initial plus-icon dimming against the player's current money.
          RecalculateCart();  
     }


     private void OnDisable() 
     {
          playerController.HandleDialogHiding();

          isOpen = false;

          playerInputActions.BuyManager.Disable();

          HoldTimeElapsed = 0;

          AmountToBePaid = 0;

          // Rows are destroyed here, so the next OnEnable rebuilds them from buyItems.
          ClearPanelsFromContentArea();

          if(BuyCanvas!=null)
          {
               BuyCanvas.SetActive(false);
          }
          
          gameObject.SetActive(false);
     }
     void HandleLeftRight(float xAxis)
     {
          if(TimeRemaingToNextButtonPress > 0)
          {
               TimeRemaingToNextButtonPress -= Time.deltaTime;
          }
          else
          {
               // Only a deflection past 0.9 either way counts as a press.
               if(xAxis > 0.9f || xAxis < -0.9f)
               {
                    TimeRemaingToNextButtonPress = ButtonPressDelateTime;

                    // The outer test rules out the middle range, so left (below -0.9) enters only
                    // this branch and right only the next.
                    if(xAxis<0.9f)
                    {
                         cartItems[selected].Quantity--;
                         // Clamping keeps the quantity within 0..MaxQuantityToBuy; at 0 a left
                         // press leaves it at 0.
                         cartItems[selected].Quantity = Mathf.CeilToInt(Mathf.Clamp(cartItems[selected].Quantity, 0, MaxQuantityToBuy));
                         audioSource.clip = SelectSound;
                         audioSource.Play();
                    }
                    if(xAxis > -0.9f)
                    {
                         // One more unit is allowed only if money covers the current total plus
                         // this price. With 100 money and 80 in the cart, a 30 item is refused
                         // with the error sound and a 20 item is accepted.
                         if(playerController.Money >= (cartItems[selected].Price + AmountToBePaid))
                         {
                              cartItems[selected].Quantity+=1;
                              cartItems[selected].Quantity = Mathf.FloorToInt(Mathf.Clamp(cartItems[selected].Quantity, 0, MaxQuantityToBuy));
                              audioSource.clip = SelectSound;
                              audioSource.Play();
                         }
                         else
                         {
                              audioSource.clip = ErrorSound;
                              audioSource.Play();
                         
                         }
                    }

                    // The row text and the total are refreshed after either direction.
                    PanelItems[selected].GetComponentInChildren<BuyListItem>().UpdateQuantity(cartItems[selected].Quantity);
                    RecalculateCart();  
               }
          }
          
     }

     void HandleUpDown(float yAxis)
     {
          if(TimeRemaingToNextButtonPress > 0)
          {
               
               TimeRemaingToNextButtonPress -= Time.deltaTime;
          }


          else
          {
               if(yAxis > 0.9f || yAxis < -0.9f)
               {
                    


                    int prevSelected = selected;
                    TimeRemaingToNextButtonPress = ButtonPressDelateTime;

                    // Up moves toward index 0 and down toward the end. Both clamp, so pushing past
                    // an end leaves selected unchanged, and nothing is redrawn or played.
                    if(yAxis>0.9f)
                    {
                         selected--;
                         selected = Mathf.CeilToInt(Mathf.Clamp(selected, 0, listItems.Count-1));
                    }
                    if(yAxis < -0.9f)
                    {
                         selected++;
                         selected = Mathf.FloorToInt(Mathf.Clamp(selected, 0, listItems.Count-1));
                    }
                    
                    // Adding 10 to x undoes the 10-unit left shift that SelectAPanel applied,
                    // returning the old row to its built place.
                    if(prevSelected != -1 && selected != prevSelected)
                    {
                         
                         PanelItems[prevSelected].GetComponent<Image>().color = new Color(0,0,0,0);
                         PanelItems[prevSelected].transform.localScale = new Vector3(1,1,1);
                         PanelItems[prevSelected].transform.localPosition -= new Vector3(-10, 0,0);

                         SelectAPanel(selected);
                    }
               }
          }
     }

     private void OnDestroy() 
     {
          playerInputActions.BuyManager.Close.performed -= Close_performed;
          playerInputActions.BuyManager.Buy.started -= Buy_started;
     playerInputActions.BuyManager.Buy.canceled -= Buy_canceled;
     }

    

     /// <summary>
     /// Works on its parameter, which hides the field of the same name.
     /// </summary>
     void SelectAPanel(int selected)
     {
         PanelItems[selected].GetComponent<Image>().color = new Color(255,255,255,1f);
         // The highlight scales the row to 1.1 and shifts it 10 units left. The scroll content is
         // then moved so the row is in view, plus offset2.
         PanelItems[selected].transform.localScale = new Vector3(1.1f,1.1f,1);
         PanelItems[selected].transform.localPosition += new Vector3(-10, 0,0);
         scrollRect.content.localPosition = scrollRect.GetSnapToPositionToBringChildIntoView(PanelItems[selected].GetComponent<RectTransform>())+offset2;

          // Details are looked up in the scene's ItemsCollection by the row's item name.
          Item itm = GetItemFromItemsCollection(listItems[selected].ItemName);

          UpdateDescription(itm);
          UpdateStats(itm);

          audioSource.clip = SelectSound;
          audioSource.Play();
     }


     private void UpdateDescription(Item selectedItemFromCollection)
     {
          // When the box is missing, the method returns before ItemName is set too.
          if(ItemDescriptionBox == null)
          {
               Debug.Log("PJ Error -> Description TextField Not Set in BuyManagerOpener in [" + StoreName + "]");
               return;
          }

          // The item name is the key into the ItemsCollection localization table.
          LocalizedString ls = new LocalizedString("ItemsCollection", "" +selectedItemFromCollection.name);
          ItemName.text = ls.GetLocalizedString();

          // When the description is empty the box is hidden.
          if(selectedItemFromCollection.Description != "")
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
          if(ItemStatsBox == null)
          {
               Debug.Log("PJ Error -> Stats TextField Not Set in BuyManagerOpener in [" + StoreName + "]");
               return;
          }

          // Shows a fixed message chosen only by whether the item has been researched.
          if(selectedItemFromCollection.hasBeenResearched)
          {
               ItemStatsBox.text = "Stats Are being displayed";
          }
          else
          {
               ItemStatsBox.text = "Research Required"; 
          }
     }

     public int GetPrice(string name)
     {
          // Searches buyItems, hidden entries included. It returns the first match's price, or 0
          // when no name matches.
          foreach(BuyItem item in buyItems)
          {
               if(item.ItemName == name)
               {
                    return item.Price;
               }
          }
          return 0;    
     }

     void HandleBuy()
     {
          

          // Looks the player up again into a local that hides the field.
          PlayerController playerController = FindObjectOfType<PlayerController>();
          ItemManager itemManager = playerController.GetComponent<ItemManager>();

          // index walks cartItems in step with listItems and PanelItems, which BuildList filled
          // together.
          int index =0;

          foreach(CartItem item in cartItems)
          {
               if(item.Quantity > 0)
               {
                    // Each unit is handled on its own, so as space runs out a purchase can land
                    // partly in the inventory and partly on the ground.
                    for(int i=0; i<item.Quantity;i++)
                    {
                         if(itemManager.hasSpace)
                         {
                              LightItem itm = new LightItem();
                              itm.name = item.ItemName;
                              itm.quantity = 1;
                              itemManager.AddItem(itm);

                              string itemName = new LocalizedString("ItemsCollection", ""+item.ItemName).GetLocalizedString();

                              LocalizedString ls = new LocalizedString("MainCityUI", "itemAddMessage");
                              ls.Arguments = new []{new Dictionary<string, string>{{"itemname",""+itemName}}};
                              HandleNotification(ls.GetLocalizedString());
                         }
                         else
                         {                             

                              // The dropped unit is a copy of the stock entry's prefab, placed at
                              // this object plus Offset with a little jitter.
                              PickableItem pickableItem =  Instantiate(listItems[index].ItemPrefab, transform.position + Offset + new Vector3(Random.Range(-0.02f,0.02f), Random.Range(-0.02f, 0.02f), 0), Quaternion.identity).GetComponent<PickableItem>();

                              if(pickableItem!=null)
                              {
                                   // The pickup is told whether the inventory has space at the
                                   // moment it is spawned.
                                   if(itemManager.hasSpace)
                                   {
                                        pickableItem.isSpaceFull = false;
                                        pickableItem.SetHasSpace();
                                   }
                                   else
                                   {
                                        pickableItem.isSpaceFull = true;
                                   }
                              }
                         }
                    }

                   // The line and its row text are zeroed; the total is reset after the loop.
                   item.Quantity = 0;
                   PanelItems[index].GetComponentInChildren<BuyListItem>().UpdateQuantity(0);
               }

               index++;
          }

          // Charges the total computed before the loop, whether units went to the inventory or the
          // ground. For example, 2 at 10 plus 1 at 5 charges 25.
          playerController.SubstractMoney(AmountToBePaid);
          // The "-$" text is parented to PanelParent and shifted 100 units right. It replaces the
          // reference to any earlier one.
          MoneyConsumedGM = Instantiate(MoneyConsumedPrefab, transform.position, Quaternion.identity);
          MoneyConsumedGM.transform.SetParent(PanelParent.transform, false);
          MoneyConsumedGM.transform.localPosition += new Vector3(100,0,0);
          MoneyConsumedGM.GetComponent<Text>().text = "-$" + AmountToBePaid.ToString();
          
          AmountToBePaid = 0;
          TotalPrice.text = "$0";

          audioSource.clip = BuySound;
          audioSource.Play();
     }

     private void HandleNotification(string message)
     {
          // Searches the scene for the notification manager on every message.
          ConsumtionNotificationManager cnm = FindObjectOfType<ConsumtionNotificationManager> ();
          cnm.ShowNotifications(message);
     }

    

     /// <summary>
     /// Closing by input marks the parent marker for extraction, so Interact opens the menu again.
     /// </summary>
     void HandleClose()
     {
          if(MoneyConsumedGM != null)
          {
               Destroy(MoneyConsumedGM);
          }

          if(ParentMarkerHandler != null)
          {
               ParentMarkerHandler.needsExtraction = true;
          }


          playerController.HandleDialogHiding();

          // Deactivating runs OnDisable, which destroys the rows and disables the input map.
          gameObject.SetActive(false);
     }

     void BuildList()
     {
          // Rows step down 60 units, and columnX is only ever 0 or 250. With ItemsPerColumn 3,
          // items 0..2 sit at x 0 and y 0, -60, -120, and item 3 starts at x 250, y 0.
          int currentIndex = 0;
          float columnX = 0;

          listItems = new List<BuyItem>();
          
          foreach(BuyItem item in buyItems)
          {
               // The name must exist in ItemsCollection, since the result is dereferenced.
               Item itm = GetItemFromItemsCollection(item.ItemName);

               if(!itm.isHiddenByBuy)
               {
                    float newPosOff = currentIndex * -60;

                    GameObject p = Instantiate(BuyListItemPanelPrefab);
                    p.transform.SetParent(ItemPanel.transform, false);
                    p.transform.localPosition += new Vector3(columnX, newPosOff, 0);
                    Sprite s = GetSpriteForItem(item.ItemName);

                    // Each row starts at quantity 0.
                    p.GetComponentInChildren<BuyListItem>().SetItemValues(s, 0, item.Price, item.ItemName);

                    PanelItems.Add(p); 

                    CartItem ci = new CartItem();
                    ci.ItemName = item.ItemName;
                    ci.Price = item.Price;
                    ci.Quantity = 0;

                    cartItems.Add(ci);

                    listItems.Add(item);

                    currentIndex++;

                    if(currentIndex >= ItemsPerColumn)
                    {
                         currentIndex = 0;
                         columnX = 250f;
                    }
               }
          }
     }

     Sprite GetSpriteForItem(string name)
     {
          // Searches the scene's ItemsCollection on every call. It returns the first item with the
          // name, or null.
          ItemsCollection ic = FindObjectOfType<ItemsCollection>();

          foreach(Item i in ic.items)
          {
               if(i.name == name)
               {
                    return i.sprite;
               }
          }

          return null;
     }

     Item GetItemFromItemsCollection(string name)
     {
          // Same linear search as GetSpriteForItem, returning the whole item or null.
          ItemsCollection ic = FindObjectOfType<ItemsCollection>();

          foreach(Item i in ic.items)
          {
               if(i.name == name)
               {
                    return i;
               }
          }

          return null;
     }

     void ClearPanelsFromContentArea()
     {
          foreach(GameObject go in PanelItems)
          {
               Destroy(go);
          }
          PanelItems.Clear();
     }

     void RecalculateCart()
     {
          // The total is rebuilt from scratch, so the order of quantity changes does not matter.
          AmountToBePaid = 0;

          foreach(CartItem item in cartItems)
          {
               if(item.Quantity > 0)
               {
                    AmountToBePaid += (item.Quantity * item.Price);
               }
          }
          TotalPrice.text = "$" + AmountToBePaid.ToString();

          // A row's plus icon is dimmed when its price exceeds the money left. With 50 money and a
          // 30 total, a 25 item is dimmed and a 20 item is not. This matches the test
          // HandleLeftRight applies before adding a unit.
          float moneyLeft = (playerController.Money - AmountToBePaid);
          
          int index = 0;
          
          foreach(CartItem item in cartItems)
          {         
               if(item.Price > moneyLeft)
               {
                    PanelItems[index].GetComponentInChildren<BuyListItem>().DisablePlusButton();
               }
               else
               {
                    PanelItems[index].GetComponentInChildren<BuyListItem>().EnablePlusButton();
               }

               index++;
          }
     }
}
