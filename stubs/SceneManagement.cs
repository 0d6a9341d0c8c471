// Stand-in for Unity's scene loading (UnityEngine.SceneManagement), for running the game's scripts
// without Unity: scenes are the ones the host registers, built in code.
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal string scene;
        int steps;

        public float progress { get; private set; }
        public bool isDone { get; private set; }
        public bool allowSceneActivation { get; set; } = true;

        // Progress rises each frame to 0.9; the scene is shown once activation is allowed.
        internal bool Step()
        {
            if (progress < 0.9f)
            {
                progress = ++steps / 10f;
                return false;
            }
            if (!allowSceneActivation)
                return false;
            progress = 1f;
            isDone = true;
            return true;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            Host.pendingScene = sceneName;
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            LoadScene(Host.SceneName(sceneBuildIndex));
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var op = new AsyncOperation { scene = sceneName };
            Host.loading.Add(op);
            return op;
        }
    }
}
