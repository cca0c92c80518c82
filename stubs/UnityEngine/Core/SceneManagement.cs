// Stand-in for UnityEngine.SceneManagement (Unity engine, not rebuilt): scenes are built by the host's registered builders.
namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Additive = 1,
    }

    public struct Scene
    {
        internal readonly SceneData m_data;

        internal Scene(SceneData data)
        {
            m_data = data;
        }

        public string name
        {
            get { return m_data == null ? null : m_data.Name; }
        }
    }

    public static class SceneManager
    {
        public static int sceneCount
        {
            get { return Engine.s_scenes.Count; }
        }

        public static Scene GetSceneAt(int i)
        {
            return new Scene(Engine.s_scenes[i]);
        }

        // Loads at the end of this frame: single mode replaces every scene but DontDestroyOnLoad.
        public static void LoadScene(string n)
        {
            Engine.QueueSceneLoad(n, false);
        }

        public static void LoadScene(string n, LoadSceneMode m)
        {
            Engine.QueueSceneLoad(n, m == LoadSceneMode.Additive);
        }

        // Null when no scene of that name is loaded (or being loaded).
        public static AsyncOperation UnloadSceneAsync(string n)
        {
            return Engine.QueueSceneUnload(n) ? new AsyncOperation() : null;
        }
    }
}
