/*
 * Runs a berry bush cycle: a timed coroutine grows berries, swaps the sprite and shows the
 * handler, and a harvest spawns a berry child, resets the sprite and restarts the timer.
 */
using System.Collections;
using UnityEngine;

public class BerryManager : MonoBehaviour
{
    public bool HasBerries;

    public float TimeToGrowBerries;

    public Sprite NormalSprite;
    public Sprite SpriteWithBerries;
    public GameObject BerryPrefab;
    public Vector3 offset;

    public GameObject BerryHandler;
    public GameObject BerryExtracter;

    // Start is called before the first frame update
    void Start()
    {
        // A bush placed with berries already waits for a harvest before growing again.
        if (!HasBerries)
        {
            StartCoroutine(GrowBerries());
        }

    }

    private IEnumerator GrowBerries()
    {
        yield return new WaitForSeconds(TimeToGrowBerries);

        HasBerries = true;
        GetComponent<SpriteRenderer>().sprite = SpriteWithBerries;

        BerryHandler.SetActive(true);
    }

    public void ExtractBerries()
    {
        GameObject berry = Instantiate(BerryPrefab, transform.position+offset, Quaternion.identity);

        // Parented to the bush, so the berry moves with it and is destroyed along with it.
        berry.transform.SetParent(gameObject.transform);

        HasBerries = false;
        GetComponent<SpriteRenderer>().sprite = NormalSprite;

        StartCoroutine(GrowBerries());

        BerryExtracter.SetActive(false);
        BerryHandler.SetActive(false);
    }
}
