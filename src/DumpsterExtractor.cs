/*
 * Gives one random item per in-game day each time the dumpster object is enabled, then hides
 * itself. A frame after enabling, it compares the day counter with LastDay. On a new day it spawns
 * a prefab with a small random offset and marks the quest entry that has the same DumpsterId. A
 * frame later it asks the achievement tracker to check. On the same day it only plays its sound.
 * Either way the object deactivates two seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DumpsterExtractor : MonoBehaviour
{
    public int DumpsterId;
    public bool hasExtractedOnce;
    public List<GameObject> ItemPrefabs;
    public int LastDay;
    private void OnEnable()
    {
        StartCoroutine(HandleEnable());
    }

    IEnumerator HandleEnable()
    {
        yield return null;
        int CurentDay = FindObjectOfType<DayAndNightCycle>().NumberOfDays;
        if (LastDay != CurentDay)
        {
            // The integer Random.Range excludes its upper bound, so any prefab index can be
            // picked; the list needs at least one entry.
            int itemIndex = UnityEngine.Random.Range(0, ItemPrefabs.Count);
            Instantiate(ItemPrefabs[itemIndex], transform.position + new Vector3(UnityEngine.Random.Range(-0.02f, 0.02f), UnityEngine.Random.Range(-0.02f, 0.02f), 0), Quaternion.identity);
            LastDay = CurentDay;
            hasExtractedOnce = true;
            StartCoroutine(HandleTrashExplorerAchievement());
        }
        else
        {
            GetComponent<AudioSource>().Play();
            StartCoroutine(DisableObject());
        }

    }


    IEnumerator HandleTrashExplorerAchievement()
    {
        yield return null;
        QuestTracker questTracker = FindObjectOfType<QuestTracker>();
        foreach (DumpsterTracker eachDumpsterTracker in questTracker.dumpsterTrackers)
        {
            if (eachDumpsterTracker.DumpsterId == DumpsterId)
            {
                eachDumpsterTracker.hasExtractedOnce = true;
            }
        }
        StartCoroutine(HandleDumpsterAchievment());
    }


    IEnumerator HandleDumpsterAchievment()
    {
        yield return null;
        FindObjectOfType<AchievementTracker>().HandleTrashExplorerAchievement();
        StartCoroutine(DisableObject());
    }

    IEnumerator DisableObject()
    {
        yield return new WaitForSeconds(2f);
        gameObject.SetActive(false);
    }
}
