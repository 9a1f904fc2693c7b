/*
 * Handles an interaction marker placed on a trigger. When the player enters while the component is
 * enabled, it either activates GameObjectToBeEnabled at once or highlights the sprite, enables the
 * Marker input map, raises the show event and sets needsExtraction. A tap marker activates the
 * target when the button is released. A hold marker counts holdTime down in 0.05-second ticks
 * while the button is held. Leaving the trigger, the CustomerSpawner close event,
 * DisableScript(true) and HandleForceDisable all disable the map, raise the hide event and clear
 * needsExtraction. Enabling or disabling this component turns a MarkerUnavailableHandler on the
 * same object the opposite way.
 */
using Cinemachine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;

public class MarkerHandler : MonoBehaviour
{
    [Header("Marker Information")]
    public bool isHold;
    public Transform ButtonTransform;
    public bool ForceUseOfEKey;
    public delegate void OnMarkerShowNotify(Transform transformToShowThisOn, bool isHold);
    public static event OnMarkerShowNotify onMarkerShowNotify;

    public delegate void OnMarkerUpdateKeyWithHold(string key, bool shouldReset, bool isHold);
    public static event OnMarkerUpdateKeyWithHold onMarkerUpdateKeyWithHold;


    [Header("Script Information")]
    public GameObject GameObjectToBeEnabled;
    public bool autoEnableGameObject;
    public delegate void OnMarkerHideNotify();
    public static event OnMarkerHideNotify onMarkerHideNotify;

    public delegate void OnMarkerReset();
    public static event OnMarkerReset onMarkerReset;

    [Header("Shader Changer")]
    public bool ShouldChangeMaterial;
    public SpriteRenderer spriteRenderer;
    public Material DefaultMaterial;
    public Material SelectedMaterial;
    /// <summary>
    /// Marks the marker as armed. Hold countdown only runs while this is set, and activating the
    /// target clears it.
    /// </summary>
    public bool needsExtraction;
    /// <summary>
    /// Seconds the button must be held on hold markers; holdTimeTracker counts down from it.
    /// </summary>
    public float holdTime = 1;

    private float holdTimeTracker;
    private bool isOpen;
    private PlayerInputActions playerInputActions;
    private bool hasInteractionStarted;
    private Coroutine UpdateViaCoroutine;

    private void Awake()
    {
        playerInputActions = new PlayerInputActions();
    }
    private void Start()
    {
        // The countdown starts full.
        holdTimeTracker = holdTime;
        playerInputActions.Marker.Interact.canceled += Interact_canceled;
        playerInputActions.Marker.Interact.started += Interact_started;
        CustomerSpawner.forceCloseAfterWork += CustomerSpawner_forceCloseAfterWork;
    }

    private void CustomerSpawner_forceCloseAfterWork()
    {
        playerInputActions.Marker.Disable();
        onMarkerHideNotify?.Invoke();
        needsExtraction = false;
    }

    private void Interact_started(InputAction.CallbackContext obj)
    {
        hasInteractionStarted = true;
        // Starts a self-restarting 0.05-second tick for as long as the button is held. The
        // reference is kept so that a release can stop it.
        UpdateViaCoroutine =  StartCoroutine(HandleUpdateViaCoroutine());
    }

    private void Interact_canceled(InputAction.CallbackContext obj)
    {
        // Each tick stores its successor in UpdateViaCoroutine, so stopping the stored coroutine
        // ends the chain.
        StopCoroutine(UpdateViaCoroutine);
        hasInteractionStarted = false;
        // On release, a hold marker refills its countdown and a tap marker fires.
        if (needsExtraction)
        {
            if (isHold)
            {
                holdTimeTracker = holdTime;
            }
            else
            {
                EnableScript();
            }
        }
    }

    /// <summary>
    /// With holdTime 1, about twenty ticks of 0.05 seconds bring the tracker to zero and activate
    /// the target. Because the countdown needs needsExtraction, which activation clears, one hold
    /// triggers only once.
    /// </summary>
    IEnumerator HandleUpdateViaCoroutine()
    {
        yield return new WaitForSeconds(0.05f);
        if (needsExtraction && hasInteractionStarted && isHold)
        {
            holdTimeTracker -= 0.05f;
        }
        if (isHold && holdTimeTracker <= 0)
        {
            EnableScript();
            holdTimeTracker = holdTime;
        }
        UpdateViaCoroutine =  StartCoroutine(HandleUpdateViaCoroutine());
    }

    public void DisableScript()
    {
        
    }
    public void DisableScript(bool isForce)
    {
        if (isForce)
        {
            playerInputActions.Marker.Disable();
            onMarkerHideNotify?.Invoke();
            needsExtraction = false;
        }
    }

    public void HandleReset()
    {
        onMarkerReset?.Invoke();
    }

    public void EnableScript()
    {
        StartCoroutine(HandleGameObjectToBeEnabled());
    }

    /// <summary>
    /// Waits one frame before activating. needsExtraction is cleared only if a target object is
    /// set.
    /// </summary>
    private IEnumerator HandleGameObjectToBeEnabled()
    {
        yield return null;
        if (GameObjectToBeEnabled != null)
        {
            GameObjectToBeEnabled.SetActive(true);
            needsExtraction = false;
        }
    }
    /// <summary>
    /// Re-arms the marker and shows the prompt without enabling the input map or the highlight.
    /// </summary>
    public void HandleNPCOperation()
    {
        needsExtraction = true;
        Transform transformToPassToPlayerController = ButtonTransform==null? transform : ButtonTransform;
        onMarkerShowNotify?.Invoke(transformToPassToPlayerController, isHold);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player")&&enabled==true)
        {
            if (autoEnableGameObject)
            {
                EnableScript();
            }
            else
            {
                ShowShader();
                EnableMarkerPlayerInputActions();
                needsExtraction = true;
                // The player is blocked from attacking while inside a marker that needs
                // interaction.
                collision.GetComponent<PlayerController>().BlockAttack();
            }
        }
    }

    private void ShowShader()
    {
        if (ShouldChangeMaterial)
        {
            spriteRenderer.material = SelectedMaterial;
        }
    }

    private void HideShader()
    {
        if (ShouldChangeMaterial)
        {
            spriteRenderer.material = DefaultMaterial;
        }
    }

    private void EnableMarkerPlayerInputActions()
    {
        playerInputActions.Marker.Enable();
        if (ForceUseOfEKey)
        {
            // Tells listeners to show the "Fire1" key with reset set to true, along with this
            // marker's hold mode.
            onMarkerUpdateKeyWithHold?.Invoke("Fire1", true, isHold);
        }
        Transform transformToPassToPlayerController = ButtonTransform == null ? transform : ButtonTransform;
        onMarkerShowNotify?.Invoke(transformToPassToPlayerController, isHold);
    }
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.CompareTag("Player") && enabled == true)
        {
            HideShader();
            playerInputActions.Marker.Disable();
            onMarkerHideNotify?.Invoke();
            needsExtraction = false;
        }
    }
    public void HandleForceDisable()
    {
        playerInputActions.Marker.Disable();
        onMarkerHideNotify?.Invoke();
        needsExtraction = false;
    }

    public void BoolFromMarker(bool _isOpen)
    {
        isOpen = _isOpen;
    }
    /// <summary>
    /// A MarkerUnavailableHandler on the same object is active only while this marker is disabled,
    /// and vice versa.
    /// </summary>
    private void OnEnable()
    {
        MarkerUnavailableHandler markerUnavailableHandler = GetComponent<MarkerUnavailableHandler>();
        if (markerUnavailableHandler != null)
        {
            markerUnavailableHandler.enabled = false;
        }
    }
    private void OnDisable()
    {
        MarkerUnavailableHandler markerUnavailableHandler = GetComponent<MarkerUnavailableHandler>();
        if (markerUnavailableHandler != null)
        {
            markerUnavailableHandler.enabled = true;
        }
    }
}
