/*
 * Five seconds after this object starts, it raises a static event carrying its own GameObject, so
 * listeners learn of the bird collection once it is in place.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BirdCollectionNotifier : MonoBehaviour
{
    public delegate void OnBirdCollectionCreation(GameObject _gm);
    public static event OnBirdCollectionCreation onBirdCollectionCreation;

    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(HandleBirdCreation());

    }

    IEnumerator HandleBirdCreation()
    {


        yield return new WaitForSeconds(5);
        // Skipped when nothing has subscribed, since invoking a null event would throw.
        if (onBirdCollectionCreation != null)
        {
            onBirdCollectionCreation(this.gameObject);
        }


    }
        


}
