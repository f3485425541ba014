// Stand-in for the Unity engine's scene manager: lets the game's scripts run outside Unity; not Unity.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }

        public GameObject[] GetRootGameObjects()
        {
            return Host.objects.FindAll(go => go.transform.parent == null).ToArray();
        }
    }

    /// <summary>The host builds the one scene in code; no other scene is in the build.</summary>
    public static class SceneManager
    {
        internal static string activeScene = "Main";

        public static Scene GetActiveScene() { return new Scene { name = activeScene }; }

        public static void LoadScene(string sceneName)
        {
            Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
        }
    }
}
