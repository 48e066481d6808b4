// Stand-in for UnityEngine.SceneManagement: scenes made from the host's scene list, loaded and unloaded by the player loop.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    /// <summary>One loaded scene: its name, build index and root objects.</summary>
    internal sealed class SceneData
    {
        static int s_nextHandle;

        internal readonly int m_handle = ++s_nextHandle;
        internal string m_name;
        internal int m_buildIndex;
        internal bool m_isLoaded;
        internal readonly List<GameObject> m_roots = new List<GameObject>();
    }

    public struct Scene
    {
        internal readonly SceneData m_data;

        internal Scene(SceneData data) { m_data = data; }

        public string name { get { return m_data?.m_name; } }

        public int buildIndex { get { return m_data == null ? -1 : m_data.m_buildIndex; } }

        public bool isLoaded { get { return m_data != null && m_data.m_isLoaded; } }

        public int handle { get { return m_data == null ? 0 : m_data.m_handle; } }

        public bool IsValid() { return m_data != null; }

        public int rootCount { get { return m_data == null ? 0 : m_data.m_roots.Count; } }

        public GameObject[] GetRootGameObjects() { return m_data == null ? new GameObject[0] : m_data.m_roots.Where(g => g).ToArray(); }

        public static bool operator ==(Scene a, Scene b) { return a.m_data == b.m_data; }
        public static bool operator !=(Scene a, Scene b) { return a.m_data != b.m_data; }
        public override bool Equals(object other) { return other is Scene s && s.m_data == m_data; }
        public override int GetHashCode() { return handle; }
    }

    public static class SceneManager
    {
        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static event Action<Scene> sceneUnloaded;
        public static event Action<Scene, Scene> activeSceneChanged;

        public static int sceneCount { get { return World.s_loadedScenes.Count; } }

        public static int sceneCountInBuildSettings { get { return World.s_sceneList.Count; } }

        public static Scene GetActiveScene() { return new Scene(World.s_activeScene); }

        public static bool SetActiveScene(Scene scene)
        {
            if (!scene.isLoaded) return false;
            Scene old = GetActiveScene();
            World.s_activeScene = scene.m_data;
            activeSceneChanged?.Invoke(old, scene);
            return true;
        }

        public static Scene GetSceneAt(int index) { return new Scene(World.s_loadedScenes[index]); }

        public static Scene GetSceneByName(string name) { return new Scene(World.s_loadedScenes.FirstOrDefault(s => s.m_name == name)); }

        public static Scene GetSceneByBuildIndex(int buildIndex) { return new Scene(World.s_loadedScenes.FirstOrDefault(s => s.m_buildIndex == buildIndex)); }

        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }

        public static void LoadScene(string sceneName, LoadSceneMode mode) { World.QueueLoad(World.BuildIndexOf(sceneName), mode); }

        public static void LoadScene(int sceneBuildIndex) { LoadScene(sceneBuildIndex, LoadSceneMode.Single); }

        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode) { World.QueueLoad(sceneBuildIndex, mode); }

        public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) { return World.QueueLoad(World.BuildIndexOf(sceneName), mode); }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { return LoadSceneAsync(sceneBuildIndex, LoadSceneMode.Single); }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode) { return World.QueueLoad(sceneBuildIndex, mode); }

        public static AsyncOperation UnloadSceneAsync(string sceneName) { return World.QueueUnload(s => s.m_name == sceneName); }

        public static AsyncOperation UnloadSceneAsync(int sceneBuildIndex) { return World.QueueUnload(s => s.m_buildIndex == sceneBuildIndex); }

        public static AsyncOperation UnloadSceneAsync(Scene scene) { return World.QueueUnload(s => s == scene.m_data); }

        internal static void RaiseLoaded(SceneData scene, LoadSceneMode mode)
        {
            Raise(sceneLoaded, h => h(new Scene(scene), mode));
        }

        internal static void RaiseUnloaded(SceneData scene)
        {
            Raise(sceneUnloaded, h => h(new Scene(scene)));
        }

        static void Raise<T>(T handlers, Action<T> call) where T : Delegate
        {
            if (handlers == null) return;
            foreach (T h in handlers.GetInvocationList().Cast<T>())
            {
                try
                {
                    call(h);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        internal static void ClearEvents()
        {
            sceneLoaded = null;
            sceneUnloaded = null;
            activeSceneChanged = null;
        }
    }
}
