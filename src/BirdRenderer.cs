/*
 * Polls once a second. After BirdFlyAway flags a fleeing bird, the first poll that finds this
 * renderer unseen by any camera clears the flag and asks BirdFlyAway to bring the bird back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BirdRenderer : MonoBehaviour
{
    
    private Renderer m_renderer;
    public bool isEnabledToHide = false;
    private bool isOutOfScreen;

    // Start is called before the first frame update
    void Start()
    {
        isOutOfScreen = false;
        isEnabledToHide = false;
        m_renderer = GetComponent<Renderer>();

        StartCoroutine(HandleBirdRendering());

    }

    IEnumerator HandleBirdRendering()
    {
        yield return new WaitForSeconds(1f);
        if (isEnabledToHide == true)
        {
            if (m_renderer.isVisible == false)
            {
                isOutOfScreen = true;
            }
        }

        if (isOutOfScreen == true)
        {
            isEnabledToHide = false;
            GetComponent<BirdFlyAway>().ResetBirdLocation();
            isOutOfScreen = false;
        }

        // The coroutine restarts itself, so polling lasts as long as the component runs.
        StartCoroutine(HandleBirdRendering());
        
    }


}
