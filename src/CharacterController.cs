/*
 * Moves a townsperson along pathfinding waypoints. By day it walks through multipleDayDestinations
 * to the last one, its work spot; by night it walks through multipleNightDestinations to the last
 * one, its sleep spot. The integer selected indexes whichever array isGoingToWork picks.
 * GotoDestination advances it each time the AIPath destination is reached within 0.05 units, and
 * Update calls it every frame while isAvailableToday is true. Availability is first decided a
 * frame after Start, and again when sleep ends or HandleResetDestination switches routes; a
 * recurring StuckChecker coroutine recovers agents left without a path.
 */
using System.Collections;
using System.Collections.Generic;
using Pathfinding;
using UnityEngine;
using UnityEngine.Localization;

public class CharacterController : MonoBehaviour
{
    /// <summary>
    /// Raised with the CharacterDataManager SaveId when the character reaches its final day
    /// destination; it is not raised when that component is absent.
    /// </summary>
    public delegate void OnDayLocationReached(int saveId);
    public static event OnDayLocationReached onDayLocationReached;

    public bool isDebug = false;
    public Animator animator;
    public AIDestinationSetter aIDestinationSetter;
    public AIPath aIPath;

    //selected countains the current destination points.
    // Day destinations are at 0-4
    // night destinations are 5-9
    //ie: Farmer's  {DayDestinations: Farm,barn,barn,barn,farm} {nightDestinations: inside,inside,inside,inside,sleeping bag}
    public bool ResetDestination;
    public bool ShouldAnimateAtDayLocation;
    public Transform[] multipleDayDestinations;
    public Transform[] multipleNightDestinations;
    public bool HasLeftDayLocation;
    private float Speed;
    public bool isGoingToWork;
    /// <summary>
    /// Index into multipleDayDestinations when isGoingToWork is true, otherwise into
    /// multipleNightDestinations; CharacterDataManager saves and restores it.
    /// </summary>
    public int selected;

    private float TimeToDeduct = 0f;
    /// <summary>
    /// Seconds between passes of the HandleGoToDestination polling loop.
    /// </summary>
    private float TimeToRecheck = 0.5f;
    public bool isSermon;

    [Header("Save Information")]

    public bool isAtDayLocation;
    public bool isAtNightLocation;

    [Header("Days Available Info")]

    public bool AvailableOnlyOnCertainDays = false;
    /// <summary>
    /// Compared for equality with WeekManager.CurrentDay, and only when AvailableOnlyOnCertainDays
    /// is set.
    /// </summary>
    public int AvailableOnDay;
    /// <summary>
    /// Gates all per-frame movement in Update. It is also set false when the night route ends,
    /// which holds the character still until the next availability check.
    /// </summary>
    private bool isAvailableToday;

    /// <summary>
    /// These two flags are set a frame after Start, from whether Customer and SermonBeliever
    /// components exist; they decide which handlers run at the day location.
    /// </summary>
    bool isCustomer = false;
    bool forSermons = false;


    /// <summary>
    /// maxSpeed saved when sleep starts and restored when it stops.
    /// </summary>
    private float MoveSpeedForAIPath;
    //DayOperations
    private DestinationReachedAnimationUpdateManager destinationReachedAnimationUpdateManager;

    public Renderer m_renderer;

    private void Awake()
    {
        // Paired with the removals in OnDestroy; the SleepInitiator handlers are added later, in
        // Start.
        DayAndNightCycle.onSleepStop += DayAndNightCycle_onSleepStop;
    }

    // Start is called before the first frame update
    void Start()
    {
        destinationReachedAnimationUpdateManager = GetComponent<DestinationReachedAnimationUpdateManager>();
        // Availability reads WeekManager, so it is decided after a one-frame wait; passing true
        // also chains into the one-time setup in HandlePostSetIsAvailableToday.
        StartCoroutine(SetIsAvailableToday(true));
        SleepInitiator.onSleepStart += SleepInitiator_onSleepStart;
        SleepInitiator.onSleepStop += SleepInitiator_onSleepStop;
    }

    /// <summary>
    /// Runs when sleep ends. It repeats the weekday check from SetIsAvailableToday, then places an
    /// available character that is not yet at work directly on its final day destination, so it
    /// starts the day already there.
    /// </summary>
    private void DayAndNightCycle_onSleepStop()
    {

        if (AvailableOnlyOnCertainDays)
        {
            int CurrentDay = FindObjectOfType<WeekManager>().CurrentDay;
            if (isDebug)
            {
                Debug.Log("CurrentDay: " + CurrentDay.ToString() + " | AvailableOnDay: " + AvailableOnDay.ToString());
            }


            // For example, AvailableOnDay 3 matches only when CurrentDay is 3; any other day
            // clears the target, so there is nothing to path to.
            if (CurrentDay == AvailableOnDay)
            {

                isAvailableToday = true;
                if (aIDestinationSetter.target == null && multipleDayDestinations.Length != 0)
                {
                    selected = 1;
                    aIDestinationSetter.target = multipleDayDestinations[selected];
                    isGoingToWork = true;
                }
            }
            else
            {
                isAvailableToday = false;
                aIDestinationSetter.target = null;
            }
        }
        else
        {
            isAvailableToday = true;
        }

        if (isDebug)
        {
            Debug.Log("isAvailableToday: " + isAvailableToday.ToString());
            Debug.Log("isAtDayLocation: " + isAtDayLocation.ToString());
        }

        if (isAvailableToday && !isAtDayLocation)
        {
            //We are awake asnd  our destination is set to our home,
            //let;s instantly set our position to that location.

            try
            {
                // Pointing selected at the last index makes the next arrival check in
                // GotoDestination take the day-location-reached branch; with five day destinations
                // selected becomes 4. An empty array gives index -1, which throws and is logged by
                // the catch below.
                selected = multipleDayDestinations.Length - 1;
                aIDestinationSetter.target = multipleDayDestinations[selected];
                gameObject.transform.position = multipleDayDestinations[multipleDayDestinations.Length - 1].position;
            }
            catch (System.Exception ex)
            {
                Debug.Log("Character bugged out:" + ex);

            }

        }


    }

    private void OnDestroy()
    {
        // Static events keep a reference to each subscriber, so every handler added in Awake and
        // Start is removed here; a leftover subscription would still call into this destroyed
        // component.
        DayAndNightCycle.onSleepStop -= DayAndNightCycle_onSleepStop;
        SleepInitiator.onSleepStart -= SleepInitiator_onSleepStart;
        SleepInitiator.onSleepStop -= SleepInitiator_onSleepStop;
    }

    private void SleepInitiator_onSleepStop()
    {
        // Restores the speed saved in SleepInitiator_onSleepStart; does nothing if there is no
        // AIPath.
        AIPath _aIPath = GetComponent<AIPath>();
        if (_aIPath != null)
        {
            _aIPath.maxSpeed = MoveSpeedForAIPath;
        }
    }

    private void SleepInitiator_onSleepStart()
    {
        AIPath _aIPath = GetComponent<AIPath>();
        if (_aIPath != null)
        {
            // The normal speed is stored before multiplying, so 0.5 becomes 5 during sleep and
            // goes back to 0.5 afterwards.
            MoveSpeedForAIPath = _aIPath.maxSpeed;
            _aIPath.maxSpeed = 10 * _aIPath.maxSpeed;
        }
    }

    /// <summary>
    /// Waits TimeToRecheck seconds, calls GotoDestination if the character is available, then
    /// starts itself again as a new coroutine.
    /// </summary>
    IEnumerator HandleGoToDestination()
    {
        yield return new WaitForSeconds(TimeToRecheck);

        if (isAvailableToday)
        {
            GotoDestination();
        }

        StartCoroutine(HandleGoToDestination());
    }

    /// <summary>
    /// One-time setup, run a frame after availability is first known.
    /// </summary>
    IEnumerator HandlePostSetIsAvailableToday()
    {
        yield return null;
        if (GetComponent<Customer>() != null)
        {
            isCustomer = true;
        }

        if (GetComponent<SermonBeliever>() != null)
        {
            forSermons = true;
        }

        // Day routes begin at index 1, not 0, when no target is set yet; index 0 is the spot
        // StuckChecker falls back to.
        if (isAvailableToday && aIDestinationSetter.target == null && multipleDayDestinations.Length != 0)
        {
            selected = 1;
            aIDestinationSetter.target = multipleDayDestinations[selected];
        }

        TimeToDeduct = TimeToRecheck;

        // The first stuck check comes 10 seconds after setup; later ones follow every 200 seconds.
        StartCoroutine(StuckChecker(true));
    }

    /// <summary>
    /// Each pass waits and then checks the agent. An available character with no path that is more
    /// than 0.05 units from its destination is teleported to day destination 0 and targeted there.
    /// Each pass starts the next one.
    /// </summary>
    IEnumerator StuckChecker(bool isFromStart)
    {

        float TimeToCheck = isFromStart ? 10 : 200;
        yield return new WaitForSeconds(TimeToCheck);


        if (isAvailableToday)
        {
            float maxErrorDeduction = 0.05f;
            // Either distance over 0.05 counts as not arrived; together with no path, that counts
            // as stuck.
            if ((aIPath.remainingDistance > maxErrorDeduction || Vector3.Distance(aIPath.destination, transform.position) > maxErrorDeduction) && !aIPath.hasPath)
            {
                Debug.Log("001 NPC [" + name + "] || isAvailableToday: " + isAvailableToday.ToString());
                Debug.LogError("Character ------[" + gameObject.name + "]------ " + "NO PATH FOUND");
                aIDestinationSetter.target = multipleDayDestinations[0];
                gameObject.transform.position = multipleDayDestinations[0].position;
            }
        }
        else if (!isAtNightLocation)
        {
            // Characters unavailable today are parked at day destination 0 on each check, with no
            // path test; one that has ended its night route stays asleep where it is.
            aIDestinationSetter.target = multipleDayDestinations[0];
            gameObject.transform.position = multipleDayDestinations[0].position;
        }

        StartCoroutine(StuckChecker(false));


    }

    /// <summary>
    /// Decides isAvailableToday after one frame. Characters not limited to certain days are always
    /// available. Limited ones are available only when CurrentDay equals AvailableOnDay; then an
    /// empty target is set to day index 1 and the work route chosen. On any other day the target is
    /// cleared.
    /// </summary>
    IEnumerator SetIsAvailableToday(bool IsFromStart)
    {
        yield return null;

        if (AvailableOnlyOnCertainDays)
        {
            int CurrentDay = FindObjectOfType<WeekManager>().CurrentDay;
            if (isDebug)
            {
                Debug.Log("CurrentDay: " + CurrentDay.ToString() + " | AvailableOnDay: " + AvailableOnDay.ToString());
            }

            if (CurrentDay == AvailableOnDay)
            {

                isAvailableToday = true;
                if (aIDestinationSetter.target == null && multipleDayDestinations.Length != 0)
                {
                    selected = 1;
                    aIDestinationSetter.target = multipleDayDestinations[selected];
                    isGoingToWork = true;
                }
            }
            else
            {
                isAvailableToday = false;
                aIDestinationSetter.target = null;
            }
        }
        else
        {
            isAvailableToday = true;
        }

        // Only the call from Start runs the one-time setup; route resets pass false.
        if (IsFromStart)
        {
            StartCoroutine(HandlePostSetIsAvailableToday());
        }
    }


    // Update is called once per frame
    void Update()
    {

        // Facing is only updated when an axis exceeds 0.4 in either direction, so a slowing or
        // stopped character keeps the last direction the animator was given.
        if (aIPath.velocity.x > 0.4f || aIPath.velocity.x < -0.4f)
        {
            animator.SetFloat("Horizontal", aIPath.velocity.x);
        }
        if (aIPath.velocity.y > 0.4f || aIPath.velocity.y < -0.4f)
        {
            animator.SetFloat("Vertical", aIPath.velocity.y);
        }

        // Squared speed, so the thresholds in the Is…Reached checks are squared too: 0.1
        // corresponds to about 0.32 units per second.
        Speed = aIPath.velocity.sqrMagnitude;
        animator.SetFloat("Speed", Speed);
        if (isAvailableToday)
        {
            GotoDestination();

            // Off-screen agents move at 3, six times the on-screen 0.5. These per-frame values
            // replace whatever maxSpeed the sleep handlers set.
            if (m_renderer != null)
            {
                if (!m_renderer.isVisible)
                {
                    aIPath.maxSpeed = 3;
                }
                else
                {
                    aIPath.maxSpeed = 0.5f;
                }
            }
        }



    }

    /// <summary>
    /// Public entry for switching routes: true starts the day route, false the night route.
    /// ResetDestination is raised here and cleared by StartResetDestination.
    /// </summary>
    public void HandleResetDestination(bool isDay)
    {

        if (isDebug)
        {
            Debug.Log("handle reset called");
            Debug.Log("isAvailableToday: " + isAvailableToday.ToString());
        }

        if (isDebug)
        {
            Debug.Log("selected: " + selected.ToString());
        }
        ResetDestination = true;
        StartResetDestination(isDay);
    }

    /// <summary>
    /// Both routes restart from index 0, and availability is re-evaluated without repeating the
    /// start-up setup. When ShouldAnimateAtDayLocation is set, a character hidden at its day
    /// location is shown again one frame later.
    /// </summary>
    void StartResetDestination(bool isDay)
    {
        if (ResetDestination)
        {
            if (isDay)
            {
                isGoingToWork = true;
            }
            else
            {
                isGoingToWork = false;
                HasLeftDayLocation = true;               
            }

            
            selected = 0;
            ResetDestination = false;
            StartCoroutine(SetIsAvailableToday(false));
            if (isDebug)
            {
                Debug.Log("StartResetDestination called ResetDestination: " + ResetDestination.ToString());
                Debug.Log("StartResetDestination called ShouldAnimateAtDayLocation: " + ShouldAnimateAtDayLocation.ToString());
            }
            if (ShouldAnimateAtDayLocation)
            {
                StartCoroutine(UndoHandleDayOperation());
            }
        }
    }





    IEnumerator UndoHandleDayOperation()
    {
        yield return null;
        destinationReachedAnimationUpdateManager.UndoHandleDayOperation();
    }

    void HandleDayOperation()
    {
        destinationReachedAnimationUpdateManager.HandleDayOperation();
    }

    /// <summary>
    /// When the agent has no path but a target exists, it is teleported onto the target. Once both
    /// the remaining path distance and the straight-line distance are under 0.05 units, the
    /// character snaps to the destination and the next waypoint is chosen.
    /// </summary>
    void GotoDestination()
    {
        if (isDebug)
        {
            Debug.Log("aIPath.hasPath: " + aIPath.hasPath.ToString());
        }
        if (!aIPath.hasPath && aIDestinationSetter.target != null)
        {

            aIPath.Teleport(aIDestinationSetter.target.position);
        }

        float maxErrorDeduction = 0.05f;


        if (aIPath.remainingDistance < maxErrorDeduction && Vector3.Distance(aIPath.destination, this.transform.position) < maxErrorDeduction)
        {

            transform.position = aIPath.destination;
            //Increament selected
            if (isGoingToWork)
            {
                //Already at day Location
                if (multipleDayDestinations.Length > selected + 1)
                {
                    // Example: with five day destinations and selected 2, 5 > 3 holds, so selected
                    // becomes 3 and the target becomes day[3]. At selected 4, 5 > 5 fails and the
                    // else branch marks the day location reached.
                    isAtNightLocation = false;
                    selected++;
                    aIDestinationSetter.target = multipleDayDestinations[selected];
                    // If the waypoint just reached has an ExitAndEnterManager with an exit point,
                    // the agent is moved to that exit before heading for the new target.
                    ExitAndEnterManager triggerLocationManager = multipleDayDestinations[selected - 1].gameObject.GetComponent<ExitAndEnterManager>();
                    if (triggerLocationManager && triggerLocationManager.HasExitPoint)
                    {
                        aIPath.Teleport(triggerLocationManager.ExitPoint.position);
                    }
                }
                else
                {
                    // This branch runs on every frame the character stays at its last day
                    // destination, so the event and handlers are invoked repeatedly.
                    // HandleDayOperation ignores repeats through its own flag.
                    isAtDayLocation = true;
                    TriggerDayLocationReachedEvent();
                    isAtNightLocation = false;
                    if (isDebug)
                    {
                        Debug.Log("Character reached day location | ShouldAnimateAtDayLocation: " + ShouldAnimateAtDayLocation.ToString());
                    }

                    if (ShouldAnimateAtDayLocation)
                    {
                        HandleDayOperation();
                    }
                }
            }
            //Gping to sleep
            else
            {
                // HasLeftDayLocation is cleared only when a night waypoint is reached with
                // selected already past 0, that is, from the second night waypoint on.
                if (selected != 0)
                {
                    HasLeftDayLocation = false;
                }

                //Already at night location
                if (multipleNightDestinations.Length > selected + 1)
                {
                    isAtNightLocation = false;
                    selected++;
                    aIDestinationSetter.target = multipleNightDestinations[selected];
                    ExitAndEnterManager triggerLocationManager = multipleNightDestinations[selected - 1].gameObject.GetComponent<ExitAndEnterManager>();
                    if (triggerLocationManager && triggerLocationManager.HasExitPoint)
                    {
                        aIPath.Teleport(triggerLocationManager.ExitPoint.position);
                    }

                }
                else
                {
                    // Reaching the last night destination ends movement until availability is next
                    // recomputed.
                    isAtNightLocation = true;
                    isAtDayLocation = false;
                    isAvailableToday = false; //So that you stop trying to go to work
                }

            }

        }

    }

    /// <summary>
    /// Each handler runs only if its component was found during setup; the event is skipped when
    /// there is no CharacterDataManager.
    /// </summary>
    void TriggerDayLocationReachedEvent()
    {
        CharacterDataManager characterDataManager = GetComponent<CharacterDataManager>();

        if (characterDataManager != null)
        {
            onDayLocationReached?.Invoke(characterDataManager.SaveId);
        }

        if (isCustomer)
        {
            GetComponent<Customer>().HandleDayLocation();
        }


        if (forSermons)
        {
            GetComponent<SermonBeliever>().HandlePraying();
        }


    }

    public int GetSelected()
    {
        return selected;
    }

    public void SetSelected(int _selected)
    {
        selected = _selected;
    }

    public float GetSpeed()
    {
        return Speed;
    }

    /// <summary>
    /// Requires squared speed below 0.1, selected on the last day index and AIPath's own
    /// reachedDestination; it checks the day array whatever isGoingToWork is.
    /// </summary>
    public bool IsDayLocationReached()
    {
        if (Speed < 0.1f && selected == multipleDayDestinations.Length - 1 && aIPath.reachedDestination)
        {
            return true;
        }
        return false;
    }
    public bool IsNightLocationReached()
    {


        // Speed is a squared magnitude and never negative, so this only holds when the agent is
        // fully stopped.
        if (Speed <= 0f && selected == multipleNightDestinations.Length - 1)
        {
            return true;
        }
        return false;
    }

    public bool IsNightSerminLocationReached()
    {


        // Same test as IsNightLocationReached, but allows squared speed up to 0.2, about 0.45
        // units per second.
        if (Speed <= 0.2f && selected == multipleNightDestinations.Length - 1)
        {
            return true;
        }
        return false;
    }


    public delegate void OnCustomerLocationReached();
    public static event OnCustomerLocationReached onCustomerLocationReached;


}
