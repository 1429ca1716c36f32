// Stand-in for UnityEngine.SceneManagement. Scenes themselves are not written: the player program
// holds the table of what each build index holds (SceneManager.sceneBuilder). A load, as in Unity,
// takes effect at the start of the next frame: the old scene's objects are destroyed (but those
// marked DontDestroyOnLoad), the new scene's are made, and sceneUnloaded, sceneLoaded and
// activeSceneChanged fire.
using System;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0 }

    public struct Scene
    {
        public Scene(int buildIndex) { this.buildIndex = buildIndex; }

        public int buildIndex { get; }
    }

    public static class SceneManager
    {
        /// <summary>The player's table: makes the objects that the scene of a build index holds.</summary>
        public static Action<int> sceneBuilder;

        static Scene _active = new Scene(-1);
        static int _pending = -1;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene> sceneUnloaded;
        public static event UnityAction<Scene, Scene> activeSceneChanged;

        public static Scene GetActiveScene() => _active;

        public static void LoadScene(int sceneBuildIndex) { _pending = sceneBuildIndex; }

        internal static void ApplyPendingLoad()
        {
            if (_pending < 0) return;
            int index = _pending;
            _pending = -1;
            Scene old = _active;
            foreach (GameObject go in GameObject.all.ToArray())
                if (go.sceneIndex == old.buildIndex && old.buildIndex >= 0) Object.Destroy(go);
            if (old.buildIndex >= 0) sceneUnloaded?.Invoke(old);
            _active = new Scene(index);
            sceneBuilder?.Invoke(index);
            sceneLoaded?.Invoke(_active, LoadSceneMode.Single);
            activeSceneChanged?.Invoke(old, _active);
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
}
