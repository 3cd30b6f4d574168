// Stand-in for the Unity engine: the host side (not engine API) that the example and the tests
// call, and the frame loop that runs the scripts.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    internal sealed class SceneData
    {
        public string name;
        public bool loaded = true;
        public readonly List<GameObject> roots = new List<GameObject>();
        public readonly List<GameObject> objects = new List<GameObject>();
    }

    public static class Engine
    {
        static readonly Dictionary<string, Action> s_builders = new Dictionary<string, Action>();
        static readonly List<(string name, LoadSceneMode mode, AsyncOperation op)> s_pending = new List<(string, LoadSceneMode, AsyncOperation)>();
        static readonly Dictionary<(Type, string), MethodInfo> s_methods = new Dictionary<(Type, string), MethodInfo>();
        internal static readonly List<SceneData> s_loaded = new List<SceneData>();
        internal static readonly List<Object> s_toDestroy = new List<Object>();
        internal static SceneData s_active;
        static SceneData s_building;
        internal static int s_frame;

        public static bool QuitRequested { get; internal set; }

        internal static bool Building { get { return s_building != null; } }

        // Registers what the scene file of that name would hold.
        public static void Scene(string name, Action build)
        {
            s_builders[name] = build;
        }

        public static void Run(float seconds)
        {
            // Each frame steps 1/60 s of game time, so Run(10) is 600 frames whatever the real
            // time, whereas Unity's frame time follows the real frame rate.
            for (int frames = (int)Math.Round(seconds * 60); frames > 0 && !QuitRequested; frames--)
            {
                Frame(1f / 60);
            }
        }

        public static void Frame(float deltaTime)
        {
            s_frame++;
            Time.Advance(deltaTime);
            Input.NextFrame();
            LoadPending();

            foreach (MonoBehaviour b in Behaviours())
            {
                if (Object.Alive(b) && b.isActiveAndEnabled && !b.m_started)
                {
                    b.m_started = true;
                    Call(b, "Start", null, false);
                }
            }
            Physics.Step();
            // This loop sends Start and Update only; Unity would also send LateUpdate after every
            // Update.
            foreach (MonoBehaviour b in Behaviours())
            {
                if (Object.Alive(b) && b.isActiveAndEnabled && b.m_started)
                {
                    Call(b, "Update", null, false);
                }
            }
            ResumeCoroutines(false);
            foreach (Component c in ActiveComponents().ToList())
            {
                c.Tick();
            }
            ResumeCoroutines(true);

            List<Object> doomed = s_toDestroy.ToList();
            s_toDestroy.Clear();
            foreach (Object o in doomed)
            {
                DestroyNow(o);
            }
        }

        public static void Reset()
        {
            foreach (SceneData scene in s_loaded.ToList())
            {
                Unload(scene, false);
            }
            s_pending.Clear();
            s_toDestroy.Clear();
            s_active = null;
            QuitRequested = false;
            Time.Clear();
            Input.Clear();
            PlayerPrefs.DeleteAll();
            SceneManager.ClearHandlers();
            Random.InitState(Environment.TickCount);
            Cursor.visible = true;
            Cursor.lockState = CursorLockMode.None;
            Physics.Clear();
            Lean.Localization.LeanLocalization.Clear();
        }

        internal static void QueueLoad(string name, LoadSceneMode mode, AsyncOperation op)
        {
            s_pending.Add((name, mode, op));
        }

        static void LoadPending()
        {
            var loads = s_pending.ToList();
            s_pending.Clear();
            foreach (var load in loads)
            {
                if (!s_builders.TryGetValue(load.name, out Action build))
                {
                    Debug.LogError("Scene '" + load.name + "' couldn't be loaded because it has not been added to the build settings");
                    continue;
                }
                if (load.mode == LoadSceneMode.Single)
                {
                    foreach (SceneData old in s_loaded.ToList())
                    {
                        // Unity would also send OnDestroy to the old scene's scripts; here they
                        // get only OnDisable before being marked destroyed.
                        Unload(old, true);
                    }
                    s_active = null;
                }
                var scene = new SceneData { name = load.name };
                s_loaded.Add(scene);
                if (s_active == null)
                {
                    s_active = scene;
                }
                s_building = scene;
                try
                {
                    build();
                }
                catch (Exception e)
                {
                    LogException(e);
                }
                s_building = null;
                foreach (GameObject go in scene.roots.ToList())
                {
                    WakeTree(go);
                }
                if (load.op != null)
                {
                    load.op.isDone = true;
                }
                SceneManager.RaiseLoaded(new Scene(scene), load.mode);
            }
        }

        static void Unload(SceneData scene, bool notify)
        {
            foreach (GameObject go in scene.objects.ToList())
            {
                foreach (Behaviour b in go.m_components.OfType<Behaviour>().ToList())
                {
                    if (notify && b.m_onEnabled)
                    {
                        b.m_onEnabled = false;
                        Call(b, "OnDisable", null, false);
                    }
                }
                Kill(go);
            }
            scene.loaded = false;
            s_loaded.Remove(scene);
            if (s_active == scene)
            {
                s_active = null;
            }
        }

        static void Kill(GameObject go)
        {
            go.m_destroyed = true;
            foreach (Component c in go.m_components)
            {
                c.m_destroyed = true;
                if (c is MonoBehaviour m)
                {
                    m.StopAllCoroutines();
                }
            }
        }

        /// <summary>
        /// Sends OnDisable and stops coroutines, but unlike Unity it sends no OnDestroy, either to
        /// the scripts of a destroyed object or to a destroyed script.
        /// </summary>
        static void DestroyNow(Object o)
        {
            if (!Object.Alive(o))
            {
                return;
            }
            if (o is GameObject go)
            {
                foreach (GameObject g in go.Subtree())
                {
                    if (g.activeInHierarchy)
                    {
                        Deactivate(g);
                    }
                    Kill(g);
                    g.m_scene.objects.Remove(g);
                }
                if (go.transform.m_parent != null)
                {
                    go.transform.m_parent.m_children.Remove(go.transform);
                }
                go.m_scene.roots.Remove(go);
            }
            else if (o is Component c)
            {
                if (c is Behaviour b && b.m_onEnabled)
                {
                    b.m_onEnabled = false;
                    Call(b, "OnDisable", null, false);
                }
                if (c is MonoBehaviour m)
                {
                    m.StopAllCoroutines();
                }
                c.m_destroyed = true;
                c.gameObject.m_components.Remove(c);
            }
        }

        // New objects go into the scene being built, else the active scene.
        internal static SceneData SceneForNewObject()
        {
            if (s_building != null)
            {
                return s_building;
            }
            if (s_active == null)
            {
                s_active = new SceneData { name = "Untitled" };
                s_loaded.Add(s_active);
            }
            return s_active;
        }

        internal static void WakeTree(GameObject root)
        {
            foreach (GameObject go in root.Subtree())
            {
                if (go.activeInHierarchy && !go.m_destroyed)
                {
                    Wake(go);
                }
            }
        }

        internal static void Wake(GameObject go)
        {
            foreach (Component c in go.m_components.ToList())
            {
                Wake(c);
            }
        }

        // Awake once, then OnEnable while enabled.
        internal static void Wake(Component c)
        {
            if (!(c is Behaviour b) || c.m_destroyed)
            {
                return;
            }
            if (!b.m_awoken)
            {
                b.m_awoken = true;
                Call(b, "Awake", null, false);
            }
            if (b.enabled && !b.m_onEnabled && b.gameObject.activeInHierarchy)
            {
                b.m_onEnabled = true;
                Call(b, "OnEnable", null, false);
            }
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (Behaviour b in go.m_components.OfType<Behaviour>().ToList())
            {
                if (b is MonoBehaviour m)
                {
                    m.StopAllCoroutines();
                }
                if (b.m_onEnabled)
                {
                    b.m_onEnabled = false;
                    Call(b, "OnDisable", null, false);
                }
            }
        }

        internal static void SetEnabledState(Behaviour b, bool enabled)
        {
            if (enabled && !b.m_onEnabled)
            {
                b.m_onEnabled = true;
                Call(b, "OnEnable", null, false);
            }
            else if (!enabled && b.m_onEnabled)
            {
                b.m_onEnabled = false;
                Call(b, "OnDisable", null, false);
            }
        }

        static void ResumeCoroutines(bool endOfFrame)
        {
            foreach (MonoBehaviour b in Behaviours())
            {
                foreach (Coroutine co in b.m_coroutines.ToList())
                {
                    if (Object.Alive(b) && co.Ready(endOfFrame))
                    {
                        co.Step();
                    }
                }
                b.m_coroutines.RemoveAll(co => co.m_done);
            }
        }

        internal static IEnumerable<GameObject> LoadedObjects()
        {
            return s_loaded.SelectMany(s => s.objects).Where(g => !g.m_destroyed).ToList();
        }

        internal static IEnumerable<Component> ActiveComponents()
        {
            return LoadedObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.m_components).Where(c => !c.m_destroyed).ToList();
        }

        static List<MonoBehaviour> Behaviours()
        {
            return ActiveComponents().OfType<MonoBehaviour>().ToList();
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (!s_methods.TryGetValue((type, name), out MethodInfo method))
            {
                for (Type t = type; t != null && method == null; t = t.BaseType)
                {
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
                }
                s_methods[(type, name)] = method;
            }
            return method;
        }

        // Sends a message to every script on the object; true when one of them has the method.
        internal static bool SendTo(GameObject go, string name, object argument)
        {
            bool received = false;
            foreach (MonoBehaviour b in go.m_components.OfType<MonoBehaviour>().ToList())
            {
                if (!b.m_destroyed)
                {
                    received |= Call(b, name, argument, true);
                }
            }
            return received;
        }

        static bool Call(Behaviour b, string name, object argument, bool hasArgument)
        {
            MethodInfo method = FindMethod(b.GetType(), name);
            if (method == null)
            {
                return false;
            }
            ParameterInfo[] parameters = method.GetParameters();
            var args = new object[parameters.Length];
            if (parameters.Length == 1)
            {
                args[0] = hasArgument && argument != null ? argument : parameters[0].HasDefaultValue ? parameters[0].DefaultValue : null;
            }
            try
            {
                method.Invoke(b, args);
            }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException);
            }
            return true;
        }

        internal static void LogException(Exception e)
        {
            Console.Error.WriteLine(e);
        }
    }
}
