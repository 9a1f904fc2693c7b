/*
 * Runs a timing minigame. Each time the object is enabled, the slider value is set to 0.5 and the
 * arrow and the moving marker each get a random direction. After a one-second warm-up, Update
 * bounces the slider value between 0 and 1 and the marker's x between about -40 and 40. The first
 * Interact press after the warm-up scores the round, invokes onDone, and unsubscribes and disables
 * the input map, so re-enabling the object starts a fresh round.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.InputSystem;
using UnityEngine.UI;

public class FishingMeterSlider : MonoBehaviour
{
    public GameObject MovingSlider;
    public GameObject Handle;
    public float ArrowMovementMultiplier = 0.1f;
    public float MovingSliderSpeed = 100f;
    public UnityEvent onDone;

    /// <summary>
    /// The result of the round: 0 is a miss, and a hit stores the FishSpawner's selected + 1 (spawn
    /// 0 gives 1).
    /// </summary>
    public int selected = 0;

    bool isArrowDirectionUp = false;
    bool isMovingSliderDirectionUp = false;
    Slider slider;

    bool isStopped;
    /// <summary>
    /// Stays false during the one-second warm-up, so earlier presses are ignored.
    /// </summary>
    bool hasStarted;

    bool hasInteractionStarted = false;

    PlayerInputActions playerInputActions;

    private void Awake()
    {
        playerInputActions = new PlayerInputActions();
    }
    private void Interact_performed(InputAction.CallbackContext obj)
    {
        if (!isStopped && hasStarted)
        {
            isStopped = true;

            selected = 0;
            // A hit when the marker is within 25 units of Handle on x; for example, x values 10
            // and -12 are 22 apart and count as a hit.
            if(Mathf.Abs(MovingSlider.transform.localPosition.x - Handle.transform.localPosition.x) <= 25)
            {
                FishSpawner fishSpawner = FindObjectOfType<FishSpawner>();
                // Requires a FishSpawner in the scene.
                selected = fishSpawner.selected + 1;
            }
            // onDone is invoked after selected is set, so listeners can read the result.
            onDone.Invoke();
            hasStarted = false;
            isStopped = false;
            // Removing the handler matches the subscription in OnEnable, so enabling again does
            // not add a second handler.
            playerInputActions.FishingMeterSlider.Interact.performed -= Interact_performed;
            playerInputActions.FishingMeterSlider.Disable();
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (!isStopped && hasStarted)
        {

            if (isArrowDirectionUp)
            {
                // At the default multiplier of 0.1, a full sweep from 0 to 1 takes ten seconds.
                slider.value += Time.deltaTime * ArrowMovementMultiplier;
                if (slider.value >= 1)
                {
                    isArrowDirectionUp = false;
                }
            }
            else
            {
                slider.value -= Time.deltaTime * ArrowMovementMultiplier;
                if (slider.value <= 0)
                {
                    isArrowDirectionUp = true;
                }

            }


            if (isMovingSliderDirectionUp)
            {
                MovingSlider.transform.localPosition += new Vector3(Time.deltaTime * MovingSliderSpeed, 0, 0);
                // The marker can pass 40 by up to one frame's movement before it turns back.
                if (MovingSlider.transform.localPosition.x > 40)
                {
                    isMovingSliderDirectionUp = false;
                }

            }
            else
            {
                MovingSlider.transform.localPosition -= new Vector3(Time.deltaTime * MovingSliderSpeed, 0, 0);
                if (MovingSlider.transform.localPosition.x <= -40)
                {
                    isMovingSliderDirectionUp = true;
                }

            }
        }


    }

    private void OnEnable()
    {
        slider = GetComponent<Slider>();
        slider.value = 0.5f;

        NewArrowDirection();
        MovingSliderDirection();

        // Presses are accepted only after StartMeter sets hasStarted, one second later.
        StartCoroutine(StartMeter());

        playerInputActions.FishingMeterSlider.Interact.performed += Interact_performed;
        playerInputActions.FishingMeterSlider.Enable();
    }

    void NewArrowDirection()
    {
        if (Random.value > 0.5f)
        {
            isArrowDirectionUp = true;
        }
        else
        {
            isArrowDirectionUp = false;
        }
    }

    void MovingSliderDirection()
    {
        if (Random.value > 0.5f)
        {
            isMovingSliderDirectionUp = true;
        }
        else
        {
            isMovingSliderDirectionUp = false;
        }
    }

    IEnumerator StartMeter()
    {
        yield return new WaitForSeconds(1);
        hasStarted = true;
    }
}
