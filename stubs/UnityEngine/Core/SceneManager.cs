// Stand-in for Unity's UnityEngine.SceneManagement (engine not available here): a scene is what the host registered for its build index.
using System.Linq;
using UnityEngine;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public int buildIndex { get; internal set; }
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static int sceneCountInBuildSettings => EngineHost.scenes.Count == 0 ? 0 : EngineHost.scenes.Keys.Max() + 1;
        public static Scene GetActiveScene() => new Scene { buildIndex = EngineHost.activeScene, name = EngineHost.scenes.TryGetValue(EngineHost.activeScene, out var s) ? s.name : "" };

        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single) => Queue(sceneBuildIndex, mode, false, true);
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) => LoadScene(Index(sceneName), mode);
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single) => Queue(sceneBuildIndex, mode, false, false);
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) => LoadSceneAsync(Index(sceneName), mode);
        public static AsyncOperation UnloadSceneAsync(int sceneBuildIndex) => Queue(sceneBuildIndex, LoadSceneMode.Additive, true, true);
        public static AsyncOperation UnloadSceneAsync(string sceneName) => UnloadSceneAsync(Index(sceneName));

        /// <summary>
        /// A name that no registered scene has gives key 0 here, so build index 0 is loaded if it
        /// is registered. Unity logs an error for a scene that is not in the build.
        /// </summary>
        static int Index(string name) => EngineHost.scenes.FirstOrDefault(s => s.Value.name == name).Key;
        static AsyncOperation Queue(int index, LoadSceneMode mode, bool unload, bool nextFrame)
        {
            var op = new AsyncOperation { progress = nextFrame ? 0.9f : 0f };
            EngineHost.sceneOps.Add((index, op, mode == LoadSceneMode.Additive, unload));
            return op;
        }

        // Called at the end of each frame: an operation's progress rises, then the scene is built (or unloaded).
        internal static void Progress()
        {
            foreach (var s in EngineHost.sceneOps.ToArray())
            {
                // An async operation here advances by a fixed 0.1 each frame, whatever the scene
                // holds.
                if (s.op.progress < 0.9f) { s.op.progress = Mathf.Min(0.9f, s.op.progress + 0.1f); continue; }
                EngineHost.sceneOps.Remove(s);
                if (s.unload) Unload(s.index, false); else Load(s.index, s.additive);
                s.op.progress = 1f; s.op.isDone = true;
            }
        }

        static void Unload(int index, bool everyScene)
        {
            foreach (GameObject go in GameObject.all.ToArray())
                if (go.transform.parent == null && !go.dontDestroyOnLoad && (everyScene || go.scene == index)) EngineHost.DestroyNow(go);
        }

        static void Load(int index, bool additive)
        {
            if (!EngineHost.scenes.TryGetValue(index, out var scene)) { Debug.LogError($"Scene with build index {index} couldn't be loaded: it is not registered"); return; }
            if (!additive) { Unload(index, true); EngineHost.activeScene = index; }
            EngineHost.loadingScene = index;
            try { EngineHost.Build(scene.build); }
            finally { EngineHost.loadingScene = -1; }
        }
    }
}
