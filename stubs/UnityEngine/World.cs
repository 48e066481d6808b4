// Stand-in for Unity's player: the objects of the loaded scenes, the scene list, and the player loop's phases.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    internal static class World
    {
        internal static readonly List<KeyValuePair<string, Type[][]>> s_sceneList = new List<KeyValuePair<string, Type[][]>>();
        internal static readonly List<SceneData> s_loadedScenes = new List<SceneData>();
        internal static SceneData s_activeScene;
        internal static SceneData s_keptScene = NewKeptScene();
        internal static SceneData s_buildingScene;

        static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
        static readonly HashSet<MonoBehaviour> s_tracked = new HashSet<MonoBehaviour>();
        static readonly List<Object> s_destroyQueue = new List<Object>();
        static readonly List<KeyValuePair<Object, float>> s_timedDestroys = new List<KeyValuePair<Object, float>>();
        static readonly List<SceneOperation> s_sceneOperations = new List<SceneOperation>();
        static readonly List<Action> s_nextFrame = new List<Action>();

        sealed class SceneOperation
        {
            internal bool m_load;
            internal int m_buildIndex;
            internal LoadSceneMode m_mode;
            internal Func<SceneData, bool> m_match;
            internal AsyncOperation m_operation;
            internal int m_frameQueued;
        }

        static SceneData NewKeptScene()
        {
            return new SceneData { m_name = "DontDestroyOnLoad" };
        }

        internal static void Reset()
        {
            foreach (GameObject go in AllRoots().ToArray()) DestroyNow(go);
            s_sceneList.Clear();
            s_loadedScenes.Clear();
            s_activeScene = null;
            s_keptScene = NewKeptScene();
            s_buildingScene = null;
            s_behaviours.Clear();
            s_tracked.Clear();
            s_destroyQueue.Clear();
            s_timedDestroys.Clear();
            s_sceneOperations.Clear();
            s_nextFrame.Clear();
            SceneManager.ClearEvents();
            Time.Reset();
        }

        #region Objects

        internal static void Register(GameObject go)
        {
            go.m_registered = true;
            if (go.transform.m_parent == null)
            {
                SceneData scene = s_buildingScene ?? s_activeScene ?? s_keptScene;
                go.m_scene = scene;
                if (!scene.m_roots.Contains(go)) scene.m_roots.Add(go);
            }
            foreach (Transform child in go.transform.m_children) Register(child.gameObject);
        }

        internal static void Reparented(GameObject go, SceneData oldScene)
        {
            if (!go.m_registered) return;
            oldScene?.m_roots.Remove(go);
            if (go.transform.m_parent == null)
            {
                go.m_scene = oldScene ?? s_activeScene ?? s_keptScene;
                go.m_scene.m_roots.Add(go);
            }
        }

        internal static void MarkKept(GameObject go)
        {
            GameObject root = go.transform.root.gameObject;
            if (root.m_scene == s_keptScene) return;
            root.m_scene?.m_roots.Remove(root);
            root.m_scene = s_keptScene;
            s_keptScene.m_roots.Add(root);
        }

        internal static void Track(MonoBehaviour behaviour)
        {
            if (s_tracked.Add(behaviour)) s_behaviours.Add(behaviour);
        }

        static IEnumerable<GameObject> AllRoots()
        {
            return s_loadedScenes.SelectMany(s => s.m_roots).Concat(s_keptScene.m_roots).ToList();
        }

        /// <summary>Every object of the loaded scenes and the kept ones, parents before children, active or not.</summary>
        internal static IEnumerable<GameObject> LiveGameObjects()
        {
            var list = new List<GameObject>();
            foreach (GameObject root in AllRoots()) Collect(root, list);
            return list;
        }

        static void Collect(GameObject go, List<GameObject> list)
        {
            if (go.m_destroyed) return;
            list.Add(go);
            foreach (Transform child in go.transform.m_children) Collect(child.gameObject, list);
        }

        internal static IEnumerable<Object> FindObjects(Type type)
        {
            foreach (GameObject go in LiveGameObjects())
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) yield return go;
                foreach (Component c in go.m_components)
                {
                    if (!c.m_destroyed && type.IsInstanceOfType(c)) yield return c;
                }
            }
        }

        internal static IEnumerable<Component> ComponentsOfScene(SceneData scene)
        {
            var list = new List<GameObject>();
            foreach (GameObject root in scene.m_roots) Collect(root, list);
            return list.SelectMany(g => g.m_components).Where(c => !c.m_destroyed);
        }

        #endregion

        #region Destroy

        internal static void DestroyAtEndOfFrame(Object obj)
        {
            if (!s_destroyQueue.Contains(obj)) s_destroyQueue.Add(obj);
        }

        internal static void DestroyAfter(Object obj, float seconds)
        {
            s_timedDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + seconds));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.m_destroyed) return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy)
                {
                    foreach (Behaviour b in go.ActiveBehavioursInHierarchy()) b.Deactivated();
                }
                SceneData scene = go.transform.root.gameObject.m_scene;
                MarkDestroyed(go);
                if (go.transform.m_parent != null) go.transform.m_parent.m_children.Remove(go.transform);
                else scene?.m_roots.Remove(go);
            }
            else if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted; destroy the GameObject instead.");
            }
            else if (obj is Component c)
            {
                if (c is Behaviour b)
                {
                    if (c.gameObject.activeInHierarchy && b.m_enabled) b.Deactivated();
                    b.OnDestroying();
                }
                c.m_destroyed = true;
                c.gameObject.m_components.Remove(c);
            }
            else
            {
                obj.m_destroyed = true;
            }
        }

        static void MarkDestroyed(GameObject go)
        {
            foreach (Transform child in go.transform.m_children.ToArray()) MarkDestroyed(child.gameObject);
            foreach (Component c in go.m_components.ToArray())
            {
                if (c is Behaviour b) b.OnDestroying();
                c.m_destroyed = true;
            }
            go.m_destroyed = true;
        }

        #endregion

        #region Scenes

        internal static int BuildIndexOf(string name)
        {
            int index = s_sceneList.FindIndex(s => s.Key == name);
            if (index < 0) throw new ArgumentException("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
            return index;
        }

        internal static AsyncOperation QueueLoad(int buildIndex, LoadSceneMode mode)
        {
            if (buildIndex < 0 || buildIndex >= s_sceneList.Count)
            {
                Debug.LogError("Scene with build index: " + buildIndex + " couldn't be loaded because it has not been added to the build settings.");
                return null;
            }
            var op = new SceneOperation { m_load = true, m_buildIndex = buildIndex, m_mode = mode, m_operation = new AsyncOperation(), m_frameQueued = Time.frameCount };
            s_sceneOperations.Add(op);
            return op.m_operation;
        }

        internal static AsyncOperation QueueUnload(Func<SceneData, bool> match)
        {
            // Nothing here stops the last loaded scene from being unloaded, which leaves no active
            // scene; Unity refuses to unload the last loaded scene.
            bool known = s_loadedScenes.Any(match) || s_sceneOperations.Any(o => o.m_load);
            if (!known) return null;
            var op = new SceneOperation { m_match = match, m_operation = new AsyncOperation(), m_frameQueued = Time.frameCount };
            s_sceneOperations.Add(op);
            return op.m_operation;
        }

        /// <summary>Completes the scene loads and unloads asked for before this frame.</summary>
        static void RunSceneOperations(bool all)
        {
            // Each operation completes whole on the first Step after the frame it was queued in,
            // so an async load always ends exactly one frame later; in Unity it takes as many
            // frames as loading needs.
            foreach (SceneOperation op in s_sceneOperations.ToArray())
            {
                if (!all && op.m_frameQueued >= Time.frameCount) continue;
                s_sceneOperations.Remove(op);
                if (op.m_load) Load(op.m_buildIndex, op.m_mode);
                else
                {
                    SceneData scene = s_loadedScenes.FirstOrDefault(op.m_match);
                    if (scene != null) Unload(scene);
                }
                op.m_operation.Complete();
            }
        }

        static void Load(int buildIndex, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
            {
                foreach (SceneData old in s_loadedScenes.ToArray()) Unload(old);
            }
            KeyValuePair<string, Type[][]> definition = s_sceneList[buildIndex];
            var scene = new SceneData { m_name = definition.Key };
            s_loadedScenes.Add(scene);
            if (mode == LoadSceneMode.Single || s_activeScene == null) s_activeScene = scene;

            SceneData previous = s_buildingScene;
            s_buildingScene = scene;
            var scripts = new List<Component>();
            foreach (Type[] objectTypes in definition.Value)
            {
                var go = new GameObject(objectTypes[0].Name);
                foreach (Type t in objectTypes)
                {
                    var c = (Component)Activator.CreateInstance(t, true);
                    go.AttachComponent(c);
                    scripts.Add(c);
                }
            }
            foreach (Component c in scripts) Placeholders.Fill(c);
            s_buildingScene = previous;

            foreach (GameObject root in scene.m_roots.ToArray()) root.BecomeAlive();
            SceneManager.RaiseLoaded(scene, mode);
        }

        static void Unload(SceneData scene)
        {
            foreach (GameObject root in scene.m_roots.ToArray()) DestroyNow(root);
            s_loadedScenes.Remove(scene);
            if (s_activeScene == scene) s_activeScene = s_loadedScenes.FirstOrDefault();
            SceneManager.RaiseUnloaded(scene);
        }

        #endregion

        #region Player loop

        internal static void StartFirstScene()
        {
            QueueLoad(0, LoadSceneMode.Single);
            RunSceneOperations(true);
        }

        internal static void Step(float step)
        {
            Time.Advance(step);
            Input.BeginFrame();

            RunSceneOperations(false);
            RunTimedDestroys();
            foreach (Action action in s_nextFrame.ToArray())
            {
                s_nextFrame.Remove(action);
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }

            // FixedUpdate runs exactly once per Step whatever the step, while Unity runs it zero
            // or more times per frame by its fixed timestep. Start runs only after it, so a new
            // behaviour misses FixedUpdate in its first frame, whereas Unity calls Start before
            // the first FixedUpdate.
            ForEachBehaviour(b => Messages.Send(b, "FixedUpdate"));
            ResumeCoroutines(Coroutine.Wait.FixedUpdate);

            ForEachBehaviour(b =>
            {
                if (b.m_started) return;
                b.m_started = true;
                Messages.Send(b, "Start");
            }, requireStarted: false);
            ForEachBehaviour(b => Messages.Send(b, "Update"));
            ResumeCoroutines(Coroutine.Wait.NextFrame);
            ResumeCoroutines(Coroutine.Wait.Seconds);
            ResumeCoroutines(Coroutine.Wait.Condition);
            ForEachBehaviour(b => Messages.Send(b, "LateUpdate"));
            ResumeCoroutines(Coroutine.Wait.EndOfFrame);

            foreach (Object obj in s_destroyQueue.ToArray()) DestroyNow(obj);
            s_destroyQueue.Clear();
            s_behaviours.RemoveAll(b => b.m_destroyed && s_tracked.Remove(b));
            Input.EndFrame();
        }

        /// <summary>Runs a callback of an outside service (store, network) at the start of the next frame, on the loop's thread.</summary>
        internal static void AtNextFrame(Action action) { s_nextFrame.Add(action); }

        static void ForEachBehaviour(Action<MonoBehaviour> action, bool requireStarted = true)
        {
            foreach (MonoBehaviour b in s_behaviours.ToArray())
            {
                if (b.m_destroyed || !b.m_enabled || !b.gameObject.activeInHierarchy) continue;
                if (requireStarted && !b.m_started) continue;
                action(b);
            }
        }

        static void ResumeCoroutines(Coroutine.Wait point)
        {
            foreach (MonoBehaviour b in s_behaviours.ToArray())
            {
                if (b.m_destroyed || b.m_coroutines.Count == 0) continue;
                foreach (Coroutine co in b.m_coroutines.ToArray())
                {
                    if (co.IsWaitingFor(point)) co.Advance();
                }
            }
        }

        static void RunTimedDestroys()
        {
            foreach (KeyValuePair<Object, float> pair in s_timedDestroys.ToArray())
            {
                if (pair.Value > Time.time) continue;
                s_timedDestroys.Remove(pair);
                DestroyNow(pair.Key);
            }
        }

        #endregion
    }
}
