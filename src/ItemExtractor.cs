/*
 * Spawns copies of its item prefabs at an offset when the player, standing in its trigger,
 * interacts: tap mode extracts on release and hold mode extracts repeatedly while held. Entering
 * and leaving the trigger raise static marker events and, one frame later, toggle a per-instance
 * input map and the needsExtraction flag.
 */
using System.Collections;
using UnityEngine;

public class ItemExtractor : MonoBehaviour
{
    [Header("Marker Information")]
    public bool isHold;
    public delegate void OnMarkerHideNotify();
    public static event OnMarkerHideNotify onMarkerHideNotify;
    public delegate void OnMarkerShowNotify(Transform transformToShowThisOn, bool isHold);
    public static event OnMarkerShowNotify onMarkerShowNotify;

    [Header("Extractable Item Information")]
    public GameObject[] ExtractedItems;
    /// <summary>
    /// Copies spawned of each prefab per extraction, e.g. 2 prefabs with 3 gives 6 objects.
    /// </summary>
    public int numberOfExtractedItems;
    public Vector3 offset;

    public bool shouldIdentifyParent;

    private PlayerController playerController;
    private bool needsExtraction;
    private GameObject parent;
    public float holdTime = 1f;
    private float holdTimeTracker;

    /// <summary>
    /// Counted down in Update; it starts at its Inspector value, and each tap extraction sets it
    /// back to 3.
    /// </summary>
    public float ReEnableTime = 3f;
    private PlayerInputActions playerInputActions;
    private bool hasInteractionStarted;

    private void Awake()
    {
        playerInputActions = new PlayerInputActions();
    }
    // Start is called before the first frame update
    void Start()
    {
        holdTimeTracker = holdTime;
        playerController = FindObjectOfType<PlayerController>();
        playerInputActions.ItemExtractor.Interact.started += Interact_started;
        playerInputActions.ItemExtractor.Interact.canceled += Interact_canceled;
    }

    private void Interact_canceled(UnityEngine.InputSystem.InputAction.CallbackContext obj)
    {
        // A tap extracts only after the 3 second cooldown has run out, and then restarts that
        // cooldown; a hold ends on any release.
        if (needsExtraction && (isHold || ReEnableTime <= 0))
        {
            hasInteractionStarted = false;
            if (isHold)
            {
                // Releasing a hold resets the timer, so a partial hold does not carry over to the
                // next press.
                holdTimeTracker = holdTime;
            }
            else
            {
                onMarkerHideNotify?.Invoke();

                ExtractItems();

                ReEnableTime = 3f;
            }
        }
    }

    private void Interact_started(UnityEngine.InputSystem.InputAction.CallbackContext obj)
    {
        if (needsExtraction)
        {
            hasInteractionStarted = true;
        }
    }

    // Update is called once per frame
    void Update()
    {

        if(ReEnableTime > 0)
        {
            ReEnableTime -= Time.deltaTime;
        }

        //for manual hold-based items
        if (needsExtraction && hasInteractionStarted && isHold)
        {
            // While the button is held, an extraction fires each time the tracker drops below zero
            // and the tracker then restarts, e.g. holdTime 1 gives one extraction per second of
            // holding.
            holdTimeTracker -= Time.deltaTime;

            if (holdTimeTracker < 0)
            {
                ExtractItems();

                holdTimeTracker = holdTime;
            }
        }
    }

    private void ExtractItems()
    {
        var audioSource = GetComponent<AudioSource>();
        if (audioSource != null)
        {
            audioSource.Play();
        }
        else
        {
            Debug.Log("Item Extractor does not have AudioSource Component");
        }

        // Sound plays once per extraction, before any objects spawn; a missing AudioSource only
        // logs.
        foreach (var item in ExtractedItems)
        {
            GenerateExtractableItems(item);
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // enabled is checked so a disabled extractor shows no marker; exit has no such check and
        // hides the marker for any player exit.
        if (collision.CompareTag("Player") && enabled)
        {
            onMarkerShowNotify?.Invoke(transform, isHold);
            StartCoroutine(HandleOnTriggerEnter2D());
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            onMarkerHideNotify?.Invoke();
            StartCoroutine(HandleOnTriggerExit2D());
        }
    }

    private IEnumerator HandleOnTriggerExit2D()
    {
        yield return null;
        playerInputActions.ItemExtractor.Disable();
        needsExtraction = false;
    }

    private IEnumerator HandleOnTriggerEnter2D()
    {
        // The flag and input map change one frame after the trigger event, so a press in the very
        // frame of entering is not seen.
        yield return null;
        needsExtraction = true;
        playerInputActions.ItemExtractor.Enable();
    }

    private void GenerateExtractableItems(GameObject itemPrefab)
    {
        for (int i=0;i< numberOfExtractedItems; i++)
        {
            Instantiate(itemPrefab, transform.position+offset, Quaternion.identity);
        }
    }

    public void ParentTracker(GameObject _parent)
    {
        parent = _parent;
    }
}
