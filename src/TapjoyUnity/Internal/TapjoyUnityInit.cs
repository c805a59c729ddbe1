/*
 * Connects Unity's scene system to the Tapjoy SDK's UnityDependency hooks the first time an
 * instance wakes. It installs the Android binding, forwards scene change, load and unload events,
 * and supplies delegates for scene count, active scene, scene by index and JSON serialization,
 * with each scene passed as a SceneCompat snapshot built by Wrap.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using TapjoyInternalUnityCompat = TapjoyUnity.Internal.UnityCompat;

namespace TapjoyUnity.Internal
{
    public sealed class TapjoyUnityInit : MonoBehaviour
    {
        /// <summary>
        /// Static, so the handlers are subscribed only once even when several instances wake;
        /// without it each would add duplicate handlers.
        /// </summary>
        private static bool initialized = false;

        private void Awake()
        {
            if (initialized == false)
            {
                initialized = true;

                // Dispatch scene-related events to Tapjoy SDK and set SDK's callbacks.
                ApiBindingAndroid.Install();
                SceneManager.activeSceneChanged += (oldScene, newScene) => { UnityDependency.OnActiveSceneChanged(Wrap(oldScene), Wrap(newScene)); };
                SceneManager.sceneLoaded += (scene, mode) => { UnityDependency.OnSceneLoaded(Wrap(scene), (int)mode); };
                SceneManager.sceneUnloaded += (scene) => { UnityDependency.OnSceneUnloaded(Wrap(scene)); };
                UnityDependency.sceneCount = () => { return SceneManager.sceneCount; };
                UnityDependency.GetActiveScene = () => { return Wrap(SceneManager.GetActiveScene()); };
                UnityDependency.GetSceneAt = (index) => { return Wrap(SceneManager.GetSceneAt(index)); };
                UnityDependency.ToJson = JsonUtility.ToJson;
            }
        }

        private static TapjoyInternalUnityCompat.SceneCompat Wrap(Scene scene)
        {
            return new TapjoyInternalUnityCompat.SceneCompat(scene, scene.IsValid(), scene.buildIndex, scene.name, scene.path);
        }
    }
}
