// Stand-in for UnityEngine.SceneManagement: scenes made from the host's scene list, loaded and unloaded by the player loop.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    /// <summary>One loaded scene: its name and root objects.</summary>
    internal sealed class SceneData
    {
        static int s_nextHandle;

        internal readonly int m_handle = ++s_nextHandle;
        internal string m_name;
        internal readonly List<GameObject> m_roots = new List<GameObject>();
    }

    public struct Scene
    {
        internal readonly SceneData m_data;

        internal Scene(SceneData data) { m_data = data; }

        public string name { get { return m_data?.m_name; } }

        public int handle { get { return m_data == null ? 0 : m_data.m_handle; } }

        public override bool Equals(object other) { return other is Scene s && s.m_data == m_data; }
        public override int GetHashCode() { return handle; }
    }

    public static class SceneManager
    {
        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static event Action<Scene> sceneUnloaded;

        /// <summary>
        /// A name missing from the scene list makes this overload throw, whereas Unity logs an
        /// error and returns null, as the build-index overloads here do.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) { return World.QueueLoad(World.BuildIndexOf(sceneName), mode); }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { return LoadSceneAsync(sceneBuildIndex, LoadSceneMode.Single); }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode) { return World.QueueLoad(sceneBuildIndex, mode); }

        public static AsyncOperation UnloadSceneAsync(string sceneName) { return World.QueueUnload(s => s.m_name == sceneName); }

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
        }
    }
}
