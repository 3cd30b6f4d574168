// Stand-in for the Unity engine's UnityEngine.SceneManagement: loads take effect at the start of
// the next frame from the scenes that the host registered with Engine.Scene.
using System;
using System.Linq;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        readonly SceneData m_data;
        readonly string m_name;

        internal Scene(SceneData data, string name = null)
        {
            m_data = data;
            m_name = name ?? data?.name;
        }

        public string name { get { return m_name; } }
        public bool isLoaded { get { return m_data != null && m_data.loaded; } }

        public GameObject[] GetRootGameObjects()
        {
            return m_data == null ? new GameObject[0] : m_data.roots.Where(g => !g.m_destroyed).ToArray();
        }

        public static bool operator ==(Scene a, Scene b) { return a.m_data == b.m_data; }
        public static bool operator !=(Scene a, Scene b) { return !(a == b); }
        public override bool Equals(object o) { return o is Scene s && s == this; }
        public override int GetHashCode() { return m_data == null ? 0 : m_data.GetHashCode(); }
    }

    public static class SceneManager
    {
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            Engine.QueueLoad(sceneName, mode, null);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var op = new AsyncOperation();
            Engine.QueueLoad(sceneName, LoadSceneMode.Single, op);
            return op;
        }

        public static Scene GetSceneByName(string name)
        {
            return new Scene(Engine.s_loaded.FirstOrDefault(s => s.name == name), name);
        }

        public static Scene GetActiveScene()
        {
            return new Scene(Engine.s_active);
        }

        internal static void RaiseLoaded(Scene scene, LoadSceneMode mode)
        {
            foreach (Action<Scene, LoadSceneMode> handler in sceneLoaded?.GetInvocationList() ?? new Delegate[0])
            {
                try
                {
                    handler(scene, mode);
                }
                catch (Exception e)
                {
                    Engine.LogException(e);
                }
            }
        }

        internal static void ClearHandlers()
        {
            sceneLoaded = null;
        }
    }
}
