/*
 * Lets the player pick up, carry and throw an object, and delivers it to a matching stockpile when
 * it hits one while not carried. One frame after the player touches it, the item enables the carry
 * input map and shows a marker through static events shared by every instance. A carry press then
 * either picks the item up, making it follow the player each frame with its collider off, or drops
 * it with an impulse along the player's last movement. A cooldown flag spaces out presses.
 * Optional material swaps and a ChickenManager on the same object react to touch, pickup and
 * landing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;

public class CarryableItem : MonoBehaviour
{
    public string ItemName;
    public Vector3 offset;
    public float CoolDown = 0.5f;
    public float ThrowForce = 0.1f;

    [Header("Shader Changer")]
    public bool ShouldChangeMaterial;
    public SpriteRenderer spriteRenderer;
    public Material DefaultMaterial;
    public Material SelectedMaterial;

    bool isReadyToBeCarried;
    public bool isGettingCarried;
    PlayerController Player;
    float coolDownTimer;
    bool IsOnCoolDown;
    Rigidbody2D rb;
    Animator animator;

    public bool isBeingDeposited;
    private PlayerInputActions playerInputActions;

    /// <summary>
    /// Static events, so one subscriber hears marker show and hide from every carryable item.
    /// </summary>
    public delegate void OnMarkerHideNotify();
    public static event OnMarkerHideNotify onMarkerHideNotify;

    public delegate void OnMarkerShowNotify(Transform transformToShowThisOn, bool isHold);
    public static event OnMarkerShowNotify onMarkerShowNotify;

    private void Awake()
    {
        playerInputActions = new PlayerInputActions();
    }

    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        IsOnCoolDown = false;
        animator = GetComponent<Animator>();
        if(animator != null)
        animator.SetFloat("Horizontal", 1);
        // Subscribed once here. The map itself is enabled only after the player touches the item
        // and is disabled again after a drop.
        playerInputActions.CarryableItem.Carry.performed += Carry_performed;

    }

    IEnumerator HandleCoolDownTimer()
    {
        yield return new WaitForSeconds(CoolDown);
        IsOnCoolDown = false;
    }

    private void Carry_performed(InputAction.CallbackContext obj)
    {
        // An item being deposited ignores carry presses entirely.
        if (isBeingDeposited)
        {
            return;
        }

        // This branch sets IsOnCoolDown, which keeps the drop branch below from running on the
        // same press and dropping the item straight away.
        if (isReadyToBeCarried == true && isGettingCarried == false && IsOnCoolDown == false)
        {
            isGettingCarried = true;
            StartCoroutine(UpdateViaCoroutine());
            IsOnCoolDown = true;
            StartCoroutine(HandleCoolDownTimer());
            DisableCollider();
            onMarkerHideNotify?.Invoke();
            if(animator != null)
            animator.SetBool("PickedUp", true);
            Player.StartedCarryingSomething(gameObject);


            ChickenManager CM = GetComponent<ChickenManager>();
            if(CM != null)
            {
                CM.HandlePickup();
            }
        }

        // Dropping needs no contact with the player, only that the item is carried and the
        // cooldown has passed.
        if (isGettingCarried == true && IsOnCoolDown == false)
        {
            IsOnCoolDown = true;
            StartCoroutine(HandleCoolDownTimer());
            isGettingCarried = false;
            Player.DiscardedCarryingItem();
            playerInputActions.CarryableItem.Disable();
            EnableCollider();
        }
    }

    /// <summary>
    /// Each run waits a frame, moves the item to the player's position plus offset and starts
    /// itself again, so following stops the frame after isGettingCarried turns false.
    /// </summary>
    IEnumerator UpdateViaCoroutine()
    {
        yield return null;
        if (isGettingCarried == true)
        {
            transform.position = Player.transform.position + offset;
            StartCoroutine(UpdateViaCoroutine());
        }
        
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            ShowShader();
            StartCoroutine(HandleOnCollisionEnter2D(collision));


        }

        // Delivery only happens while the item is not carried, and ItemName must equal the item's
        // name exactly for the stockpile's tag.
        if(ItemName == "Log" && collision.gameObject.CompareTag("TimberStockPile") && isGettingCarried == false)
        {
            AddLogToTimberStockPile(collision.gameObject);
        }

        if (ItemName == "Stone" && collision.gameObject.CompareTag("StoneStockPile") && isGettingCarried == false)
        {
            AddStoneToStoneStockPile(collision.gameObject);
        }

        if(ItemName == "CompletedBox" && collision.gameObject.CompareTag("BoxStockPile") && isGettingCarried == false)
        {
            AddBoxToBoxStockPile(collision.gameObject);
        }


        if (ItemName == "Egg Carton" && collision.gameObject.CompareTag("EggCartonStockPile") && isGettingCarried == false)
        {
            AddEggCartonToBoxStockPile(collision.gameObject);
        }
    }

    IEnumerator HandleOnCollisionEnter2D(Collision2D collision)
    {
        // Player is stored one frame after contact, and the pickup and drop code use this
        // reference.
        yield return null;
        
        Player = collision.gameObject.GetComponent<PlayerController>();
        // When the player already carries something, the item stays not ready and no marker is
        // shown.
        if (Player.IsCarryingAnItem() == false)
        {
            playerInputActions.CarryableItem.Enable();
            isReadyToBeCarried = true;
            onMarkerShowNotify?.Invoke(transform, false);

            Player.BlockAttack();
        }
    }


    public  void PlayBatFlapSound()
    {
        AudioSource audioSource = GetComponent<AudioSource>();
        if(audioSource != null)
        {
            audioSource.Play();
        }
    }
    private void OnCollisionExit2D(Collision2D collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            HideShader();
            StartCoroutine(HandleCollisionExit());
        }
    }


    IEnumerator HandleCollisionExit()
    {
        yield return null;
        // A frame after the player leaves, the item can no longer be picked up. A drop still works
        // because the drop branch does not check readiness.
        isReadyToBeCarried = false;
        onMarkerHideNotify?.Invoke();
    }


    void AddLogToTimberStockPile(GameObject TimberStockPileObject)
    {
        // The item is destroyed only when the stockpile reports that it accepted the log;
        // otherwise the item stays where it is.
        bool HasAdded = TimberStockPileObject.GetComponent<TimberStockPileManager>().AddTimber();
        if (HasAdded == true)
        {
            Destroy(gameObject);
        }
    }

    void AddStoneToStoneStockPile(GameObject StoneStockPileObject)
    {
        bool HasAdded = StoneStockPileObject.GetComponent<StoneStockPileManager>().AddStone();
        if (HasAdded == true)
        {
            Destroy(gameObject);
        }
    }
    void AddBoxToBoxStockPile(GameObject BoxStockPileObject)
    {
        // Box type and price come from a CraftedBoxInfoManager on this same object and are passed
        // to the stockpile.
        int BoxType = GetComponent<CraftedBoxInfoManager>().BoxType;
        int Price = GetComponent<CraftedBoxInfoManager>().Price;
        bool HasAdded = BoxStockPileObject.GetComponent<BoxStockPileManager>().AddBox(BoxType,Price);
        if (HasAdded == true)
        {
            Destroy(gameObject);
        }
    }
    void AddEggCartonToBoxStockPile(GameObject BoxStockPileObject)
    {
        bool HasAdded = BoxStockPileObject.GetComponent<EggCartonStockPileCollection>().AddEggCarton();
        if (HasAdded == true)
        {
            Destroy(gameObject);
        }
    }


    void ShowShader()
    {
        if (ShouldChangeMaterial == true)
        {
            spriteRenderer.material = SelectedMaterial;
        }
    }

    void HideShader()
    {
        if (ShouldChangeMaterial == true)
        {
            spriteRenderer.material = DefaultMaterial;
        }
    }

    void DisableCollider()
    {
        if (this.gameObject != null)
        {
            this.gameObject.GetComponent<CircleCollider2D>().enabled = false;
        }
    }

    void EnableCollider()
    {
        if ( rb != null)
        {
            // Low drag lets the throw travel. The impulse is ThrowForce times the player's last
            // movement, so 0.1 times (1, 0) gives a push of 0.1 to the right.
            rb.drag = 1f;
            rb.AddForce( ThrowForce * Player.lastMovement, ForceMode2D.Impulse);
            StartCoroutine(EnablePlayerStuff());
        }
    }

    /// <summary>
    /// With the default CoolDown of 0.5, the collider comes back after 0.5 seconds. Waits of 0.5
    /// and 1.5 seconds follow, so drag returns to 5 and the chicken landing runs at 2.5 seconds.
    /// </summary>
    IEnumerator EnablePlayerStuff()
    {
        yield return new WaitForSeconds(CoolDown);
        this.gameObject.GetComponent<CircleCollider2D>().enabled = true;
        yield return new WaitForSeconds(CoolDown);
        yield return new WaitForSeconds(CoolDown * 3f);
        rb.drag = 5f;
        HandleChickenManager();

    }

    void OnDestroy()
    {
        playerInputActions.CarryableItem.Carry.performed -= Carry_performed;
    }

    private void HandleChickenManager()
    {
        ChickenManager CM = GetComponent<ChickenManager>();
        if (CM != null)
        {
            CM.HandleLanding();
            // On water the PickedUp animation flag is left true.
            if(CM.IsOnWater)
            {
                return;
            }
            if (animator != null)
                animator.SetBool("PickedUp", false);
        }
    }

}
