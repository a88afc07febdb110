// Stand-in for Unity's player loop: Awake/OnEnable/Start/Update/OnDisable/OnDestroy, end-of-frame destroys (internal).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class PlayerLoop
    {
        // Every live GameObject (scene and prefab) in creation order, and the scene roots in sibling order.
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Transform> roots = new List<Transform>();
        private static readonly List<Object> pendingDestroy = new List<Object>();
        private static readonly Dictionary<Type, Messages> messageCache = new Dictionary<Type, Messages>();

        // Called by the frame loop after Update and the coroutines (tweens hook in here).
        internal static event Action LateFrame;

        private sealed class Messages
        {
            internal MethodInfo Awake;
            internal MethodInfo OnEnable;
            internal MethodInfo Start;
            internal MethodInfo Update;
            internal MethodInfo OnDisable;
            internal MethodInfo OnDestroy;
            internal MethodInfo OnRectTransformDimensionsChange;
        }

        // Messages are looked up through the base-type chain, private ones included; `Reset` is an editor message and never sent.
        private static Messages MessagesOf(Type type)
        {
            Messages m;
            if (messageCache.TryGetValue(type, out m))
            {
                return m;
            }
            m = new Messages();
            m.Awake = Find(type, "Awake");
            m.OnEnable = Find(type, "OnEnable");
            m.Start = Find(type, "Start");
            m.Update = Find(type, "Update");
            m.OnDisable = Find(type, "OnDisable");
            m.OnDestroy = Find(type, "OnDestroy");
            m.OnRectTransformDimensionsChange = Find(type, "OnRectTransformDimensionsChange");
            messageCache[type] = m;
            return m;
        }

        private static MethodInfo Find(Type type, string messageName)
        {
            const BindingFlags flags = BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo method in t.GetMethods(flags))
                {
                    if (method.Name == messageName && method.GetParameters().Length == 0 && !method.IsGenericMethodDefinition)
                    {
                        return method;
                    }
                }
            }
            return null;
        }

        private static void Send(MonoBehaviour behaviour, MethodInfo method)
        {
            if (method == null)
            {
                return;
            }
            try
            {
                object result = method.Invoke(behaviour, null);
                // Here any message that returns an IEnumerator is started as a coroutine, Awake
                // and Update included. Unity runs Start this way but not Awake or Update.
                if (result is IEnumerator routine)
                {
                    behaviour.StartCoroutine(routine);
                }
            }
            catch (TargetInvocationException e)
            {
                ReportException(e.InnerException ?? e);
            }
        }

        internal static void ReportException(Exception e)
        {
            StandIn.exceptions.Add(e);
            Debug.LogException(e);
        }

        internal static void Register(GameObject go)
        {
            objects.Add(go);
            roots.Add(go.transform);
        }

        // Awake (once), then OnEnable if enabled: for a behaviour whose object is active in the scene.
        internal static void Awaken(MonoBehaviour behaviour)
        {
            Messages m = MessagesOf(behaviour.GetType());
            if (!behaviour.awoken)
            {
                behaviour.awoken = true;
                Send(behaviour, m.Awake);
            }
            if (behaviour.enabled && !behaviour.enableSent && !behaviour.isDestroyed && behaviour.gameObject.activeInHierarchy)
            {
                behaviour.enableSent = true;
                Send(behaviour, m.OnEnable);
            }
        }

        private static void Disable(MonoBehaviour behaviour)
        {
            if (behaviour.enableSent)
            {
                behaviour.enableSent = false;
                Send(behaviour, MessagesOf(behaviour.GetType()).OnDisable);
            }
        }

        internal static void EnabledChanged(MonoBehaviour behaviour)
        {
            if (behaviour.isDestroyed || behaviour.gameObject.InAsset || !behaviour.gameObject.activeInHierarchy)
            {
                return;
            }
            if (behaviour.enabled)
            {
                Awaken(behaviour);
            }
            else
            {
                Disable(behaviour);
            }
        }

        // The objects whose activeInHierarchy follows go's (go and its descendants that are active themselves).
        private static List<GameObject> ActiveSubtree(GameObject go)
        {
            List<GameObject> list = new List<GameObject>();
            Collect(go.transform, list);
            return list;
        }

        private static void Collect(Transform t, List<GameObject> into)
        {
            into.Add(t.gameObject);
            foreach (Transform child in t.children)
            {
                if (child.gameObject.activeSelfFlag)
                {
                    Collect(child, into);
                }
            }
        }

        internal static void ActiveChanged(GameObject go, bool nowActive)
        {
            if (go.InAsset)
            {
                return;
            }
            foreach (GameObject o in ActiveSubtree(go))
            {
                foreach (Component c in o.components.ToArray())
                {
                    if (!(c is MonoBehaviour behaviour) || behaviour.isDestroyed)
                    {
                        continue;
                    }
                    if (nowActive)
                    {
                        if (o.activeInHierarchy)
                        {
                            Awaken(behaviour);
                        }
                    }
                    else
                    {
                        Disable(behaviour);
                        CoroutineRunner.StopAll(behaviour);
                    }
                }
            }
        }

        internal static void SendDimensionsChanged(GameObject go)
        {
            if (!go.activeInHierarchy || go.InAsset)
            {
                return;
            }
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour behaviour && behaviour.awoken && !behaviour.isDestroyed)
                {
                    Send(behaviour, MessagesOf(behaviour.GetType()).OnRectTransformDimensionsChange);
                }
            }
        }

        internal static void QueueDestroy(Object obj)
        {
            if (!pendingDestroy.Contains(obj))
            {
                pendingDestroy.Add(obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.isDestroyed)
            {
                return;
            }
            GameObject go = obj as GameObject;
            if (go != null)
            {
                List<GameObject> subtree = new List<GameObject>();
                CollectAll(go.transform, subtree);
                bool inScene = !go.InAsset;
                foreach (GameObject o in subtree)
                {
                    foreach (Component c in o.components.ToArray())
                    {
                        if (c is MonoBehaviour behaviour && inScene)
                        {
                            EndBehaviour(behaviour);
                        }
                    }
                }
                go.transform.Detach();
                if (go.transform.parentT != null)
                {
                    LayoutPass.MarkDirty(go.transform.parentT);
                }
                foreach (GameObject o in subtree)
                {
                    foreach (Component c in o.components)
                    {
                        c.isDestroyed = true;
                    }
                    o.isDestroyed = true;
                    objects.Remove(o);
                }
                return;
            }
            Component component = obj as Component;
            if (component != null)
            {
                if (component is Transform)
                {
                    Debug.LogError("Destroying the Transform of " + component.name + " is not permitted.");
                    return;
                }
                if (component is MonoBehaviour behaviour && !component.gameObject.InAsset)
                {
                    EndBehaviour(behaviour);
                }
                component.gameObject.components.Remove(component);
            }
            obj.isDestroyed = true;
        }

        private static void EndBehaviour(MonoBehaviour behaviour)
        {
            Disable(behaviour);
            CoroutineRunner.StopAll(behaviour);
            if (behaviour.awoken)
            {
                Send(behaviour, MessagesOf(behaviour.GetType()).OnDestroy);
            }
        }

        private static void CollectAll(Transform t, List<GameObject> into)
        {
            into.Add(t.gameObject);
            foreach (Transform child in t.children)
            {
                CollectAll(child, into);
            }
        }

        private static bool Runs(MonoBehaviour b)
        {
            return !b.isDestroyed && b.awoken && b.enabled && b.gameObject.activeInHierarchy && !b.gameObject.InAsset;
        }

        private static List<MonoBehaviour> LiveBehaviours()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in objects.ToArray())
            {
                foreach (Component c in go.components)
                {
                    if (c is MonoBehaviour b && Runs(b))
                    {
                        list.Add(b);
                    }
                }
            }
            return list;
        }

        // One frame: Start for the new, Update, coroutines, animators, tweens, layout, end-of-frame destroys.
        internal static void RunFrame()
        {
            for (int pass = 0; pass < 10; pass++)
            {
                bool any = false;
                foreach (MonoBehaviour b in LiveBehaviours())
                {
                    if (!b.started && Runs(b))
                    {
                        b.started = true;
                        any = true;
                        Send(b, MessagesOf(b.GetType()).Start);
                    }
                }
                if (!any)
                {
                    break;
                }
            }
            foreach (MonoBehaviour b in LiveBehaviours())
            {
                if (b.started && Runs(b))
                {
                    Send(b, MessagesOf(b.GetType()).Update);
                }
            }
            CoroutineRunner.Resume();
            foreach (GameObject go in objects.ToArray())
            {
                foreach (Component c in go.components.ToArray())
                {
                    if (c is Animator animator && animator.clips.Count > 0 && !animator.isDestroyed)
                    {
                        animator.Tick();
                    }
                }
            }
            if (LateFrame != null)
            {
                LateFrame();
            }
            LayoutPass.Run();
            ProcessDestroys();
        }

        internal static void ProcessDestroys()
        {
            while (pendingDestroy.Count > 0)
            {
                Object[] batch = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (Object o in batch)
                {
                    DestroyNow(o);
                }
            }
        }

        // Destroys everything at once, without messages (StandIn.Reset).
        internal static void DestroyAll()
        {
            pendingDestroy.Clear();
            foreach (GameObject go in objects)
            {
                foreach (Component c in go.components)
                {
                    c.isDestroyed = true;
                }
                go.isDestroyed = true;
            }
            objects.Clear();
            roots.Clear();
        }
    }
}
