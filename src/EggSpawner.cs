using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The chicken coop: counts the eggs its chickens lay (ChickenManager adds one per egg) and spawns
/// chickens around itself, each with its own ChickenId so saves can match them.
/// </summary>
public class EggSpawner : MonoBehaviour
{
    public int EggCount;
    public GameObject ChickenPrefab;
    public Transform SpawnPoint;
    public float SpawnRadius = 1f;

    int nextChickenId;
    readonly List<GameObject> spawned = new List<GameObject>();

    /// <summary>
    /// isNew true (the coop's ChickenSpawner) adds count chickens with fresh ids. false restores a
    /// save: the chickens already spawned here are removed and ids restart at 0, so LoadGame ends
    /// with one chicken per saved profile.
    /// </summary>
    public void SpawnChicken(int count, bool isNew)
    {
        if (!isNew)
        {
            // Deactivated first so FindObjectsOfType no longer sees them this frame.
            foreach (GameObject old in spawned)
            {
                if (old != null) { old.SetActive(false); Destroy(old); }
            }
            spawned.Clear();
            nextChickenId = 0;
        }
        Vector3 center = SpawnPoint != null ? SpawnPoint.position : transform.position;
        for (int i = 0; i < count; i++)
        {
            Vector3 pos = center + new Vector3(Random.Range(-SpawnRadius, SpawnRadius), Random.Range(-SpawnRadius, SpawnRadius), 0);
            GameObject chicken = Instantiate(ChickenPrefab, pos, Quaternion.identity);
            spawned.Add(chicken);
            chicken.GetComponent<ChickenManager>().ChickenId = nextChickenId++;
        }
    }
}
