// Stand-in for the Unity engine's scene manager: scenes come from the builders the host registered
// (Engine.AddScene); loads and unloads finish at the end of a frame.
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal Engine.SceneData data;

        public int buildIndex => data?.buildIndex ?? -1;
        public string name => data?.name;
    }

    public static class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static int sceneCount => Engine.Scenes.Count;
        public static Scene GetSceneAt(int index) => new Scene { data = Engine.Scenes[index] };
        public static Scene GetActiveScene() => new Scene { data = Engine.ActiveScene };

        public static void LoadScene(int sceneBuildIndex) => Engine.Queue(Engine.LoadOperation(sceneBuildIndex, LoadSceneMode.Single));

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode) =>
            Engine.Queue(Engine.LoadOperation(sceneBuildIndex, mode));

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            int index = Engine.BuildIndexOf(sceneName);
            if (index < 0)
            {
                // Unity logs this as an error. The stub writes it as a plain log line, then
                // returns null as Unity does.
                Debug.Log("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
                return null;
            }
            return LoadSceneAsync(index, mode);
        }

        public static AsyncOperation UnloadSceneAsync(Scene scene) =>
            Engine.Queue(new AsyncOperation { run = () => Engine.UnloadNow(scene.data) });

        internal static void OnSceneLoaded(Engine.SceneData scene, LoadSceneMode mode) => sceneLoaded?.Invoke(new Scene { data = scene }, mode);
        internal static void ClearListeners() => sceneLoaded = null;
    }
}
