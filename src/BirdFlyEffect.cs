/*
 * Flies the object in a straight line from StartPoint toward EndPoint on every frame. Every
 * TimeToCheck seconds it sends the object back to StartPoint once it has arrived, so the flight
 * repeats.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BirdFlyEffect : MonoBehaviour
{
    public Transform StartPoint;
    public Transform EndPoint;
    public float moveSpeed;
    float TimeToCheck = 10;
    Animator animator;
    // Start is called before the first frame update
    void Start()
    {
        this.transform.position = StartPoint.position;

        animator = GetComponent<Animator>();
        // Starts the default layer's current state at a random normalized time, so instances begin
        // at different points of the animation.
        animator.Play(0, -1, Random.value);
        StartCoroutine(CheckForDestination());
    }


    IEnumerator MoveBird()
    {
        yield return null;

        // Move the object towards the target position
        transform.position = Vector2.MoveTowards(transform.position, EndPoint.position, moveSpeed);

        StartCoroutine(MoveBird());
    }

    IEnumerator CheckForDestination()
    {
        yield return new WaitForSeconds(TimeToCheck);

        // Arrival is checked only here, so a bird can wait at EndPoint for up to TimeToCheck
        // seconds before it jumps back.
        if(Vector2.Distance(transform.position, EndPoint.position) < 1)
        {
            transform.position = StartPoint.position;
        }

        StartCoroutine(CheckForDestination());
    }
    // Update is called once per frame
    void Update()
    {
        // The step is moveSpeed world units per frame with no deltaTime scaling, and MoveTowards
        // never overshoots EndPoint.
        transform.position = Vector2.MoveTowards(transform.position, EndPoint.position, moveSpeed);
    }
}
