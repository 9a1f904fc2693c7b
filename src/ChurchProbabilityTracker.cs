/*
 * Inspector-set spawn counts, caps and probabilities for the church; it holds values only and has
 * no logic.
 */
using UnityEngine;

public class ChurchProbabilityTracker : MonoBehaviour
{

    public int PeopleToSpawn;
    public float BloodOfFaithSpawnProbability;
    public int MaxPeopleToSpawn;
    public float MaxBloodOfFaithSpawnProbability;
    public float JuiceProbability;
    public float CakeProbability;
    public float PillarProbability;


}
