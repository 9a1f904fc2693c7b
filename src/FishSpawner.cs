/*
 * Spawns a single fish object. Once a second a self-restarting coroutine checks hasReset; when it
 * is true, the fish is activated at a random entry of FishSpawnPoints and hasReset is cleared. A
 * further spawn therefore happens only after hasReset is set true again. HandleCaught hides the
 * fish and sets selected to a sentinel.
 */
using System.Collections;
using UnityEngine;

public class FishSpawner : MonoBehaviour
{
    public GameObject FishSpwanerObject;
    public Vector3[] FishSpawnPoints;

    Renderer m_renderer;

    bool isOutOfScreen;
    public bool hasReset;
    public int selected = 0;
    // Start is called once before the first execution of Update after the MonoBehaviour is created
    void Start()
    {
        m_renderer = GetComponent<Renderer>();
        hasReset = true;
        StartCoroutine(HandleReset());
    }

    IEnumerator HandleReset()
    {
        yield return new WaitForSeconds(1);
        if (hasReset)
        {
            isOutOfScreen = true;
            StartCoroutine(EnableFishSpwanerObject());
        }
        // Restarts itself, so the check repeats every second for as long as this object runs
        // coroutines.
        StartCoroutine(HandleReset());
    }

    

    IEnumerator EnableFishSpwanerObject()
    {
        yield return null;
        FishSpwanerObject.SetActive(true);
        if (isOutOfScreen)
        {
            // The integer Random.Range excludes its max, so the result is 0 to Length-1; an empty
            // FishSpawnPoints would make the indexing throw.
            selected = Random.Range(0, FishSpawnPoints.Length);
            FishSpwanerObject.transform.localPosition = FishSpawnPoints[selected];
            hasReset = false;
            isOutOfScreen = false;
        }

    }

    public void HandleCaught()
    {
        // -10 means nothing is spawned. FishingMeterSlider adds 1 to this value on a hit, giving
        // -9, which is distinct from its 0 for a miss.
        selected = -10;
        FishSpwanerObject.SetActive(false);
    }

}
