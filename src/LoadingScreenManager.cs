/*
 * Waits one frame, then loads SceneNumberToLoad in the background. On each frame it mirrors the
 * load's progress into the progress bar fill and a percentage label.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

//LoadingScreenManager

public class LoadingScreenManager : MonoBehaviour
{
    public Image ProgressBarImage;
    public int SceneNumberToLoad;
    public Text loadingNumber;
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(StartLoadScreen());
    }

    IEnumerator StartLoadScreen()
    {
        // Yielding one frame lets the loading screen draw before the load begins.
        yield return null;
        StartCoroutine(LoadAsyncOperation());
    }

    IEnumerator LoadAsyncOperation()
    {
        AsyncOperation gameLevel = SceneManager.LoadSceneAsync(SceneNumberToLoad);
        while (gameLevel.progress < 1)
        {
            ProgressBarImage.fillAmount = gameLevel.progress;
            // For example, progress 0.456 becomes 45.6, which rounds to "46%".
            loadingNumber.text = System.Math.Round(gameLevel.progress * 100, 0).ToString() + "%";
            yield return new WaitForEndOfFrame();
        }
    }
}
