/*
 * Static shortcuts over Unity's SceneManager that load, unload and query scenes by name or by
 * build index. Plain loads replace the open scenes, and the Additive variants add the scene beside
 * those already loaded. The Async variants return the AsyncOperation, so callers can track
 * progress or completion.
 */
using UnityEngine.SceneManagement;
using UnityEngine;

namespace OBDEZA
{
    public class Levels
    {
        /// <summary>
        /// SceneManager.LoadScene finishes on the next frame, so objects from the new scene are not
        /// available right after this returns.
        /// </summary>
        public static void LoadLevel   (string name) { SceneManager.LoadScene(name); }
        public static void LoadLevel   (int    idx)  { SceneManager.LoadScene(idx); }
        public static void LoadLevelAdditive(string name ) 
        { SceneManager.LoadScene(name, LoadSceneMode.Additive); }
        public static void LoadLevelAdditive(int    idx  )
        { SceneManager.LoadScene(idx , LoadSceneMode.Additive); }
        public static AsyncOperation LoadLevelAsync(string name ) 
        { return SceneManager.LoadSceneAsync(name); }
        public static AsyncOperation LoadLevelAsync(int    idx  ) 
        { return SceneManager.LoadSceneAsync(idx); }
        public static AsyncOperation LoadLevelAdditiveAsync(string name ) 
        { return SceneManager.LoadSceneAsync(name, LoadSceneMode.Additive); }
        public static AsyncOperation LoadLevelAdditiveAsync(int    idx  ) 
        { return SceneManager.LoadSceneAsync(idx , LoadSceneMode.Additive); }

        public static AsyncOperation UnloadLevelAsync(int sceneBuildIdx)
        {
            return SceneManager.UnloadSceneAsync(sceneBuildIdx);
        }

        public static AsyncOperation UnloadLevelAsync(string sceneName)
        {
            return SceneManager.UnloadSceneAsync(sceneName);
        }

        /// <summary>
        /// Additive loads do not change the active scene, so this keeps reporting the previously
        /// active one.
        /// </summary>
        public static string activeLevelName { get { return SceneManager.GetActiveScene().name; } }
        public static int    activeLevel     { get { return SceneManager.GetActiveScene().buildIndex; } }
        /// <summary>
        /// Counts the scenes listed in build settings, not the scenes currently loaded. Valid build
        /// indices run from 0 to levelCount - 1.
        /// </summary>
        public static int    levelCount      { get { return SceneManager.sceneCountInBuildSettings; } }
    }
}
