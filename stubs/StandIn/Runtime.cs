// Engine stand-in internals (no Unity name): the registry of scene objects, the object lifecycle
// (Awake, OnEnable, Start, OnDisable, OnDestroy), pending destroys and the frame loop that EngineHost runs.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace StandIn
{
    /// <summary>
    /// Unlike Unity's player loop, each phase of a frame here walks objects in the order they were
    /// registered and their components in list order, with no script execution order, and a frame
    /// runs only when Frame is called with the given dt.
    /// </summary>
    internal static class Runtime
    {
        private static readonly List<GameObject> sceneObjects = new List<GameObject>();
        private static readonly List<KeyValuePair<UnityEngine.Object, float>> pendingDestroys = new List<KeyValuePair<UnityEngine.Object, float>>();
        private static readonly List<AsyncOperation> operations = new List<AsyncOperation>();

        internal static bool BuildingAsset;
        internal static bool InFrame;
        internal static bool EndOfFramePassed;

        internal static void Register(GameObject go)
        {
            sceneObjects.Add(go);
        }

        internal static void Unregister(GameObject go)
        {
            sceneObjects.Remove(go);
        }

        internal static List<GameObject> SceneObjects()
        {
            return sceneObjects.Where(g => !g.destroyed).ToList();
        }

        internal static IEnumerable<UnityEngine.Object> FindObjects(Type type)
        {
            foreach (GameObject go in SceneObjects())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                if (type.IsInstanceOfType(go))
                {
                    yield return go;
                }
                foreach (Component c in go.components.ToArray())
                {
                    if (!c.destroyed && type.IsInstanceOfType(c))
                    {
                        yield return c;
                    }
                }
            }
        }

        internal static Component CreateComponent(Type type)
        {
            return (Component)Activator.CreateInstance(type, true);
        }

        // ---- lifecycle ----

        // Awake, then OnEnable when enabled (the object is active).
        internal static void Awaken(Component c)
        {
            if (c.awoken || c.destroyed)
            {
                return;
            }
            c.awoken = true;
            Messages.Send(c, "Awake", null);
            Behaviour b = c as Behaviour;
            if (b != null && b.enabledInternal && !c.destroyed && c.gameObjectInternal.activeInHierarchy)
            {
                Messages.Send(c, "OnEnable", null);
            }
        }

        private static IEnumerable<GameObject> ActiveSelfHierarchy(GameObject root)
        {
            yield return root;
            foreach (Transform child in root.transformInternal.children.ToArray())
            {
                if (child.gameObjectInternal.activeSelfInternal)
                {
                    foreach (GameObject g in ActiveSelfHierarchy(child.gameObjectInternal))
                    {
                        yield return g;
                    }
                }
            }
        }

        // The hierarchy under root has just become active.
        internal static void Activate(GameObject root)
        {
            foreach (GameObject go in ActiveSelfHierarchy(root).ToList())
            {
                foreach (Component c in go.components.ToArray())
                {
                    if (c.destroyed || !go.activeInHierarchy)
                    {
                        continue;
                    }
                    if (!c.awoken)
                    {
                        Awaken(c);
                    }
                    else if (c is Behaviour && ((Behaviour)c).enabledInternal)
                    {
                        Messages.Send(c, "OnEnable", null);
                    }
                }
            }
        }

        // The hierarchy under root is about to become (or has just become) inactive.
        internal static void Deactivate(GameObject root)
        {
            foreach (GameObject go in ActiveSelfHierarchy(root).ToList())
            {
                foreach (Component c in go.components.ToArray())
                {
                    if (c is Behaviour && c.awoken && !c.destroyed && ((Behaviour)c).enabledInternal)
                    {
                        Messages.Send(c, "OnDisable", null);
                    }
                    if (c is MonoBehaviour)
                    {
                        Scheduler.StopAll((MonoBehaviour)c);
                    }
                }
            }
        }

        internal static void HierarchyChanged(GameObject go, bool wasActive)
        {
            if (go.isAsset || !go.activeSelfInternal)
            {
                return;
            }
            bool nowActive = go.activeInHierarchy;
            if (wasActive && !nowActive)
            {
                Deactivate(go);
            }
            else if (!wasActive && nowActive)
            {
                Activate(go);
            }
        }

        // ---- destroying ----

        internal static void ScheduleDestroy(UnityEngine.Object obj, float delay)
        {
            pendingDestroys.Add(new KeyValuePair<UnityEngine.Object, float>(obj, Time.time + delay));
        }

        internal static void DestroyNow(UnityEngine.Object obj)
        {
            if (obj.destroyed)
            {
                return;
            }
            GameObject go = obj as GameObject;
            if (go != null)
            {
                if (go.activeInHierarchy)
                {
                    Deactivate(go);
                }
                DestroyHierarchy(go);
                Transform parent = go.transformInternal.parentInternal;
                if (parent != null)
                {
                    parent.children.Remove(go.transformInternal);
                    go.transformInternal.parentInternal = null;
                }
                return;
            }
            Component c = obj as Component;
            if (c is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                return;
            }
            if (c != null)
            {
                if (c.gameObjectInternal != null && c.gameObjectInternal.activeInHierarchy && c is Behaviour && c.awoken && ((Behaviour)c).enabledInternal)
                {
                    Messages.Send(c, "OnDisable", null);
                }
                DestroyComponent(c);
                return;
            }
            Messages.Send(obj, "OnDestroy", null);
            obj.OnDestroyInternal();
        }

        private static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour)
            {
                Scheduler.StopAll((MonoBehaviour)c);
                Scheduler.CancelInvoke((MonoBehaviour)c, null);
            }
            if (c.awoken)
            {
                Messages.Send(c, "OnDestroy", null);
            }
            c.OnDestroyInternal();
        }

        private static void DestroyHierarchy(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (!c.destroyed && !(c is Transform))
                {
                    DestroyComponent(c);
                }
            }
            foreach (Transform child in go.transformInternal.children.ToArray())
            {
                DestroyHierarchy(child.gameObjectInternal);
            }
            go.transformInternal.destroyed = true;
            go.OnDestroyInternal();
        }

        private static void ProcessDestroys(bool all)
        {
            List<KeyValuePair<UnityEngine.Object, float>> due = pendingDestroys.Where(p => all || p.Value <= Time.time).ToList();
            foreach (KeyValuePair<UnityEngine.Object, float> p in due)
            {
                pendingDestroys.Remove(p);
            }
            foreach (KeyValuePair<UnityEngine.Object, float> p in due)
            {
                DestroyNow(p.Key);
            }
        }

        // ---- async operations ----

        internal static void Track(AsyncOperation op)
        {
            operations.Add(op);
        }

        // ---- the frame ----

        private static List<Component> LiveComponents()
        {
            List<Component> list = new List<Component>();
            foreach (GameObject go in sceneObjects.ToArray())
            {
                if (go.activeInHierarchy)
                {
                    list.AddRange(go.components);
                }
            }
            return list;
        }

        private static bool Runs(Component c)
        {
            Behaviour b = c as Behaviour;
            return !c.destroyed && (b == null || b.enabledInternal) && c.gameObjectInternal.activeInHierarchy;
        }

        private static void RunStarts()
        {
            foreach (Component c in LiveComponents())
            {
                MonoBehaviour m = c as MonoBehaviour;
                if (m != null && !m.started && m.awoken && Runs(m))
                {
                    RunStart(m);
                }
            }
        }

        private static void RunStart(MonoBehaviour m)
        {
            m.started = true;
            System.Collections.IEnumerator routine = Messages.Invoke(m, "Start", null) as System.Collections.IEnumerator;
            if (routine != null && !m.destroyed && m.gameObjectInternal.activeInHierarchy)
            {
                Scheduler.Start(m, routine, "Start");
            }
        }

        private static void Broadcast(string message)
        {
            foreach (Component c in LiveComponents())
            {
                MonoBehaviour m = c as MonoBehaviour;
                if (m == null || !Runs(m) || !Messages.Has(m.GetType(), message))
                {
                    continue;
                }
                if (!m.started)
                {
                    RunStart(m);
                    if (!Runs(m))
                    {
                        continue;
                    }
                }
                Messages.Send(m, message, null);
            }
        }

        internal static void Frame(float dt)
        {
            InFrame = true;
            EndOfFramePassed = false;
            try
            {
                Time.Advance(dt);
                RunStarts();
                // FixedUpdate, WaitForFixedUpdate coroutines and the physics step run exactly once
                // in each frame whose deltaTime is positive, whatever its size, whereas Unity runs
                // them on a fixed timestep, zero or several times a frame.
                if (Time.deltaTime > 0f)
                {
                    Time.inFixedTimeStep = true;
                    Broadcast("FixedUpdate");
                    Scheduler.ResumeFixed();
                    Physics.Step();
                    Time.inFixedTimeStep = false;
                }
                Broadcast("Update");
                Scheduler.ResumeInvokes();
                Scheduler.ResumeFrame();
                Broadcast("LateUpdate");
                EngineHost.GuiLabels.Clear();
                // OnGUI gets a single call per frame here, while Unity calls it at least for
                // layout and repaint and once more for each input event.
                Broadcast("OnGUI");
                Scheduler.ResumeEndOfFrame();
                EndOfFramePassed = true;
                foreach (AsyncOperation op in operations.ToList())
                {
                    if (op.Tick())
                    {
                        operations.Remove(op);
                    }
                }
                ProcessDestroys(false);
                SceneManager.ProcessPendingLoad();
                Input.EndFrame();
            }
            finally
            {
                Time.inFixedTimeStep = false;
                InFrame = false;
            }
        }

        internal static void SendToAll(string message, object arg)
        {
            foreach (Component c in LiveComponents())
            {
                if (!c.destroyed && c is MonoBehaviour)
                {
                    Messages.Send(c, message, arg);
                }
            }
        }

        internal static void Quit()
        {
            SendToAll("OnApplicationQuit", null);
            PlayerPrefs.Save();
        }

        internal static void Reset()
        {
            pendingDestroys.Clear();
            operations.Clear();
            foreach (GameObject go in sceneObjects.ToList())
            {
                if (!go.destroyed && go.transformInternal.parentInternal == null)
                {
                    DestroyNow(go);
                }
            }
            sceneObjects.Clear();
            Scheduler.Clear();
            Physics.Reset();
        }

        // Destroys every scene object whose root is not marked DontDestroyOnLoad (scene change).
        internal static void DestroySceneObjects()
        {
            foreach (GameObject go in sceneObjects.ToList())
            {
                if (!go.destroyed && go.transformInternal.parentInternal == null && go.scene != SceneManager.DontDestroyOnLoadSceneName)
                {
                    DestroyNow(go);
                }
            }
        }
    }
}
