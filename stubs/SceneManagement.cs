// Stand-in for UnityEngine.SceneManagement: loads the scenes that the host registered with Engine.AddScene, at the next frame.
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public enum LoadSceneMode
    {
        Single
    }

    public static class SceneManager
    {
        internal static Scene s_active;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static void LoadScene(int sceneBuildIndex) => Engine.s_pending = sceneBuildIndex;

        /// <summary>
        /// An unknown name stores -1 here, where Unity logs an error instead.
        /// </summary>
        public static void LoadScene(string sceneName) => Engine.s_pending = Engine.s_scenes.FindIndex(s => s.name == sceneName);

        public static Scene GetActiveScene() => s_active;

        internal static void Loaded() => sceneLoaded?.Invoke(s_active, LoadSceneMode.Single);

        internal static void Clear()
        {
            sceneLoaded = null;
            s_active = default;
        }
    }
}
