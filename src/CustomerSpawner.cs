using Pathfinding;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.InputSystem;
using UnityEngine.Localization;

/// <summary>
/// A workplace's shift. Interact in its trigger starts it when WorkManager has the place unlocked
/// and workable today; customers then come to free CustomerLocations for TotalWorkTimeInSeconds.
/// Customers are its children and ask it for prices and report their ratings. The first shift of
/// a place with isFirstTime runs the bat tutorial instead, which spawns its own customers and ends
/// the shift.
/// </summary>
public class CustomerSpawner : MonoBehaviour
{
    public delegate void ForceCloseAfterWork();
    public static event ForceCloseAfterWork forceCloseAfterWork;

    public delegate void OnHandleAnalytics(string CustomEventName, string CustomEventKey, string CustomEventValue);
    public static event OnHandleAnalytics onHandleAnalytics;

    public string WorkPlaceName;
    public float TotalWorkTimeInSeconds = 300;
    public bool isFirstTime;

    [Header("Customers")]
    public GameObject[] CustomerPrefabs;
    public Transform SpawnPoint;
    public Transform[] CustomerLocations;
    public GameObject CustomerDepositCanvas;
    public float MinTimeBetweenCustomers = 5;
    public float MaxTimeBetweenCustomers = 15;

    [Header("Menu (same index)")]
    public string[] OrderNames;
    public int[] Prices;

    [Header("UI")]
    public GameObject WorkStarterPanel;
    public Text WorkTimeText;
    public GameObject TutorialObject;

    private PlayerInputActions playerInputActions;
    private bool canStartWork;
    private bool isWorking;
    private bool isTutorialShift;
    private float WorkTimeRemaining;
    private GameObject[] customersAtLocations;
    private List<int> ratings = new List<int>();
    private int customersServed;
    private int pricesAskedSinceLastRating;
    private float moneyAtFirstPriceAsked;
    private float moneyAtStart;

    private void Awake()
    {
        playerInputActions = new PlayerInputActions();
    }

    void Start()
    {
        customersAtLocations = new GameObject[CustomerLocations.Length];
        playerInputActions.WorkStarter.Interact.performed += Interact_performed;
    }

    private void OnDestroy()
    {
        playerInputActions.WorkStarter.Interact.performed -= Interact_performed;
    }

    private void Interact_performed(InputAction.CallbackContext obj)
    {
        if (canStartWork && !isWorking)
        {
            StartWork();
        }
    }

    void Update()
    {
        if (isWorking && !isTutorialShift)
        {
            WorkTimeRemaining -= Time.deltaTime;
            if (WorkTimeText != null)
            {
                int seconds = System.Math.Max(0, Mathf.CeilToInt(WorkTimeRemaining));
                WorkTimeText.text = (seconds / 60).ToString("00") + " : " + (seconds % 60).ToString("00");
            }
            if (WorkTimeRemaining <= 0)
            {
                EndWork();
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (!collision.CompareTag("Player") || isWorking)
        {
            return;
        }

        WorkingPlace place = GetWorkingPlace();
        if (place == null || !place.isUnlocked)
        {
            ShowNotification(new LocalizedString("MainCityUI", "WorkUnavailableMessage").GetLocalizedString());
        }
        else if (!place.canWorkAgain)
        {
            ShowNotification(new LocalizedString("MainCityUI", "WorkAlreadyDoneMessage").GetLocalizedString());
        }
        else
        {
            canStartWork = true;
            WorkStarterPanel.SetActive(true);
            playerInputActions.WorkStarter.Enable();
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            canStartWork = false;
            WorkStarterPanel.SetActive(false);
            playerInputActions.WorkStarter.Disable();
        }
    }

    void StartWork()
    {
        WorkingPlace place = GetWorkingPlace();
        canStartWork = false;
        WorkStarterPanel.SetActive(false);
        playerInputActions.WorkStarter.Disable();

        isWorking = true;
        ratings.Clear();
        customersServed = 0;
        pricesAskedSinceLastRating = 0;
        moneyAtStart = FindObjectOfType<PlayerController>().Money;
        WorkTimeRemaining = TotalWorkTimeInSeconds;

        // A place worked before (e.g. loaded from a save) never replays its tutorial.
        if (place.TimesWorked > 0)
        {
            isFirstTime = false;
        }
        isTutorialShift = isFirstTime && TutorialObject != null;
        if (isTutorialShift)
        {
            // The tutorial's BatTutorialTriggerCustomer steps spawn customers and end the shift.
            TutorialObject.SetActive(true);
        }
        else
        {
            StartCoroutine(SpawnCustomers());
        }
        HandleAnalytics("WORKSTART", WorkPlaceName, place.TimesWorked.ToString());
    }

    /// <summary>
    /// One customer per wait while the shift lasts, only when a location is free.
    /// </summary>
    IEnumerator SpawnCustomers()
    {
        while (isWorking)
        {
            int location = GetFreeLocation();
            if (location >= 0)
            {
                SpawnCustomer(location);
            }
            yield return new WaitForSeconds(Random.Range(MinTimeBetweenCustomers, MaxTimeBetweenCustomers));
        }
    }

    int GetFreeLocation()
    {
        for (int i = 0; i < customersAtLocations.Length; i++)
        {
            // A customer destroys itself at home, which frees its location.
            if (customersAtLocations[i] == null)
            {
                return i;
            }
        }
        return -1;
    }

    Customer SpawnCustomer(int location)
    {
        GameObject customerObject = Instantiate(CustomerPrefabs[Random.Range(0, CustomerPrefabs.Length)]);
        customerObject.transform.SetParent(transform);
        customerObject.transform.position = SpawnPoint.position;
        customersAtLocations[location] = customerObject;

        Customer customer = customerObject.GetComponent<Customer>();
        customer.OrderName = OrderNames[Random.Range(0, OrderNames.Length)];
        customer.CustomerDepositCanvas = CustomerDepositCanvas;

        // Day route: spawn point to the counter location; night route: back to the spawn point,
        // where Customer destroys itself.
        CharacterController characterController = customerObject.GetComponent<CharacterController>();
        characterController.multipleDayDestinations = new Transform[] { SpawnPoint, CustomerLocations[location] };
        characterController.multipleNightDestinations = new Transform[] { CustomerLocations[location], SpawnPoint };
        // Heading for the counter (day index 1) with a path searched now, so the customer walks
        // there; with no target yet, CharacterController would teleport it onto the counter.
        characterController.selected = 1;
        characterController.isGoingToWork = true;
        characterController.aIDestinationSetter.target = CustomerLocations[location];
        customerObject.GetComponent<AIPath>().SearchPath();
        return customer;
    }

    /// <summary>
    /// Called by a BatTutorialTriggerCustomer step during the tutorial shift.
    /// </summary>
    public void EnableNewBatCustomer(CustomerInstruction entryInstruction, CustomerInstruction endInstruction, GameObject parentBat)
    {
        int location = GetFreeLocation();
        if (location < 0)
        {
            location = 0;
        }
        Customer customer = SpawnCustomer(location);
        customer.isForTutorial = true;
        customer.UpdateCustomerInstruction(entryInstruction, endInstruction, parentBat);
    }

    public int GetPrice(string orderName)
    {
        if (pricesAskedSinceLastRating++ == 0)
        {
            moneyAtFirstPriceAsked = PlayerMoney();
        }
        for (int i = 0; i < OrderNames.Length; i++)
        {
            if (OrderNames[i] == orderName)
            {
                return Prices[i];
            }
        }
        return 0;
    }

    /// <summary>
    /// A served customer asks the price for the deposit, which pays it, then maybe for tips, in the
    /// same frame just before rating; one that walked out asks only for tips (never paid at its
    /// rating of 1) or not at all.
    /// </summary>
    public void SetRating(int rating)
    {
        if (!isWorking)
        {
            return;
        }
        ratings.Add(rating);
        if (pricesAskedSinceLastRating > 0 && PlayerMoney() > moneyAtFirstPriceAsked)
        {
            customersServed++;
        }
        pricesAskedSinceLastRating = 0;
    }

    public void EndWork()
    {
        EndShift(false);
    }

    public void EndWorkOnDeath()
    {
        EndShift(true);
    }

    void EndShift(bool onDeath)
    {
        if (!isWorking)
        {
            return;
        }
        isWorking = false;
        StopAllCoroutines();
        if (TutorialObject != null)
        {
            TutorialObject.SetActive(false);
        }

        // Customers still coming or waiting leave with the shift; their panels remove themselves.
        foreach (Customer customer in GetComponentsInChildren<Customer>())
        {
            if (customer.GetComponent<CharacterController>().isGoingToWork)
            {
                Destroy(customer.gameObject);
            }
        }

        float stars = 0;
        foreach (int rating in ratings)
        {
            stars += rating;
        }
        if (ratings.Count > 0)
        {
            stars /= ratings.Count;
        }

        PlayerController playerController = FindObjectOfType<PlayerController>();
        int moneyEarned = playerController != null ? System.Math.Max(0, Mathf.RoundToInt(playerController.Money - moneyAtStart)) : 0;

        WorkingPlace place = GetWorkingPlace();
        place.TimesWorked++;
        place.canWorkAgain = false;
        isFirstTime = false;

        Rating result = new Rating { PlaceName = WorkPlaceName, Stars = stars, CustomersServed = customersServed, MoneyEarned = moneyEarned };
        FindObjectOfType<AchievementTracker>().HandleWork(WorkPlaceName, customersServed, stars, moneyEarned);
        HandleAnalytics("WORKEND", WorkPlaceName, stars.ToString("0.0"));

        // Crafting stations, chests and markers opened for the shift close now.
        forceCloseAfterWork?.Invoke();
        FindObjectOfType<WorkResultManager>().ShowResults(result, !onDeath);
    }

    /// <summary>
    /// Raised from the player at zero stamina; whichever spawner is found warns through the one
    /// whose shift is running.
    /// </summary>
    public void HandleLowStamina()
    {
        foreach (CustomerSpawner spawner in FindObjectsOfType<CustomerSpawner>())
        {
            if (spawner.isWorking)
            {
                spawner.ShowNotification(new LocalizedString("MainCityUI", "WorkLowStaminaMessage").GetLocalizedString());
            }
        }
    }

    float PlayerMoney()
    {
        PlayerController playerController = FindObjectOfType<PlayerController>();
        return playerController != null ? playerController.Money : 0;
    }

    WorkingPlace GetWorkingPlace()
    {
        return FindObjectOfType<WorkManager>().GetWorkingPlace(WorkPlaceName);
    }

    void ShowNotification(string message)
    {
        FindObjectOfType<BatNotificationManager>().ShowNotification(message);
    }

    void HandleAnalytics(string CustomEventName, string CustomEventKey, string CustomEventValue)
    {
        onHandleAnalytics?.Invoke(CustomEventName, CustomEventKey, CustomEventValue);
    }
}
