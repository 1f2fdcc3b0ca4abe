// Stand-in for the Unity engine: no rendering, no sound output, input from the host.
namespace UnityEngine
{
    public class AsyncOperation
    {
        public bool allowSceneActivation { get; set; } = true;
        internal bool isDone;
        internal int sceneIndex;
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single }

    public struct Scene
    {
        public int buildIndex { get; internal set; }
        public string name { get; internal set; }
    }

    /// <summary>Loads scenes from the host's scene list at the end of the frame.</summary>
    public static class SceneManager
    {
        public static Scene GetActiveScene() { return new Scene { buildIndex = Engine.ActiveScene, name = Engine.SceneName(Engine.ActiveScene) }; }

        public static void LoadScene(int sceneBuildIndex) { LoadSceneAsync(sceneBuildIndex, LoadSceneMode.Single); }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode)
        {
            var op = new AsyncOperation { sceneIndex = sceneBuildIndex };
            Engine.RequestScene(op);
            return op;
        }
    }
}

namespace UnityEngine.Events
{
    // The game imports this namespace and uses nothing in it.
    public delegate void UnityAction();
}
