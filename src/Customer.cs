/*
 * Drives one customer from arrival to departure. Once it arrives it opens an order panel and
 * counts down its patience each frame. The player pays by holding Interact for one second while
 * standing in its trigger with the ordered item. Serving, or running out of patience for a
 * non-tutorial customer, goes through ResetDestination, which sends the customer home and turns
 * the remaining patience into a 1-5 star rating. It may also pay a tip and spawn a food coma
 * object, and it reports the rating to the parent CustomerSpawner. The order panel, a
 * CustomerOrderInfoManager, is created in OrderItem and must exist before any deposit or rating
 * code runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.Localization;
using UnityEngine.Localization.Tables;

 /// <summary>
 /// Selects what a tutorial customer does with its instruction object; ShowBatMarker turns on that
 /// object's MarkerHandler and tutorial indicator, while None does nothing.
 /// </summary>
 public enum CustomerInstruction {
    None,
    ShowBatMarker
}

public class Customer : MonoBehaviour
{
    public string OrderName;

    public bool CanHaveTips;

    public GameObject FoodComaPrefab;
    public GameObject CustomerDepositCanvas;
    public GameObject CustomerOrderInfoPanelPrefab;
    public Vector3 Offset;

    public bool isAcceptingLargeItems;


    public AudioClip DepositItemSound;
    public AudioClip EnterSound;
    public float EnterSoundDelay;


    [Header("TutorialHelper")]
    public bool isForTutorial;
    
    

    /// <summary>
    /// The entry instruction runs when the order is placed and the end instruction when the order
    /// panel is torn down; both stay None unless UpdateCustomerInstruction is called.
    /// </summary>
    CustomerInstruction CustomerEntryInstruction;
    CustomerInstruction CustomerEndInstruction;
    GameObject InstructionGameObject;

    [Header("Debug Options")]
    public bool isDebug;
    public GameObject hasReachedDestinationArrow;
    public GameObject hasOrderedArrow;
    public GameObject canDepositArrow;

    public GameObject hasInteractionStartedArrow;

    /// <summary>
    /// A CharacterController component that exposes IsNightLocationReached and
    /// HandleResetDestination, fetched in Start.
    /// </summary>
    CharacterController characterController;
    bool hasReachedDestination;
    bool hasOrdered;
    bool hasLeftForHome;

    CustomerOrderInfoManager orderInfoManager;
    
    /// <summary>
    /// Seconds of patience left. It is set to TimeToResetDestination when the order is placed and
    /// lowered every frame until the customer leaves, so the ratio left/total drives both the panel
    /// slider and the star rating.
    /// </summary>
    float TotalTimeLeftToReset;
    private bool hasFinishedOrder;
    public float TimeToResetDestination = 100;
    private bool canDeposit;
    /// <summary>
    /// Seconds Interact must be held to deposit; CurrentTimeToDepositRemaining holds the time held
    /// so far, counted up from 0 towards this value.
    /// </summary>
    private float TotalTimeToDepost = 1f;
    private float CurrentTimeToDepositRemaining;

    //Input
    private PlayerInputActions playerInputActions;
    /// <summary>
    /// True while Interact is held down after being pressed with a deposit available.
    /// </summary>
    private bool hasInteractionStarted;

    private int CustomerRating;



    private void Awake()
    {
        // Created in Awake so that the subscriptions in Start have an instance; the Customer map
        // stays disabled until the player enters the trigger carrying the ordered item.
        playerInputActions = new PlayerInputActions();
    }


    // Start is called before the first frame update
    void Start()
    {
        characterController = GetComponent<CharacterController>();

        playerInputActions.Customer.Interact.started += Interact_started;
        playerInputActions.Customer.Interact.canceled += Interact_canceled;
        StartCoroutine(PlayEntrySound());
    }

    /// <summary>
    /// Releasing Interact throws away the held time, so a deposit needs one unbroken hold of
    /// TotalTimeToDepost seconds.
    /// </summary>
    private void Interact_canceled(InputAction.CallbackContext obj)
    {
        if(canDeposit || hasInteractionStarted)
        {
            CurrentTimeToDepositRemaining = 0;
            orderInfoManager.UpdateDepositSlider(0);
            hasInteractionStarted = false;
        }
    }

    /// <summary>
    /// A press only counts while a deposit is offered; presses made before that do not start the
    /// hold.
    /// </summary>
    private void Interact_started(InputAction.CallbackContext obj)
    {
        if(canDeposit)
        {
            hasInteractionStarted = true;
        }
    }

    IEnumerator PlayEntrySound()
    {
        yield return new WaitForSeconds(EnterSoundDelay);
        AudioSource audioSrc = GetComponent<AudioSource>();
        audioSrc.clip = EnterSound;
        audioSrc.Play();
    }

    // Update is called once per frame
    void Update()
    {

        // Runs once, on the first frame after HandleDayLocation; the order panel is created here
        // and the patience clock starts full.
        if (hasReachedDestination && !hasOrdered)
        {
            hasOrdered = true;
            TotalTimeLeftToReset = TimeToResetDestination;
            OrderItem();
        }

        // hasLeftForHome turns true half a second after ResetDestination, and the object is
        // destroyed once the controller reports the night location.
        if (hasLeftForHome)
        {
            if(characterController.IsNightLocationReached())
            {
                Destroy(gameObject);
            }
        }


        if (hasOrdered && !hasLeftForHome)
        {
            TotalTimeLeftToReset = TotalTimeLeftToReset - Time.deltaTime;

            // Feeds the panel's patience slider; for example, 25 of 100 seconds left gives 0.25.
            if(orderInfoManager != null)
                orderInfoManager.CurrentRating = TotalTimeLeftToReset/TimeToResetDestination;

            if (TotalTimeLeftToReset <= 0f)
            {
                // Tutorial customers keep counting down but do not leave on timeout;
                // hasFinishedOrder prevents a second rating once the order has been served or has
                // timed out.
                if(!isForTutorial)
                    if(!hasFinishedOrder)
                    {
                        ResetDestination();
                        hasFinishedOrder = true;
                    }
            }
        }


        // A finished order (served or timed out) takes no deposit.
        if(canDeposit && hasInteractionStarted && !hasFinishedOrder)
        {
            // Example: with TotalTimeToDepost at 1 second, half a second of holding shows the
            // deposit slider at 0.5.
            CurrentTimeToDepositRemaining = CurrentTimeToDepositRemaining + Time.deltaTime;
            orderInfoManager.UpdateDepositSlider(CurrentTimeToDepositRemaining/TotalTimeToDepost);

            if(CurrentTimeToDepositRemaining >= TotalTimeToDepost)
            {
                HandleDeposit();
                // Clearing canDeposit keeps this block from paying again on the next frame;
                // hasFinishedOrder keeps the timeout from rating the served order again.
                CurrentTimeToDepositRemaining = 0;
                canDeposit = false;
                hasFinishedOrder = true;
                orderInfoManager.HideDepositButton();
                ResetDestination();
            }
        }
    }

    /// <summary>
    /// Marks the customer as arrived; Update places the order on its next run.
    /// </summary>
    public void HandleDayLocation()
    {
        hasReachedDestination = true;
    }

    /// <summary>
    /// Must be called before the order is placed for the entry instruction to take effect; with
    /// ShowBatMarker, instructionGameObject needs MarkerHandler and TutorialManagerReferenceManager
    /// components.
    /// </summary>
    public void UpdateCustomerInstruction(CustomerInstruction entryInstruction, CustomerInstruction exitInstruction, GameObject instructionGameObject)
    {
        this.CustomerEntryInstruction = entryInstruction;
        this.CustomerEndInstruction= exitInstruction;
        this.InstructionGameObject = instructionGameObject;
    }

    void OrderItem()
    {
        // The panel is first placed using the prefab's own CustomerOffset; after that the panel
        // follows this customer using its Offset field, assigned below.
        Vector3 offSet = CustomerOrderInfoPanelPrefab.GetComponent<CustomerOrderInfoManager>().CustomerOffset;
        Vector3 screen = Camera.main.WorldToScreenPoint(gameObject.transform.position + offSet);
        GameObject orderObject = Instantiate(CustomerOrderInfoPanelPrefab, screen, Quaternion.identity);
        // Passing false keeps the position values unchanged when parenting, so the screen
        // coordinates become the panel's position within the canvas.
        orderObject.transform.SetParent(CustomerDepositCanvas.transform, false);


        orderInfoManager = orderObject.GetComponent<CustomerOrderInfoManager>();
        orderInfoManager.ItemName = OrderName;
        orderInfoManager.Customer = gameObject;
        orderInfoManager.CustomerOffset = Offset;

        if(isForTutorial)
        {
            if(CustomerEntryInstruction == CustomerInstruction.ShowBatMarker)
            {
                InstructionGameObject.GetComponent<MarkerHandler>().enabled = true;
                InstructionGameObject.GetComponent<TutorialManagerReferenceManager>().ShowTutorialIndicator();
            }
        }
    }


    /// <summary>
    /// Update starts checking for the night location only half a second after ResetDestination.
    /// </summary>
    IEnumerator HandleGoingHome()
    {
        yield return new WaitForSeconds(.5f);
        hasLeftForHome = true;
    }

    /// <summary>
    /// Shared by the served path and the timeout path; it needs orderInfoManager to exist and a
    /// CustomerSpawner on a parent.
    /// </summary>
    public void ResetDestination()
    {
        GetComponent<CharacterController>().HandleResetDestination(false);
        StartCoroutine(HandleGoingHome());
        
        // Maps remaining patience to stars. 60 of 100 seconds left gives 0.6*6 = 3.6, rounded to
        // 4. 95 left gives 5.7, rounded to 6 and clamped to 5. No time left gives 0, which is
        // lifted to 1.
        int rating = Mathf.Clamp(Mathf.RoundToInt((TotalTimeLeftToReset/TimeToResetDestination)*6), 1, 5);
        orderInfoManager.ShowRatings(rating);
        CustomerRating = rating;

        // Tips depend on CustomerRating, so the rating is stored before GenerateTips runs.
        if (CanHaveTips)
        {
            GenerateTips();

            HandleFoodComa();
        }
        GetComponentInParent<CustomerSpawner>().SetRating(rating);
        StartCoroutine(DestroyOrderPanel());
        
    }

    /// <summary>
    /// The tutorial trigger hears of the completed order at once, while the panel with its stars
    /// stays for 1.5 seconds before it is destroyed.
    /// </summary>
    IEnumerator DestroyOrderPanel()
    {
        Debug.Log("[DestroyOrderPanel] isForTutorial: " + isForTutorial);
        if(isForTutorial)
        {
            Debug.Log("[DestroyOrderPanel] CustomerEndInstruction == CustomerInstruction.ShowBatMarker: " + (CustomerEndInstruction == CustomerInstruction.ShowBatMarker));
            if(CustomerEndInstruction == CustomerInstruction.ShowBatMarker)
            {
                BatTutorialTriggerCustomer batTutorialTriggerCustomer = FindObjectOfType<BatTutorialTriggerCustomer>();
                if(batTutorialTriggerCustomer){
                    Debug.Log("[DestroyOrderPanel] HandleOrderComplete called");
                    batTutorialTriggerCustomer.HandleOrderComplete();
                }
            }
        }

        yield return new WaitForSeconds(1.5f);
        Destroy(orderInfoManager.gameObject);

        
        // After the panel is gone, a ShowBatMarker end instruction re-enables the marker, and any
        // indicator on this customer is hidden.
        if(isForTutorial)
        {
            if(CustomerEndInstruction == CustomerInstruction.ShowBatMarker)
            {
                InstructionGameObject.GetComponent<MarkerHandler>().enabled = true;
                InstructionGameObject.GetComponent<TutorialManagerReferenceManager>().ShowTutorialIndicator();
            }


            BatTutorialIndicatorManager batTutorialIndicatorManager = GetComponent<BatTutorialIndicatorManager>();
            if(batTutorialIndicatorManager)
            {
                batTutorialIndicatorManager.HideTutorialIndicator();
            }
        }
    }

    /// <summary>
    /// Only 4 or 5 stars pay a tip. 5 pays the item's full price again and 4 pays half, rounded up,
    /// so a price of 7 gives 4.
    /// </summary>
    void GenerateTips()
    {
        int price = GetComponentInParent<CustomerSpawner>().GetPrice(OrderName);

        if(CustomerRating >= 4)
        {
            if(CustomerRating == 4)
            {
                price = Mathf.CeilToInt(price/2f);
            }
            

            FindObjectOfType<PlayerController>().AddMoney(price);

            // The localized entry takes its Money value from the dictionary passed as the single
            // argument.
            LocalizedString locString = new LocalizedString{ TableReference = "MainCityUI", TableEntryReference = "tipsmoneymessage"};
            Dictionary<string, string> args = new Dictionary<string, string>();
            args.Add("Money", price.ToString());
            locString.Arguments=new object[] {args};
            HandleNotification(locString.GetLocalizedString());
        }

    }
    /// <summary>
    /// Pays the full price and takes the item: a large item is the carried object, which is
    /// released and destroyed; otherwise one unit of OrderName is removed from the ItemManager.
    /// </summary>
    void HandleDeposit()
    {
        PlayerController playerController = FindObjectOfType<PlayerController>();
        playerController.AddMoney(GetComponentInParent<CustomerSpawner>().GetPrice(OrderName));
        
        if(isAcceptingLargeItems)
        {
            GameObject Curritem = playerController.GetCarryingItem();

            playerController.DiscardedCarryingItem();

            Destroy(Curritem);
        }
        else
            playerController.GetComponent<ItemManager>().RemoveItems(OrderName, 1);
        
        
        AudioSource audioSource = GetComponent<AudioSource>();
        audioSource.clip = DepositItemSound;
        audioSource.Play();
    }

    /// <summary>
    /// Spawns at most one food coma object, shifted by up to 0.02 units in x and y from the
    /// customer's position.
    /// </summary>
    void HandleFoodComa()
    {
        if(FoodComaPrefab != null)
        {

            float probFoodComaEfecctOccure = 0.3f; // 0.3f = 30% chance of food coma happening

            float rand_number = UnityEngine.Random.Range(0f, 1f);
            
            if(probFoodComaEfecctOccure > rand_number)
            {
                Instantiate<GameObject>(FoodComaPrefab,transform.position + new Vector3(UnityEngine.Random.Range(-0.02f, 0.02f),UnityEngine.Random.Range(-0.02f, 0.02f),0f), Quaternion.identity);
            }
        }
    }

    void HandleNotification(string message)
    {
        FindObjectOfType<ConsumtionNotificationManager>().ShowNotifications(message);
    }

    private void OnTriggerEnter2D(Collider2D collision) {
        if (collision.CompareTag("Player"))
        {
            // A deposit is offered only after the order exists; a panel that has been destroyed
            // compares as false here.
            if (hasOrdered && orderInfoManager)
            {
                bool isSameItem = false;
                PlayerController player = FindObjectOfType<PlayerController>();
                // Large-item customers compare the carried object's ItemName; the others ask the
                // player's ItemManager whether it has OrderName.
                if(isAcceptingLargeItems)
                {
                    GameObject playerCarryingItem = player.GetCarryingItem();
                    if (playerCarryingItem != null)
                    {
                        CarryableItem carryableItem = playerCarryingItem.GetComponent<CarryableItem>();
                        if (carryableItem != null)
                        {
                            isSameItem = OrderName == carryableItem.ItemName;
                            // The carried item is marked as being deposited whenever it has a
                            // CarryableItem, whether it matches or not; OnTriggerExit2D clears the
                            // mark.
                            carryableItem.isBeingDeposited = true;
                        }
                        else
                            isSameItem = false;

                    }
                }
                else
                {
                    isSameItem = player.GetComponent<ItemManager>().hasItem(OrderName);
                }
                if (isSameItem)
                {
                    orderInfoManager.ShowDepositButton();
                    canDeposit = true;

                    // Enabling the Customer map here is what lets Interact callbacks reach this
                    // customer at all.
                    playerInputActions.Customer.Enable();
                }
            }
        }
    }

    /// <summary>
    /// Leaving the trigger withdraws the offer and the input; a hold in progress stops counting
    /// because canDeposit is now false.
    /// </summary>
    private void OnTriggerExit2D(Collider2D collision) {
        if (collision.CompareTag("Player"))
        {
            canDeposit = false;
            playerInputActions.Customer.Disable();
            if(orderInfoManager)
                orderInfoManager.HideDepositButton();
            

            // The mark is cleared on leaving, even when this customer never set it.
            PlayerController player = FindObjectOfType<PlayerController>();
            GameObject playerCarryingItem = player.GetCarryingItem();
            if (playerCarryingItem != null)
            {
                CarryableItem carryableItem = playerCarryingItem.GetComponent<CarryableItem>();
                if(carryableItem != null)
                {
                    carryableItem.isBeingDeposited = false;
                }
            }
        }
    }
}
