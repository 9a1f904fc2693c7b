using System.Collections;
using UnityEngine;

/// <summary>
/// The bus. Depart drives it off for DepartTime seconds, then the screen transition takes the
/// player to the bus stop's ExitPoint (the destination set by the ticket menu), firing that
/// destination's onReachingDestination, and the bus is hidden back at its stop.
/// </summary>
public class BusHandler : MonoBehaviour
{
    public ExitAndEnterManager busStop;
    public ScreenTransitionEffect screenTransitionEffect;
    public float DepartTime = 2f;
    public float Speed = 3f;

    bool isDeparting;
    Vector3 startPosition;

    public void Depart()
    {
        if (isDeparting) return;
        isDeparting = true;
        startPosition = transform.position;
        StartCoroutine(HandleDeparture());
    }

    private void Update()
    {
        if (isDeparting) transform.position += Vector3.right * Speed * Time.deltaTime;
    }

    IEnumerator HandleDeparture()
    {
        yield return new WaitForSeconds(DepartTime);
        if (screenTransitionEffect == null) screenTransitionEffect = FindObjectOfType<ScreenTransitionEffect>();
        Transform destination = busStop.ExitPoint;
        ExitAndEnterManager destinationManager = destination.GetComponent<ExitAndEnterManager>();
        if (destinationManager != null) screenTransitionEffect.SetOnReachingDestination(destinationManager.onReachingDestination);
        screenTransitionEffect.StartEffect(destination);
        isDeparting = false;
        transform.position = startPosition;
        gameObject.SetActive(false);
    }
}
