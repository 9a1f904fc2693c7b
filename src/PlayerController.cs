/*
 * Drives the top-down 2D player: reads movement and run input each frame, sets animator
 * parameters, and moves the Rigidbody2D in FixedUpdate. It also tracks health, stamina and money
 * and broadcasts them through onUpdateStats. Input actions are created in Awake, enabled and
 * disabled with the component, subscribed in Start and unsubscribed in OnDestroy. Stamina is spent
 * by running (one point per StaminaTimeout while moving), by attacks and by the End methods of the
 * tool actions; at zero stamina the player loses 2 health every LowStaminaTimeOut seconds. Showing
 * a dialog sets isShowingDialog, which freezes movement and disables the Player action map.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.Localization;

public class PlayerController : MonoBehaviour
{
    /// <summary>
    /// Walking speed; updatedMoveSpeed switches between this and RunSpeed.
    /// </summary>
    public float moveSpeed = 5f;
    public float RunSpeed;
    public Rigidbody2D rb;
    public Animator animator;
    public GameObject attackObj;
    public Animator attackAnimator;
    public CapsuleCollider2D[] capsuleCollider2Ds;


    [Header("Health And Stats")]
    public int Health;
    public int Stamina;
    public int MaxStamina = 300;
    /// <summary>
    /// Length of the window after a hit or an attack during which DamagePlayer ignores further
    /// damage.
    /// </summary>
    public float AttackTimeOut;
    /// <summary>
    /// Seconds of running per stamina point spent.
    /// </summary>
    public float StaminaTimeout;
    public float Money;
    /// <summary>
    /// Seconds between the 2-point damage ticks while stamina is at or below zero.
    /// </summary>
    public float LowStaminaTimeOut;

    /// <summary>
    /// Length of the window after an attack during which Update keeps clearing isAttack.
    /// </summary>
    public float TotalTimeToAttack = 0.3f;
    /// <summary>
    /// Minimum gap in seconds between low-stamina signals to the customer spawner.
    /// </summary>
    private float TotalWorkStaminaTimer = 60f;

    private Vector2 movement;
    /// <summary>
    /// Last input direction with sqrMagnitude of at least 0.1; it sets idle facing and attack
    /// direction.
    /// </summary>
    public Vector2 lastMovement;
    private bool isAttack;
    private bool isUnderAttack;
    private float AttackTimeOutRemaining;
    public bool isShowingDialog;
    private bool isAttackBlocked;
    private bool isRunning;
    private float updatedMoveSpeed;
    private float staminaTimeRemaining;
    private bool isCarryingSomething;
    private GameObject carryingItemGameObject;
    private float timeToAttack;

    /// <summary>
    /// Set when a second PlayerController exists, so this copy skips its per-frame animation work
    /// until it is destroyed.
    /// </summary>
    private bool HasOthers;

    private float CurrentLowStaminaTimeOut;
    private bool hasMarkerOpen;
    /// <summary>
    /// Makes the low-stamina message appear once per run press rather than every frame.
    /// </summary>
    private bool isStaminaMessageAdded;
    /// <summary>
    /// When set, FixedUpdate moves at half the current speed.
    /// </summary>
    private bool NeedsSleep;
    public delegate void OnUpdateStats(int Health, int Stamina, float Money);
    public static event OnUpdateStats onUpdateStats;

    public delegate void OnHealthConsumption();
    public static event OnHealthConsumption onHealthConsumption;

    public delegate void OnStaminaConsumption(int StaminaVal);
    public static event OnStaminaConsumption onStaminaConsumption;

    /// <summary>
    /// These three flags let each started tool action charge its stamina only once, however many
    /// times its End method is called.
    /// </summary>
    private bool isChopping;
    private bool isShoveling;
    private bool isUsingPickAxe;
    private CraftingItem craftingItem;
    private PlayerInputActions playerInputActions;

    /// <summary>
    /// Re-armed by HandleWorkStaminaCounter and consumed by HandleLowStamina.
    /// </summary>
    private bool canShowWorkStaminaIndicator;
    private float workStaminaTimer;

    private float CurrentSpeed;
    private PlayerSleepTracker playerSleepTracker;
    void Awake()
    {
        // Created in Awake because OnEnable runs before Start and already needs the action map.
        playerInputActions = new PlayerInputActions();
    }

    void OnEnable()
    {
        playerInputActions.Player.Enable();
    }

    void OnDisable()
    {
        playerInputActions.Player.Disable();
    }


    void Start()
    {
        // A duplicate marks itself and destroys its GameObject; Unity defers Destroy to the end of
        // the frame, so the rest of Start still runs.
        if (FindObjectsOfType<PlayerController>().Length > 1)
        {
            HasOthers = true;
            Destroy(gameObject);
        }

        rb = GetComponent<Rigidbody2D>();
        updatedMoveSpeed = moveSpeed;
        staminaTimeRemaining = StaminaTimeout;

        // Outside "dungeon" music attacks start blocked; inside they stay at their default,
        // unblocked.
        BlockAttack();

        playerInputActions.Player.Run.started += Run_started;
        playerInputActions.Player.Run.canceled += Run_canceled;
        playerInputActions.Player.Interact.performed += Interact_performed;
        playerInputActions.Player.Attack.performed += Attack_performed;
        playerInputActions.Player.Interact.canceled += Interact_canceled;
        playerInputActions.Player.Back.performed += Back_performed;
        playerInputActions.Player.Inventory.performed += Inventory_performed;
        playerInputActions.Player.Map.performed += Map_performed;
        FindObjectOfType<TaskPanelManager>().ShowTasks();

        playerSleepTracker = GetComponent<PlayerSleepTracker>();
    }

    private void Map_performed(InputAction.CallbackContext obj)
    {
        // Freezes the player and disables input before the map opens one frame later.
        HandleDialogShowing();
        StartCoroutine(ShowMap());
    }

    private void Inventory_performed(InputAction.CallbackContext obj)
    {
        // Ignored while a dialog is showing, as is Back below.
        if (isShowingDialog)
        {
            return;
        }
        StartCoroutine(ShowInventory());
    }

    private void Back_performed(InputAction.CallbackContext obj)
    {
        if (isShowingDialog)
        {
            return;
        }
        StartCoroutine(ShowPauseMenu());
    }

    private void Attack_performed(InputAction.CallbackContext obj)
    {
        if (!isAttackBlocked)
        {
            isAttack = true;
            if (isAttack)
            {
                // With stamina, the attack spends 1 point directly and then reports it, since
                // ConsumeOneTimeStamina does not subtract by itself.
                if (Stamina > 0)
                {
                    timeToAttack = TotalTimeToAttack;
                    attackObj.SetActive(true);
                    // The body is kinematic for 0.1 s, until HandleAttackEnd makes it dynamic
                    // again.
                    rb.bodyType = RigidbodyType2D.Kinematic;
                    attackAnimator.SetFloat("Horizontal", lastMovement.x);
                    attackAnimator.SetFloat("Vertical", lastMovement.y);
                    attackAnimator.SetTrigger("attack");
                    Stamina = Stamina - 1;
                    ConsumeOneTimeStamina(1);
                    // The attack object is mirrored when the player faces right (x > 0).
                    if (lastMovement.x > 0)
                    {
                        attackObj.transform.localScale = new Vector2(-1, 1);
                    }
                    else
                    {
                        attackObj.transform.localScale = new Vector2(1, 1);
                    }
                    // Attacking also opens the no-damage window used by DamagePlayer.
                    AttackTimeOutRemaining = AttackTimeOut;
                    isUnderAttack = true;
                    isAttack = false;
                    StartCoroutine(HandleAttackEnd());
                }
                else
                {
                    isAttack = false;
                    GetComponent<ImpactSoundManager>().PlayErroSound();
                    LocalizedString localizedString = new LocalizedString("MainCityUI", "lowstaminamessage");
                    HandleNotification(localizedString.GetLocalizedString());
                }
            }
        }
    }

    private void Interact_canceled(InputAction.CallbackContext obj)
    {
    }

    private void Interact_performed(InputAction.CallbackContext obj)
    {
    }

    private void Run_canceled(InputAction.CallbackContext obj)
    {
        isRunning = false;
        // Resetting also restarts the stamina interval, so the next run gets a full StaminaTimeout
        // before its first charge.
        ResetSpeed();
        isStaminaMessageAdded = false;
    }

    private void Run_started(InputAction.CallbackContext obj)
    {
        isRunning = true;
    }

    public void StartSwim()
    {
        animator.SetBool("Swim", true);
    }

    public void StopSwim()
    {
        animator.SetBool("Swim", false);
    }
    private void HandleStatUpdates()
    {
        onUpdateStats?.Invoke(Health, Stamina, Money);
    }

    // Update is called once per frame
    void Update()
    {

        movement = playerInputActions.Player.Movement.ReadValue<Vector2>();

        // Polls the held run value each frame in addition to the started callback.
        if (playerInputActions.Player.Run.ReadValue<float>() == 1)
        {
            isRunning = true;
        }

        /*
         * Handle work stamina
         */
        HandleWorkStaminaCounter();

        if (HasOthers)
        {
            return;
        }

        animator.SetFloat("Horizontal", movement.x);
        animator.SetFloat("Vertical", movement.y);

        if (isShowingDialog)
        {
            animator.SetFloat("Speed", 0);
            CurrentSpeed = 0;
        }
        else
        {
            if (timeToAttack > 0)
            {
                timeToAttack -= Time.deltaTime;
                isAttack = false;
            }

            // Input magnitude is clamped to 1; anything under 0.1 counts as idle and keeps the
            // last facing.
            animator.SetFloat("Speed", Mathf.Min(movement.sqrMagnitude, 1));
            CurrentSpeed = Mathf.Min(movement.sqrMagnitude, 1);
            if (movement.sqrMagnitude < .1)
            {
                animator.SetFloat("IdleHorizontal", lastMovement.x);
                animator.SetFloat("IdleVertical", lastMovement.y);

            }
            else
            {
                lastMovement = movement;

            }

            if (isUnderAttack)
            {
                AttackTimeOutRemaining -= Time.deltaTime;
                if (AttackTimeOutRemaining <= 0)
                {
                    isUnderAttack = false;
                }
            }

            /*
             * Handle low stamina
             */
            HandleLowStamina();



            if (isRunning)
            {
                if (Stamina > 0)
                {
                    updatedMoveSpeed = RunSpeed;

                    // Running only doubles the animation speed value; the actual movement speed
                    // comes from RunSpeed.
                    animator.SetFloat("Speed", Mathf.Min(movement.sqrMagnitude, 1) * 2);
                    CurrentSpeed = Mathf.Min(movement.sqrMagnitude, 1) * 2;
                    if (movement.sqrMagnitude > 0)
                    {
                        // Stamina drains only while the player moves, not while Run is held
                        // standing still.
                        ConsumeStamina(1);
                    }

                }
                else
                {
                    // At zero stamina running falls back to walking speed, and the error sound and
                    // message play once until Run is released.
                    ResetSpeed();
                    if (!isStaminaMessageAdded)
                    {
                        isStaminaMessageAdded = true;
                        GetComponent<ImpactSoundManager>().PlayErroSound();
                        LocalizedString localizedString = new LocalizedString("MainCityUI", "lowstaminamessage");
                        HandleNotification(localizedString.GetLocalizedString());

                    }
                }
            }
        }

    }


    private IEnumerator HandleAttackEnd()
    {
        yield return new WaitForSeconds(.1f);
        rb.bodyType = RigidbodyType2D.Dynamic;
    }

    private void OnDestroy()
    {
        playerInputActions.Player.Run.started -= Run_started;
        playerInputActions.Player.Run.canceled -= Run_canceled;
        playerInputActions.Player.Interact.performed -= Interact_performed;
        playerInputActions.Player.Attack.performed -= Attack_performed;
        playerInputActions.Player.Interact.canceled -= Interact_canceled;
        playerInputActions.Player.Back.performed -= Back_performed;
        playerInputActions.Player.Inventory.performed -= Inventory_performed;
        playerInputActions.Player.Map.performed -= Map_performed;
    }

    /// <summary>
    /// Example: moveSpeed 5, input (1, 0) and fixedDeltaTime 0.02 move 0.1 units per step, or 0.05
    /// when NeedsSleep is set.
    /// </summary>
    void FixedUpdate()
    {
        if (isShowingDialog)
        {
            return;
        }

        if (NeedsSleep)
        {
            rb.MovePosition(rb.position + movement * (updatedMoveSpeed / 2) * Time.fixedDeltaTime);
            return;
        }

        rb.MovePosition(rb.position + movement * updatedMoveSpeed * Time.fixedDeltaTime);
    }

    /// <summary>
    /// The first frame arms the flag at once. After HandleLowStamina consumes it, it is armed again
    /// only once the 60-second timer has run out.
    /// </summary>
    private void HandleWorkStaminaCounter()
    {
        if (workStaminaTimer > 0)
        {
            workStaminaTimer -= Time.deltaTime;
        }

        if (!canShowWorkStaminaIndicator && workStaminaTimer <= 0)
        {
            canShowWorkStaminaIndicator = true;
            workStaminaTimer = TotalWorkStaminaTimer;
        }
    }

    private void ResetSpeed()
    {

        updatedMoveSpeed = moveSpeed;
        staminaTimeRemaining = StaminaTimeout;
    }

    /// <summary>
    /// With LowStaminaTimeOut 3, the player takes 2 damage every 3 s while stamina stays at or
    /// below zero, except inside the AttackTimeOut window. ConsumeStamina starts this timer when
    /// running empties stamina; other paths keep the timer's last value.
    /// </summary>
    private void HandleLowStamina()
    {
        if (Stamina <= 0)
        {
            CurrentLowStaminaTimeOut -= Time.deltaTime;

            if (CurrentLowStaminaTimeOut <= 0)
            {
                DamagePlayer(2);
                CurrentLowStaminaTimeOut = LowStaminaTimeOut;
            }

            // handle customer spawn
            if (canShowWorkStaminaIndicator)
            {
                StartCoroutine(HandleLowStaminaForCustomer());
                canShowWorkStaminaIndicator = false;
            }
        }
    }

    IEnumerator HandleLowStaminaForCustomer()
    {
        yield return null;
        CustomerSpawner customerSpawner = FindObjectOfType<CustomerSpawner>();
        if (customerSpawner)
        {
            customerSpawner.HandleLowStamina();
        }
    }

    /// <summary>
    /// Called every frame while running, it charges staminaVal once per StaminaTimeout. With
    /// StaminaTimeout 0.5 that is about 2 points per second, independent of frame rate.
    /// </summary>
    public void ConsumeStamina(int staminaVal)
    {
        staminaTimeRemaining -= Time.deltaTime;
        if (staminaTimeRemaining < 0)
        {
            Stamina -= staminaVal;
            staminaTimeRemaining = StaminaTimeout;
            if (Stamina <= 0)
            {
                CurrentLowStaminaTimeOut = LowStaminaTimeOut;
            }
            ConsumeOneTimeStamina(staminaVal);
        }
    }

    private void HandleNotification(string message)
    {
        ConsumtionNotificationManager consumtionNotificationManager = FindObjectOfType<ConsumtionNotificationManager>();
        consumtionNotificationManager.ShowNotifications(message);
    }

    /// <summary>
    /// Only raises events; the caller must already have changed Stamina.
    /// </summary>
    public void ConsumeOneTimeStamina(int StaminaVal)
    {
        onStaminaConsumption?.Invoke(StaminaVal);
        HandleStatUpdates();
    }

    /// <summary>
    /// Damage is ignored while AttackTimeOutRemaining is positive. Death sets isShowingDialog,
    /// which stops movement, and blocks attacks; surviving a hit unblocks attacks, even outside the
    /// dungeon.
    /// </summary>
    public void DamagePlayer(int attackPoints)
    {
        if (AttackTimeOutRemaining <= 0)
        {
            Health -= attackPoints;
            onHealthConsumption?.Invoke();
            if (Health <= 0)
            {
                Debug.Log("Death triggered");
                animator.SetBool("Die", true);
                isShowingDialog = true;
                BlockAttack();
            }
            else
            {
                UnBlockAttack();
            }
            isUnderAttack = true;
            AttackTimeOutRemaining = AttackTimeOut;
            HandleStatUpdates();
        }
    }

    /// <summary>
    /// Must be paired with HandleDialogHiding, which is the only place in this class that
    /// re-enables the Player action map.
    /// </summary>
    public void HandleDialogShowing()
    {
        animator.SetTrigger("Idle");
        isShowingDialog = true;
        playerInputActions.Player.Disable();
    }

    public void HandleDialogHiding()
    {
        isShowingDialog = false;
        playerInputActions.Player.Enable();
    }

    public void BlockAttack()
    {
        // Requires a BackgroundMusic object in the scene.
        if (FindObjectOfType<BackgroundMusic>().MusicType != "dungeon")
        {
            isAttackBlocked = true;
        }
    }

    public void UnBlockAttack()
    {
        isAttackBlocked = false;
    }

    /// <summary>
    /// Compares layer 0's state length against its normalizedTime, e.g. length 0.5 and
    /// normalizedTime 0.3 give true.
    /// </summary>
    private bool AnimatorIsPlaying()
    {
        return animator.GetCurrentAnimatorStateInfo(0).length >
               animator.GetCurrentAnimatorStateInfo(0).normalizedTime;
    }

    private bool AnimatorIsPlaying(string stateName)
    {
        return AnimatorIsPlaying() && animator.GetCurrentAnimatorStateInfo(0).IsName(stateName);
    }

    /// <summary>
    /// Chop, PickAxe and Shovel check stamina but do not spend it; their End methods spend it. They
    /// also store the target's CraftingItem, which the End methods need, so a start must come
    /// before its End call.
    /// </summary>
    public void Chop(GameObject gm)
    {
        if (AnimatorIsPlaying("Chop"))
        {
            return;
        }
        craftingItem = gm.GetComponent<CraftingItem>();
        BlockAttack();
        if (Stamina >= 2)
        {
            isChopping = false;
            animator.SetTrigger("Chop");
        }
        else
        {
            GetComponent<ImpactSoundManager>().PlayErroSound();
            LocalizedString localizedString = new LocalizedString("MainCityUI", "lowstaminamessage");
            HandleNotification(localizedString.GetLocalizedString());
        }
    }

    public void PickAxe(GameObject gm)
    {
        if (AnimatorIsPlaying("PickAxe"))
        {
            return;
        }
        craftingItem = gm.GetComponent<CraftingItem>();
        BlockAttack();
        if (Stamina >= 1)
        {
            isUsingPickAxe = false;
            animator.SetTrigger("PickAxe");
        }
        else
        {
            GetComponent<ImpactSoundManager>().PlayErroSound();
            LocalizedString localizedString = new LocalizedString("MainCityUI", "lowstaminamessage");
            HandleNotification(localizedString.GetLocalizedString());
        }
    }

    public void Shovel(GameObject gm)
    {
        if (AnimatorIsPlaying("Shovel"))
        {
            return;
        }
        craftingItem = gm.GetComponent<CraftingItem>();
        BlockAttack();
        if (Stamina >= 2)
        {
            isShoveling = false;
            animator.SetTrigger("Shovel");
        }
        else
        {
            GetComponent<ImpactSoundManager>().PlayErroSound();
            LocalizedString localizedString = new LocalizedString("MainCityUI", "lowstaminamessage");
            HandleNotification(localizedString.GetLocalizedString());
        }
    }

    public void EndChop()
    {
        animator.SetTrigger("Idle");
        craftingItem.HandleEndExtraction();
        if (!isChopping)
        {
            Stamina -= 2;
            ConsumeOneTimeStamina(2);
            isChopping = true;
        }

        if (!isShowingDialog)
        {
            GetComponent<ImpactSoundManager>().HandleChopping();
        }
    }

    public void EndShovel()
    {
        // Shoveling re-enables input when it ends and always plays its sound, unlike the chop and
        // pickaxe endings.
        HandleDialogHiding();
        animator.SetTrigger("Idle");
        craftingItem.HandleEndExtraction();
        if (!isShoveling)
        {
            Stamina -= 2;
            ConsumeOneTimeStamina(2);
            isShoveling = true;
        }

        GetComponent<ImpactSoundManager>().HandleShoveling();
    }

    public void EndPickAxe()
    {
        animator.SetTrigger("Idle");
        craftingItem.HandleEndExtraction();
        if (!isUsingPickAxe)
        {
            Stamina -= 1;
            ConsumeOneTimeStamina(1);
            isUsingPickAxe = true;
        }


        if (!isShowingDialog)
        {
            GetComponent<ImpactSoundManager>().HandleStonePickAxe();
        }

    }

    /*
     * Call from animator
     */

    public void UpdateNeedsSleep(bool needsSleep)
    {
        NeedsSleep = needsSleep;
    }

    /*
     * Handles walk sound is called in player animator
     */
    public void LeftWalk()
    {
        //wont play walk sound if dialog is playing (to stop playing sounds from outside collider)
        if (!isShowingDialog)
        {
            GetComponent<ImpactSoundManager>().WalkLeft();
        }
    }
    public void RightWalk()
    {
        //wont play walk sound if dialog is playing (to stop playing sounds from outside collider)
        if (!isShowingDialog)
        {
            GetComponent<ImpactSoundManager>().WalkRight();
        }
    }

    public void Run()
    {
        if (!isShowingDialog)
        {
            GetComponent<ImpactSoundManager>().Run();
        }
    }

    /*
     * Use to animator event
     */
    public void StopPlayerFromMoving()
    {
    }

    /// <summary>
    /// Returns true while stamina or health is below its cap; otherwise it resets the sleep
    /// tracker's timer, logs any exception, and returns false.
    /// </summary>
    public bool NeedsMoreSleep()
    {
        if (Stamina < MaxStamina || Health < 100)
        {
            return true;
        }
        
        try 
        { 
            if (playerSleepTracker != null)
            {
                playerSleepTracker.ResetTimer();
            }
        }
        catch(System.Exception e) 
        { 
            Debug.LogError(e);
        }
        return false;
    }

    /// <summary>
    /// Restores 2 of each stat per call, clamped, e.g. stamina 299 becomes 300, not 301.
    /// </summary>
    public void HandleSleep()
    {
        // restore stamina
        if (Stamina < MaxStamina)
        {
            Stamina += 2;
            Stamina = Mathf.Min(Stamina, MaxStamina);
        }

        // restore health
        if (Health < 100)
        {
            Health = Mathf.Min(Health + 2, 100);
        }

        onUpdateStats?.Invoke(Health, Stamina, Money);
    }

    public void ForceUpdateOnCanvas()
    {
        onUpdateStats?.Invoke(Health, Stamina, Money);
    }

    public void StartFishing(bool isLeft)
    {
        animator.SetTrigger("StartFishingRight");
    }

    /// <summary>
    /// Positions 1 to 3 select a cast trigger; any other value sets none.
    /// </summary>
    public void FishingCastRight(int position)
    {
        switch (position)
        {
            case 1:
                animator.SetTrigger("FishingCast01");
                break;
            case 2:
                animator.SetTrigger("FishingCast02");
                break;
            case 3:
                animator.SetTrigger("FishingCast03");
                break;
        }
    }

    /*
     * Used for animator events
     */
    public void BackToIdle()
    {
        animator.SetTrigger("BackToIdle");
    }

    public void FishingPullBackEmpty()
    {
        animator.SetTrigger("FishPullEmpty");
    }

    public void FishingPullBackFish()
    {
        animator.SetTrigger("FishPullFish");
    }


    /*
     * Handle carrying item
     */
    public void StartedCarryingSomething(GameObject carryableItem)
    {
        carryingItemGameObject = carryableItem;
        isCarryingSomething = true;
        // The pick-up animation is set only when the carried object has a ChickenManager.
        if(carryingItemGameObject.GetComponent<ChickenManager>() != null)
        {
            animator.SetBool("IsPickingUp",true);
        }
        GetComponent<ImpactSoundManager>().StartedCarryingSomething();
    }

    public bool IsCarryingAnItem()
    {
        return isCarryingSomething;
    }
    public void DiscardedCarryingItem()
    {
        carryingItemGameObject = null;
        isCarryingSomething = false;
        animator.SetBool("IsPickingUp", false);

        Debug.Log("Player | isCarryingSomething: "+isCarryingSomething);
        GetComponent<ImpactSoundManager>().DiscardedCarryingItem();
    }

    /// <summary>
    /// Returns null whenever nothing is being carried, whatever the stored reference holds.
    /// </summary>
    public GameObject GetCarryingItem()
    {
        if (isCarryingSomething)
        {
            return carryingItemGameObject;
        }
        return null;
    }

    public bool GetHasMarkerOpen()
    {
        return hasMarkerOpen;
    }
    public void SetHasMarkerOpen(bool _hasMarkerOpen)
    {
        hasMarkerOpen = _hasMarkerOpen;
    }

    public float GetCurrentSpeed()
    {
        return CurrentSpeed;
    }

    /// <summary>
    /// Each canvas is activated one frame after the input that opens it.
    /// </summary>
    private IEnumerator ShowMap()
    {
        yield return null;
        FindObjectOfType<AllCanvasManager>().GetMapCanvas().SetActive(true);
    }

    private IEnumerator ShowInventory()
    {
        yield return null;
        FindObjectOfType<AllCanvasManager>().GetInventoryCanvas().SetActive(true);
    }

    private IEnumerator ShowPauseMenu()
    {
        yield return null;
        FindObjectOfType<AllCanvasManager>().GetPauseCanvas().SetActive(true);
    }

    public void AddMoney(int _Money)
    {
        Money += _Money;
        HandleStatUpdates();
    }

    public void SubstractMoney(int _Money)
    {
        Money -= _Money;
        HandleStatUpdates();
    }

    public void AddHealth(int _Health)
    {
        Health = Mathf.Min(Health + _Health, 100);
        HandleStatUpdates();
    }

    public void AddStamina(int _Stamina)
    {
        Stamina = Mathf.Min(Stamina + _Stamina, MaxStamina);
        HandleStatUpdates();
    }
}
