/*
 * Holds scene references to the altar and its two circle objects.
 */
using UnityEngine;

public class AltarManager : MonoBehaviour
{
    public GameObject Altar;
    public GameObject BloodCircle;
    public GameObject StoneCircle;
}
