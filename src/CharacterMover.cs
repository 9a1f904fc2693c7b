/*
 * Moves GMParent each frame toward a target transform, heading for Destination whenever this
 * component is enabled. On arrival it stays put, hides after a return trip, or hides and destroys
 * itself, depending on the flags.
 */
using UnityEngine;

public class CharacterMover : MonoBehaviour
{
    public float speed = 1f;
    public GameObject GMParent;
    public Transform StartLocation, Destination;

    private bool shouldMove;
    private Transform TargetLocation;

    public bool MustGoBack, isGoingBack;
    public bool shouldNotDisappear;
    public Animator BirdAnimator;

    private void Update()
    {
        if (shouldMove)
        {
            // The step scales speed by frame time: speed 2 with a 0.02 s frame moves 0.04 units,
            // and MoveTowards never overshoots.
            float step = speed * Time.deltaTime;
            GMParent.transform.position = Vector3.MoveTowards(GMParent.transform.position, TargetLocation.position, step);
            if (Vector3.Distance(GMParent.transform.position, TargetLocation.position) < .001f)
            {
                if(shouldNotDisappear) {
                    return;
                }
                // With MustGoBack, reaching Destination does nothing until ResetDestination sets
                // isGoingBack; then reaching StartLocation hides GMParent.
                if (MustGoBack)
                {
                    if (isGoingBack)
                    {
                        isGoingBack = false;
                        GMParent.SetActive(false);
                    }
                }
                else
                {
                    GMParent.SetActive(false);
                    Destroy(gameObject);
                }
            }
        }
    }

    private void OnEnable()
    {
        shouldMove = true;
        TargetLocation = Destination;
        // Random.value gives a normalized start time between 0 and 1, so instances don't animate
        // in step.
        BirdAnimator.Play(0, -1, Random.value);
    }

    public void ResetDestination()
    {
        SetMoveLocation(StartLocation);
        isGoingBack = true;
    }

    public void SetMoveLocation(Transform destination)
    {
        TargetLocation = destination;
        shouldMove = true;
    }
}
