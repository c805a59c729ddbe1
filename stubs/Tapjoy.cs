// Stand-in for the Tapjoy SDK: installing it takes the user id from the scene's
// TapjoyRuntimeCallbacks; each scene call prints a tapjoy line with the scene's name and index.
using System;
using UnityEngine;

namespace TapjoyUnity
{
    public class TapjoyRuntimeCallbacks : MonoBehaviour
    {
        public virtual string GetFyberUserId() { return null; }
    }
}

namespace TapjoyUnity.Internal
{
    public static class ApiBindingAndroid
    {
        public static void Install()
        {
            var callbacks = UnityEngine.Object.FindObjectOfType<TapjoyRuntimeCallbacks>();
            Console.WriteLine("tapjoy: installed, user id '" + (callbacks ? callbacks.GetFyberUserId() : null) + "'");
        }
    }

    public static class UnityDependency
    {
        public static Func<int> sceneCount;
        public static Func<UnityCompat.SceneCompat> GetActiveScene;
        public static Func<int, UnityCompat.SceneCompat> GetSceneAt;
        public static Func<object, string> ToJson;

        public static void OnActiveSceneChanged(UnityCompat.SceneCompat oldScene, UnityCompat.SceneCompat newScene)
        {
            Console.WriteLine("tapjoy: active scene " + oldScene + " -> " + newScene);
        }
        public static void OnSceneLoaded(UnityCompat.SceneCompat scene, int mode) { Console.WriteLine("tapjoy: loaded " + scene); }
        public static void OnSceneUnloaded(UnityCompat.SceneCompat scene) { Console.WriteLine("tapjoy: unloaded " + scene); }
    }
}

namespace TapjoyUnity.Internal.UnityCompat
{
    public class SceneCompat
    {
        readonly bool isValid;
        readonly int buildIndex;
        readonly string name, path;

        public SceneCompat(object scene, bool isValid, int buildIndex, string name, string path)
        {
            this.isValid = isValid;
            this.buildIndex = buildIndex;
            this.name = name;
            this.path = path;
        }

        public override string ToString() { return isValid ? name + " " + buildIndex : "none"; }
    }
}
