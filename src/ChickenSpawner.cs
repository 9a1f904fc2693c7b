/*
 * Whenever this object is enabled, asks the egg spawner for NumChicken chickens.
 */
using UnityEngine;

public class ChickenSpawner : MonoBehaviour
{
    public int NumChicken;
    public EggSpawner eggSpawner;

    void OnEnable()
    {
        eggSpawner.SpawnChicken(NumChicken, true);
    }
}
