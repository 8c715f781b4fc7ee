// Stand-in for UnityEngine.SceneManagement (SceneManager, Scene), written from the calls in src/. The host's
// demo scene is the only one; scene 0 (the menu) holds nothing here.
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public readonly struct Scene
    {
    }

    public static class SceneManager
    {
        public static event UnityAction<Scene, Scene> activeSceneChanged;

        /// <summary>Destroys the scene's objects, all but the DontDestroyOnLoad ones, and makes the new scene active.</summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            foreach (var root in Host.SceneRoots)
                if (!root.KeepOnLoad) Object.Destroy(root);
            activeSceneChanged?.Invoke(new Scene(), new Scene());
        }

        internal static void Reset()
        {
            activeSceneChanged = null;
        }
    }
}
