// Stand-in for Unity: plain replacement of UnityEngine.SceneManagement (not Unity's code).
// A scene's objects come from the builder the host registered for its name (EngineHost.RegisterScene).
// LoadScene, LoadSceneAsync and UnloadSceneAsync take effect at the next frame boundary: the end
// of the current frame when called during one, else the start of the next EngineHost.Step.
namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }

    public struct Scene
    {
        internal readonly SceneData data;

        internal Scene(SceneData data)
        {
            this.data = data;
        }

        public string name { get { return data != null ? data.name : null; } }
        public bool isLoaded { get { return data != null && data.loaded; } }
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            LoadScene(sceneName, LoadSceneMode.Single);
        }

        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            Engine.QueueLoad(sceneName, mode);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            return Engine.QueueLoad(sceneName, mode);
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            return Engine.QueueUnload(sceneName);
        }

        public static Scene GetSceneByName(string name)
        {
            return new Scene(Engine.FindScene(name));
        }

        public static bool SetActiveScene(Scene scene)
        {
            if (!scene.isLoaded) return false;
            Engine.activeScene = scene.data;
            return true;
        }
    }
}
