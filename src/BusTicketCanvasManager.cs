/*
 * Runs the bus ticket screen, driven by its own input action map. Enabling the object gives the
 * player the dialog state, moves the markers to the current and selected stops and plays the open
 * sound. Up and down input moves the selection through the stop arrays. Buying checks the stop and
 * the player's money, charges the price, sets the exit point and sends the bus off. Closing
 * disables the input map and deactivates the bus manager's object and this object, so the next
 * activation starts the cycle again. Outside calls set which stop the player is at.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.InputSystem;
using UnityEngine.Localization;


public class BusTicketCanvasManager : MonoBehaviour
{
    public bool HasExpansionPack1;
    public int CurrentLocation;
    public int SelectedLocation;
    /// <summary>
    /// Locations, Prices, LocationNames and Destinations share one stop index. Selection reaches
    /// index 3 when HasExpansionPack1 is set and index 2 when it is not, so each array needs at
    /// least that index plus one entries.
    /// </summary>
    public GameObject[] Locations;
    public float[] Prices;
    public string[] LocationNames;

    public GameObject PlayerIndicator;
    public GameObject SelectedLocationIndicator;
    public Text priceText;

    public Text LocationNameText;
    public Transform[] Destinations;
    public ExitAndEnterManager exitAndEntryManager;
    public GameObject Bus;

    [Header("Sounds")]
    public AudioClip OpenSound;
    public AudioClip ErroSound;

    float ButtonPressDelateTime = 0.5f;
    float TimeRemaingToNextButtonPress;

    private PlayerInputActions playerInputActions;
    /// <summary>
    /// Set in OnEnable and cleared in HandleClose; the Buy and Close handlers ignore input while it
    /// is false.
    /// </summary>
    private bool isOpen;
    private PlayerController playerController;
    private AudioSource audioSource;
    private BusManager busManager;

    private void Awake()
    {
        // Created in Awake because OnEnable enables the map, and OnEnable can run before Start on
        // the first activation.
        playerInputActions = new PlayerInputActions();
    }

    void Start()
    {
        playerController = FindObjectOfType<PlayerController>();
        audioSource = GetComponent<AudioSource>();
        busManager = FindObjectOfType<BusManager>();
        // Handlers are attached once here and detached in OnDestroy, so enabling and disabling the
        // map as the screen opens and closes leaves them attached.
        playerInputActions.BusTicketManager.Close.performed += Close_performed;
        playerInputActions.BusTicketManager.Buy.performed += Buy_performed;
        playerInputActions.BusTicketManager.Select.performed += Select_performed;
    }

    private void Buy_performed(InputAction.CallbackContext obj)
    {
        if (isOpen)
        {
            HandleBusTicketBuy();
        }
    }

    private void Close_performed(InputAction.CallbackContext obj)
    {
        if (isOpen)
        {
            HandleClose();
        }
    }

    private void OnDestroy()
    {
        playerInputActions.BusTicketManager.Close.performed -= Close_performed;
        playerInputActions.BusTicketManager.Buy.performed -= Buy_performed;
        playerInputActions.BusTicketManager.Select.performed -= Select_performed;
    }

    private void HandleClose()
    {
        // Hands the dialog state back to the player, then disables the map so the screen stops
        // reacting to input.
        playerController.HandleDialogHiding();
        playerInputActions.BusTicketManager.Disable();
        // The bus manager is looked up again if the lookup in Start found none, and it is
        // deactivated only when one exists.
        if (busManager == null)
        {
            busManager = FindObjectOfType<BusManager>();
        }
        if (busManager != null)
        {
            busManager.gameObject.SetActive(false);
        }

        isOpen = false;
        gameObject.SetActive(false);
    }

    void ShowNotification(string message)
    {
        FindObjectOfType<BatNotificationManager>().ShowNotification(message);
    }

    void HandleBusTicketBuy()
    {
       

        // Buying a ticket to the stop the player is already at only plays the error sound and
        // leaves the screen open.
        if (SelectedLocation == CurrentLocation)
        {
            PlayErrorSound();
            return;
        }

        float PlayerMoney = playerController.Money;
        // A price equal to the money held passes: with 10 money a ticket costing 10 can be bought,
        // but not one costing 12.
        if (Prices[SelectedLocation] > PlayerMoney)
        {
            HandleMinimalNotification("Not Enough Money.");
            PlayErrorSound();
            return;

        }
        HandleMinimalNotification("$" + Prices[SelectedLocation].ToString() + " Spent on Bus Travel");
        // The cast drops any fraction, so a price of 12.5 shows as "$12.5" but takes 12.
        playerController.SubstractMoney((int)Prices[SelectedLocation]);
        var NotificationMessageReference = new LocalizedString("DialogueCollection", "BatBusNotification");
        ShowNotification(NotificationMessageReference.GetLocalizedString());
        // The exit point and the bus departure are set before HandleClose deactivates this object.
        exitAndEntryManager.ExitPoint = Destinations[SelectedLocation];
        Bus.SetActive(true);
        Bus.GetComponent<BusHandler>().Depart();
        HandleClose();
    }

    /// <summary>
    /// Any index can be set here, while HandleGoingToCity, HandleGoingToMines and
    /// HandleGoingToGreysFarm set 0, 1 and 2.
    /// </summary>
    public void HandleGoingToAPlace(int LocationNum)
    {
       
        CurrentLocation = LocationNum;
    }

    public void HandleGoingToCity()
    {
        Debug.Log("HandleGoingToCity called");

        CurrentLocation = 0;
    }
    public void HandleGoingToMines()
    {
        Debug.Log("HandleGoingToMines called");

        CurrentLocation = 1;
    }
    public void HandleGoingToGreysFarm()
    {
        Debug.Log("HandleGoingToGreysFarm called");

        CurrentLocation = 2;
    }

    void HandleMinimalNotification(string message)
    {
        FindObjectOfType<ConsumtionNotificationManager>().ShowNotifications(message);
    }

    /// <summary>
    /// Only a value beyond 0.9 in either direction counts, so small or diagonal input does nothing.
    /// Up lowers the index and down raises it, clamped to 0..3 with the expansion flag or 0..2
    /// without. For example, at index 2 without the flag, pressing down gives 3, which is clamped
    /// back to 2. The marker, price and name are then refreshed even when the clamp left the index
    /// unchanged.
    /// </summary>
    void HandleUpDown(float vertical)
    {

        if (vertical > 0.9f || vertical < -0.9f)
        {

            if (vertical > 0.9f)
            {
                SelectedLocation--;
                if (HasExpansionPack1)
                {
                    SelectedLocation = Mathf.CeilToInt(Mathf.Clamp(SelectedLocation, 0, 3));
                }
                else
                {
                    SelectedLocation = Mathf.CeilToInt(Mathf.Clamp(SelectedLocation, 0, 2));
                }
            }
            if (vertical < -0.9f)
            {
                SelectedLocation++;
                if (HasExpansionPack1)
                {
                    SelectedLocation = Mathf.CeilToInt(Mathf.Clamp(SelectedLocation, 0, 3));
                }
                else
                {
                    SelectedLocation = Mathf.CeilToInt(Mathf.Clamp(SelectedLocation, 0, 2));
                }
            }
            SelectedLocationIndicator.transform.position = Locations[SelectedLocation].transform.position;
            priceText.text = "$ " + Prices[SelectedLocation].ToString();
            LocationNameText.text = LocationNames[SelectedLocation];

        }
    }

    private void OnEnable()
    {
        playerInputActions.BusTicketManager.Enable();

        // OnEnable can run before Start on the first activation, so the player controller is found
        // here if Start has not set it yet.
        if (playerController == null)
        {
            playerController = FindObjectOfType<PlayerController>();
        }
        playerController.HandleDialogShowing();





        // CurrentLocation and SelectedLocation must both be valid indices for these arrays, or
        // indexing throws before isOpen is set.
        PlayerIndicator.transform.position = Locations[CurrentLocation].transform.position;
        SelectedLocationIndicator.transform.position = Locations[SelectedLocation].transform.position;
        priceText.text = "$ " + Prices[SelectedLocation].ToString();
        LocationNameText.text = LocationNames[SelectedLocation];
        isOpen = true;

        PlayOpenSound();
    }

    private void Select_performed(InputAction.CallbackContext obj)
    {
        // Only the vertical component of the 2D input is used.
        Vector3 input = obj.ReadValue<Vector2>();
        HandleUpDown(input.y);
    }

    void PlayOpenSound()
    {
        // PlayOpenSound is reached from OnEnable, which can run before Start has fetched the
        // AudioSource.
        if (audioSource == null)
        {
            audioSource = GetComponent<AudioSource>();
        }
        audioSource.clip = OpenSound;
        audioSource.Play();
    }

    void PlayErrorSound()
    {
        // Relies on audioSource having been set by Start or by an earlier PlayOpenSound.
        audioSource.clip = ErroSound;
        audioSource.Play();
    }

  
}
