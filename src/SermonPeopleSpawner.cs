/*
 * Runs the crowd for one sermon each time it is enabled. It works out how many believers to spawn
 * and spawns them one at a time into random seats near Destination. Each believer gets a
 * blood-of-faith chance. StopSermon ends every believer's sermon, and after 10 seconds it clears
 * the gift table and the seat markers. After a further 300 seconds it destroys the SermonBeliever
 * components still alive and deactivates this object, so the next enable starts fresh.
 */
using Pathfinding;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SermonPeopleSpawner : MonoBehaviour
{
    public GameObject[] PeoplePrefabs;

    public float TimeToWaitForEachSpawn;

    public Transform Destination;

    public ExitAndEnterManager churchEntry;

    public List<UpgradeTracker> ChurchPillars;

    public CastleUpdater ChurchUpdater;

   

    /// <summary>
    /// Counts down as believers spawn; spawning stops at zero.
    /// </summary>
    int TotalPeopleInQueue;

    List<GameObject> destinationTransforms;
    List<SermonBeliever> sermonBelievers;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnEnable()
    {
        // The lists are recreated on every enable, so a new sermon never sees the previous one's
        // believers or seats.
        destinationTransforms = new List<GameObject>();
        sermonBelievers = new List<SermonBeliever>();


        TotalPeopleInQueue = GetTotalPeople();
        StartCoroutine(SpawnBeliever());
    }

    int GetTotalPeople()
    {
        ChurchProbabilityTracker churchProbabilityTracker = FindObjectOfType<ChurchProbabilityTracker>();
        GiftTableManager giftTableManager = FindObjectOfType<GiftTableManager>();

        // The integer Range excludes the max, so each cake brings 2 to 5 people and each juice 1
        // or 2, with one roll applied to the whole count. Example: 3 cakes, 2 juice, PeopleToSpawn
        // 6, CastleSelectedState 2 and rolls of 4 and 1 give 12 + 2 + 6 + (6/2)*2 = 26.
        int CakePeople = UnityEngine.Random.Range(2, 6) * giftTableManager.TotalCakes;
        int JuicePeople = UnityEngine.Random.Range(1, 3) * giftTableManager.TotalJuice;
        // Integer division: an odd PeopleToSpawn such as 7 adds 3 per castle state.
        int additionalFolkDueToChurch = (churchProbabilityTracker.PeopleToSpawn / 2) * ChurchUpdater.CastleSelectedState;
        return CakePeople + JuicePeople + churchProbabilityTracker.PeopleToSpawn + additionalFolkDueToChurch;
    }

    public void StopSermon()
    {
        foreach(SermonBeliever believer in sermonBelievers)
        {
            // Each believer decides here between donating money and offering blood.
            believer.EndSermon();
        }
        StartCoroutine(EndSermonOperations());
    }


    IEnumerator EndSermonOperations()
    {
        // Ten seconds after the sermon, the gift table is emptied and flagged to redisplay, and
        // the seat markers are removed.
        yield return new WaitForSeconds(10);
        GiftTableManager giftTableManager = FindObjectOfType<GiftTableManager>();
        giftTableManager.TotalCakes = 0;
        giftTableManager.TotalJuice = 0;
        giftTableManager.ShowUpdated = true;
        foreach (GameObject destination in destinationTransforms)
        {
            Destroy(destination);
        }
        StartCoroutine(DisablePeopleSpawner());


    }

    IEnumerator DisablePeopleSpawner()
    {
        // After 300 more seconds, believer components are destroyed; entries already destroyed
        // compare equal to null and are skipped.
        yield return new WaitForSeconds(300);
        foreach (SermonBeliever believer in sermonBelievers)
        {
            if(believer != null)
            {
                Destroy(believer);
            }
        }
        this.gameObject.SetActive(false);
    }



    IEnumerator SpawnBeliever()
    {
        
        // Each spawn first waits TimeToWaitForEachSpawn, then the coroutine restarts itself until
        // the queue is empty; a count of 0 or less spawns nobody.
        yield return new WaitForSeconds(TimeToWaitForEachSpawn);
        if(TotalPeopleInQueue > 0)
        {
            int RandomSpawn = UnityEngine.Random.Range(0, PeoplePrefabs.Length);
        
            // Believers start at this spawner's origin, which is also the start and end of their
            // route.
            GameObject followerGameObject = Instantiate(PeoplePrefabs[RandomSpawn]);
            followerGameObject.transform.SetParent(this.gameObject.transform);
            followerGameObject.transform.localPosition = Vector3.zero;
            SermonBeliever sermonBeliever = followerGameObject.GetComponent<SermonBeliever>();
            sermonBelievers.Add(sermonBeliever);
            GameObject destinationTransform = CreateNewBelieverDestination();
            destinationTransform.transform.SetParent(this.gameObject.transform);
            destinationTransforms.Add(destinationTransform);
            
            // The spawner serves as the start point, and churchEntry supplies the entry and exit
            // stops.
            sermonBeliever.SetDestination(destinationTransform.transform, this.gameObject.transform, churchEntry);
            sermonBeliever.SetProbabilityForBloodOfFaith(GetBloodOfFaithProbability());
            TotalPeopleInQueue -= 1;
            StartCoroutine(SpawnBeliever());
        }
       
    }

    GameObject CreateNewBelieverDestination()
    {
        GameObject destinationGameObj =  Instantiate(new GameObject("loc"), Destination.position, Quaternion.identity);
        // A seat is a trigger box placed up to 2 units left or right and from 2.5 below to 1.2
        // above Destination.
        destinationGameObj.transform.position = Destination.position + new Vector3(UnityEngine.Random.Range(-2f, 2f), UnityEngine.Random.Range(-2.5f, 1.2f), 0);
        destinationGameObj.AddComponent<BoxCollider2D>();
        BoxCollider2D boxColl = destinationGameObj.GetComponent<BoxCollider2D>();
        boxColl.isTrigger = true;
        // If the box touches anything on layer 3, the seat is discarded and another is tried
        // recursively.
        if(boxColl.IsTouchingLayers(1 << 3) == true)
        {
            Destroy(destinationGameObj);
            destinationGameObj = CreateNewBelieverDestination();
        }

        return destinationGameObj;

    }

    /// <summary>
    /// Adds per-juice, per-cake and per-pillar-level bonuses to a base chance. Example: base 0.1, 2
    /// juice at 0.05, 1 cake at 0.03, and pillars at levels 1 and 2 at 0.02 give 0.1 + 0.1 + 0.03 +
    /// 0.06 = 0.29. The sum is not clamped, and it is read at spawn time, before the gift table is
    /// cleared.
    /// </summary>
    float GetBloodOfFaithProbability()
    {
        ChurchProbabilityTracker churchProbabilityTracker = FindObjectOfType<ChurchProbabilityTracker>();
        GiftTableManager giftTableManager = FindObjectOfType<GiftTableManager>();

        float baseProbabilityForBloodOfFaith = churchProbabilityTracker.BloodOfFaithSpawnProbability;
       

        baseProbabilityForBloodOfFaith += giftTableManager.TotalJuice * churchProbabilityTracker.JuiceProbability;

        baseProbabilityForBloodOfFaith += giftTableManager.TotalCakes * churchProbabilityTracker.CakeProbability;

        foreach(UpgradeTracker pillar in ChurchPillars)
        {
            baseProbabilityForBloodOfFaith += pillar.CurrentLevel * churchProbabilityTracker.PillarProbability;
        }
        return baseProbabilityForBloodOfFaith;
    }
}
