/*
 * Asks a ControllerHelper to show KeyToShow each time this object is enabled: at once when Delay
 * is zero or less, otherwise after Delay seconds of scaled time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ControllerManager : MonoBehaviour
{
    public string KeyToShow;

    public float Delay;

    public ControllerHelper controllerHelper;

    void OnEnable() {

        if (Delay > 0.0f)
        {
            StartCoroutine(ShowControllerInfo());
        }
        else {
            controllerHelper.ShowKey(KeyToShow);
        }
    }

    IEnumerator ShowControllerInfo() {
        yield return new WaitForSeconds(Delay);
        controllerHelper.ShowKey(KeyToShow);
    }
}
