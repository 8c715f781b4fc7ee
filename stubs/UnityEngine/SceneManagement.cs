// Stand-in for UnityEngine.SceneManagement (SceneManager, Scene), written from the calls in src/. The host's
// demo scene counts as scene 1; scene 0 (the menu) holds nothing here.
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public readonly struct Scene
    {
        internal Scene(int buildIndex) { this.buildIndex = buildIndex; }
        public int buildIndex { get; }
        public string name => buildIndex == 0 ? "Menu" : "Scene" + buildIndex;
    }

    public static class SceneManager
    {
        internal static Scene Active = new(1);

        public static event UnityAction<Scene, Scene> activeSceneChanged;

        /// <summary>Destroys the scene's objects, all but the DontDestroyOnLoad ones, and makes the new scene active.</summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            foreach (var root in Host.SceneRoots)
                if (!root.KeepOnLoad) Object.Destroy(root);
            var old = Active;
            Active = new Scene(sceneBuildIndex);
            activeSceneChanged?.Invoke(old, Active);
        }

        internal static void Reset()
        {
            Active = new Scene(1);
            activeSceneChanged = null;
        }
    }
}
