// Stand-in for the Unity engine's scene manager: Engine loads the scene that the host registered
// under the name at the end of the frame and raises these events.
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; }
        public int buildIndex { get; }
        public string path { get { return name == null ? null : "Assets/Scenes/" + name + ".unity"; } }
        internal Scene(string name, int buildIndex) { this.name = name; this.buildIndex = buildIndex; }
        public bool IsValid() { return name != null; }
    }

    public static class SceneManager
    {
        public static UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static UnityAction<Scene> sceneUnloaded;
        public static UnityAction<Scene, Scene> activeSceneChanged;

        public static int sceneCount { get { return Engine.active.IsValid() ? 1 : 0; } }
        public static Scene GetActiveScene() { return Engine.active; }
        public static Scene GetSceneAt(int index) { return Engine.active; }
        public static void LoadScene(string sceneName) { Engine.pending = sceneName; }
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var op = new AsyncOperation();
            Engine.loading.Add(op);
            LoadScene(sceneName);
            return op;
        }
    }
}
