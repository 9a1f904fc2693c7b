/*
 * Runs a hold-to-take interaction for a glass case that starts with a book. While hasBook is set,
 * the player entering the trigger shows the prompt canvas and enables the input map. Pressing
 * Interact arms the hold, and Update then fills the button image until MaxWaitTime is reached;
 * releasing or leaving clears the progress. Completing the hold empties the case, spawns the book
 * prefab and hides the tutorial indicator. isInTouch, hasInteractionStarted and timeInTheBox are
 * shared by the input callbacks, the trigger handlers and Update, and all three must be true for
 * the fill to advance.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;

public class BookPickUpManager : MonoBehaviour
{
    public GameObject BookPickUpCanvas;
    public bool hasBook;
    public Sprite SecretGlassCaseWithoutBookSprite;
    public Image ButtonFillImage;
    public GameObject BookOfSealsPrefab;
    public float MaxWaitTime = 1f;
    public Vector3 Offset;
    public GameObject LibraryBasementTutorialIndicator;

    /// <summary>
    /// True while the player is inside the trigger and the case still holds the book.
    /// </summary>
    private bool isInTouch;
    private float timeInTheBox;
    private PlayerInputActions playerInputActions;
    private bool hasInteractionStarted;
    private void Awake()
    {
        // Created in Awake so Start can subscribe to it, but the action map stays disabled until
        // the player enters the trigger.
        playerInputActions = new PlayerInputActions();
    }
    private void Start()
    {
        playerInputActions.BookPickupManager.Interact.started += Interact_started;
        playerInputActions.BookPickupManager.Interact.canceled += Interact_canceled;
    }

    private void Interact_canceled(InputAction.CallbackContext obj)
    {
        if (hasBook && isInTouch && hasInteractionStarted)
        {
            // Releasing early drops all progress, so the next press starts again from zero.
            ButtonFillImage.fillAmount = 0;
            timeInTheBox = 0;
            hasInteractionStarted = false;
        }
    }

    private void Interact_started(InputAction.CallbackContext obj)
    {
        if (hasBook && isInTouch)
        {
            hasInteractionStarted = true;
        }
    }

    private void Update()
    {
        if (hasBook && isInTouch && hasInteractionStarted)
        {
            timeInTheBox += Time.deltaTime;
            // The fill is the elapsed hold over MaxWaitTime; with MaxWaitTime 1, holding for 0.25
            // seconds shows a quarter-filled button.
            ButtonFillImage.fillAmount = timeInTheBox / MaxWaitTime;
            if (timeInTheBox >= MaxWaitTime)
            {
                BookPickUpCanvas.SetActive(false);
                // Clearing isInTouch here, and hasBook a few steps later, keeps this branch from
                // running again on the next frame.
                isInTouch = false;
                ButtonFillImage.fillAmount = 0;
                GenerateBook();
                hasBook = false;
                GetComponent<SpriteRenderer>().sprite = SecretGlassCaseWithoutBookSprite;
                // The book appears at transform.position plus Offset, moved by up to 0.02 in x and
                // y.
                Instantiate(BookOfSealsPrefab, transform.position+Offset+ new Vector3(Random.Range(-0.02f,0.02f), Random.Range(-0.02f,0.02f), 0), Quaternion.identity);
                LibraryBasementTutorialIndicator.SetActive(false);

            }
        }
    }

    private void GenerateBook()
    {
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (hasBook && collision.CompareTag("Player"))
        {
            // Clears any time left over from an earlier visit.
            timeInTheBox = 0;
            isInTouch = true;
            BookPickUpCanvas.SetActive(true);
            playerInputActions.BookPickupManager.Enable();
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (hasBook && collision.CompareTag("Player"))
        {
            // Leaving ends the hold, as a release would: back in, a new press starts the fill.
            isInTouch = false;
            hasInteractionStarted = false;
            ButtonFillImage.fillAmount = 0;
            BookPickUpCanvas.SetActive(false);
            playerInputActions.BookPickupManager.Disable();
        }
    }
    public void LoadFromSave()
    {
        if(!hasBook)
        {
            // Rebuilds the emptied case from a save: it shows the empty-case sprite and turns off
            // the box collider, so the trigger no longer reacts to the player.
            GetComponent<SpriteRenderer>().sprite = SecretGlassCaseWithoutBookSprite;
            GetComponent<BoxCollider2D>().enabled = false;
        }
    }
}
