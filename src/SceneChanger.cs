/*
 * Replaces the current scene with the scene at build index 1.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneChanger : MonoBehaviour
{
    public void GoToForest()
    {
        SceneManager.LoadScene(1);
    }
}
