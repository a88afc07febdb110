// Stand-in for Unity's UnityEngine.GameObject (components, active state, hierarchy queries; headless).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfFlag = true;
        // Set on the root of a prefab made by StandIn.Prefab: such a tree is an asset, not part of the scene.
        internal bool isAssetRoot;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, new Type[0])
        {
        }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            Transform t = new Transform();
            t.ownerObject = this;
            this.components.Add(t);
            PlayerLoop.Register(this);
            foreach (Type type in components)
            {
                AddComponent(type);
            }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public Transform transform
        {
            get { return (Transform)components[0]; }
        }

        public bool activeSelf
        {
            get { return activeSelfFlag; }
        }

        public bool activeInHierarchy
        {
            get
            {
                Transform parent = transform.parent;
                return activeSelfFlag && (parent == null || parent.gameObject.activeInHierarchy);
            }
        }

        // True for objects of a prefab (StandIn.Prefab): they receive no messages.
        internal bool InAsset
        {
            get
            {
                Transform t = transform;
                while (t.parent != null)
                {
                    t = t.parent;
                }
                return t.gameObject.isAssetRoot;
            }
        }

        public void SetActive(bool value)
        {
            if (value == activeSelfFlag || isDestroyed)
            {
                return;
            }
            bool wasActive = activeInHierarchy;
            activeSelfFlag = value;
            if (wasActive != activeInHierarchy)
            {
                PlayerLoop.ActiveChanged(this, !wasActive);
            }
            LayoutPass.MarkParentDirty(transform);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type == typeof(RectTransform) && !(transform is RectTransform))
                {
                    transform.ReplaceBy(new RectTransform());
                }
                return transform;
            }
            foreach (object attribute in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                RequireComponent require = (RequireComponent)attribute;
                foreach (Type required in new[] { require.m_Type0, require.m_Type1 })
                {
                    if (required != null && GetComponent(required) == null)
                    {
                        AddComponent(required);
                    }
                }
            }
            Component component = (Component)Activator.CreateInstance(type, true);
            component.ownerObject = this;
            components.Add(component);
            Serializer.FillNulls(component);
            if (component is MonoBehaviour behaviour && activeInHierarchy && !InAsset)
            {
                PlayerLoop.Awaken(behaviour);
            }
            if (component is Canvas || component is UI.LayoutGroup)
            {
                transform.CheckSize();
                LayoutPass.MarkDirty(transform);
            }
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T found)
                {
                    return found;
                }
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> all = new List<T>();
            CollectInChildren(all, includeInactive);
            return all.ToArray();
        }

        public void GetComponentsInChildren<T>(List<T> results)
        {
            GetComponentsInChildren(false, results);
        }

        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results)
        {
            results.Clear();
            CollectInChildren(results, includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                if (!t.gameObject.activeInHierarchy)
                {
                    continue;
                }
                T found = t.gameObject.GetComponent<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return default(T);
        }

        private void CollectInChildren<T>(List<T> into, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy && !InAsset)
            {
                return;
            }
            CollectSubtree(into, includeInactive);
        }

        private void CollectSubtree<T>(List<T> into, bool includeInactive)
        {
            foreach (Component c in components)
            {
                if (c is T found)
                {
                    into.Add(found);
                }
            }
            foreach (Transform child in transform.children)
            {
                if (includeInactive || child.gameObject.activeSelfFlag)
                {
                    child.gameObject.CollectSubtree(into, includeInactive);
                }
            }
        }
    }
}
