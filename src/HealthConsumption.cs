using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HealthConsumption : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(EndAnimation());
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    IEnumerator EndAnimation()
    {
        // Keeps the object for 0.65 seconds, long enough for its animation to play, then removes
        // it.
        yield return new WaitForSeconds(0.65f);
        Destroy(this.gameObject);
    }
}
