/*
 * After a 0.1 second pause, loads the scene at build index 6 additively, then loads index 7 two
 * seconds later, so both sit alongside the current scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneHandlerDynamic : MonoBehaviour
{
    void Start ()
    {
        StartCoroutine(StartLoadingOtherScenes());
	}

    IEnumerator StartLoadingOtherScenes()
    {
        yield return new WaitForSeconds(0.1f);
        SceneManager.LoadSceneAsync(6, LoadSceneMode.Additive);

        yield return new WaitForSeconds(2f);
        SceneManager.LoadSceneAsync(7, LoadSceneMode.Additive);
    }
}
