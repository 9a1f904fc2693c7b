/*
 * Hides every player-location marker in its list; MapHelper calls it first and then shows just its
 * own marker.
 */
using System.Collections.Generic;
using UnityEngine;

public class MapHelperManager : MonoBehaviour
{
    public List<GameObject> PlayerLocationsOnMap;

    public void DisableOtherLocationsOnMap()
    {
        foreach (var playerLocation in PlayerLocationsOnMap)
        {
            playerLocation.SetActive(false);
        }
    }
}
