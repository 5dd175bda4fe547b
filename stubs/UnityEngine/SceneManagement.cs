// Stand-in for the Unity engine (UnityEngine.SceneManagement): scenes are loaded by name; the host
// program places each scene's objects from sceneLoaded, since the engine's scene files are not here.
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        internal static void Reset()
        {
            sceneLoaded = null;
        }

        // The scene is replaced at the start of the next frame.
        public static void LoadScene(string sceneName)
        {
            Engine.loads.Add(new AsyncOperation { scene = sceneName, progress = 0.9f });
        }

        // Progress stops at 0.9 while allowSceneActivation is false.
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            AsyncOperation operation = new AsyncOperation { scene = sceneName };
            Engine.loads.Add(operation);
            return operation;
        }

        internal static void Progress()
        {
            foreach (AsyncOperation operation in Engine.loads.ToList())
            {
                if (operation.progress >= 0.9f && operation.allowSceneActivation)
                {
                    Engine.loads.Remove(operation);
                    Engine.UnloadScene();
                    operation.progress = 1;
                    operation.isDone = true;
                    sceneLoaded?.Invoke(new Scene { name = operation.scene }, LoadSceneMode.Single);
                }
                else if (operation.progress < 0.9f)
                {
                    operation.progress = System.Math.Min(0.9f, operation.progress + 0.3f);
                }
            }
        }
    }
}
