/*
 * Loads the scene at build index 2 as soon as this object is enabled.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadMainCity : MonoBehaviour
{
    private void OnEnable()
    {
        SceneManager.LoadScene(2);
    }
}
