/*
 * Turns off the global lights and the car light each time this object becomes enabled.
 */
using UnityEngine;

public class DisableLights : MonoBehaviour
{
    public GameObject GlobalLights;
    public GameObject CarLight;

    private void OnEnable()
    {
        GlobalLights.SetActive(false);
        CarLight.SetActive(false);
    }
}
