// Stand-in for Unity's Object.Instantiate: a deep clone of a GameObject subtree with references inside it pointed at the clones (internal).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        private const int MaxDepth = 7;

        internal static Object Instantiate(Object original)
        {
            if (original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject sourceRoot = original as GameObject ?? (original as Component)?.gameObject;
            if (sourceRoot == null)
            {
                return CloneAsset(original);
            }

            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject cloneRoot = CloneObjects(sourceRoot, null, map);
            cloneRoot.name = sourceRoot.name + "(Clone)";

            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component source && !(pair.Key is Transform))
                {
                    CopyFields(source, pair.Value, map);
                    Serializer.FillNulls(pair.Value);
                }
            }
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Value is Transform t)
                {
                    t.CheckSize();
                }
            }
            if (sourceRoot.activeSelfFlag)
            {
                cloneRoot.activeSelfFlag = true;
                PlayerLoop.ActiveChanged(cloneRoot, true);
            }
            return original is GameObject ? (Object)cloneRoot : map[original];
        }

        // Sprites, materials, textures, clips: a shallow copy of the asset.
        private static Object CloneAsset(Object original)
        {
            Object copy = (Object)Serializer.NewInstance(original.GetType());
            for (Type t = original.GetType(); t != null && t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    f.SetValue(copy, f.GetValue(original));
                }
            }
            copy.name = original.name + "(Clone)";
            return copy;
        }

        // New objects and components of the same types in the same hierarchy; the clone root stays inactive (quiet) until its fields are copied.
        private static GameObject CloneObjects(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject clone = new GameObject(source.name);
            clone.activeSelfFlag = parent != null && source.activeSelfFlag;
            if (source.transform is RectTransform)
            {
                clone.AddComponent<RectTransform>();
            }
            map[source] = clone;
            map[source.transform] = clone.transform;
            if (parent != null)
            {
                clone.transform.SetParent(parent, false);
            }
            CopyTransform(source.transform, clone.transform);
            for (int i = 1; i < source.components.Count; i++)
            {
                Component c = source.components[i];
                Component copy = (Component)Serializer.NewInstance(c.GetType());
                copy.ownerObject = clone;
                if (c is Behaviour b)
                {
                    ((Behaviour)copy).enabledFlag = b.enabledFlag;
                }
                clone.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in source.transform.children)
            {
                CloneObjects(child.gameObject, clone.transform, map);
            }
            return clone;
        }

        private static void CopyTransform(Transform from, Transform to)
        {
            RectTransform rf = from as RectTransform;
            RectTransform rt = to as RectTransform;
            if (rf != null && rt != null)
            {
                rt.anchorMin = rf.anchorMin;
                rt.anchorMax = rf.anchorMax;
                rt.pivot = rf.pivot;
                rt.sizeDelta = rf.sizeDelta;
                rt.anchoredPosition3D = rf.anchoredPosition3D;
            }
            else
            {
                to.localPosition = from.localPosition;
            }
            to.localRot = from.localRot;
            to.localScl = from.localScl;
        }

        private static void CopyFields(object source, object target, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in Serializer.AllFields(source.GetType()))
            {
                if (f.IsInitOnly || Serializer.IsNonSerialized(f) || !IsCopied(f.FieldType))
                {
                    continue;
                }
                f.SetValue(target, CopyValue(f.GetValue(source), map, 0));
            }
        }

        // Types Unity's serializer carries over; others keep what the clone's constructor gave them.
        private static bool IsCopied(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal))
            {
                return true;
            }
            if (t.IsValueType)
            {
                // Any non-generic struct passes here, marked [Serializable] or not; Unity's
                // serializer skips custom structs that lack [Serializable], so its clone keeps
                // their initial value.
                return !t.IsGenericType || t.Assembly != typeof(object).Assembly;
            }
            if (typeof(Object).IsAssignableFrom(t) || typeof(Events.UnityEventBase).IsAssignableFrom(t))
            {
                return true;
            }
            // A list of lists or an array of arrays passes here and is copied level by level;
            // Unity does not serialize nested collections, so its clone leaves such a field as the
            // constructor made it.
            if (t.IsArray)
            {
                return t.GetArrayRank() == 1 && IsCopied(t.GetElementType());
            }
            if (Serializer.IsList(t))
            {
                return IsCopied(t.GetGenericArguments()[0]);
            }
            return Serializer.IsSerializableClass(t);
        }

        private static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
        {
            if (value == null)
            {
                return null;
            }
            Type t = value.GetType();
            if (t.IsPrimitive || t.IsEnum || value is string || value is decimal)
            {
                return value;
            }
            Object unityObject = value as Object;
            if (!ReferenceEquals(unityObject, null))
            {
                Object mapped;
                return map.TryGetValue(unityObject, out mapped) ? mapped : value;
            }
            if (depth > MaxDepth)
            {
                return value;
            }
            if (value is Events.UnityEventBase unityEvent)
            {
                return unityEvent.CloneWith(target => Remap(target, map));
            }
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(CopyValue(array.GetValue(i), map, depth + 1), i);
                }
                return copy;
            }
            if (Serializer.IsList(t))
            {
                IList list = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)value)
                {
                    list.Add(CopyValue(item, map, depth + 1));
                }
                return list;
            }
            // The copy takes the value's runtime type, so a subclass instance keeps its own
            // fields; Unity, without SerializeReference, rebuilds the field as its declared type
            // and drops those fields.
            if (t.IsValueType || Serializer.IsSerializableClass(t))
            {
                object copy = t.IsValueType ? value : Serializer.NewInstance(t);
                foreach (FieldInfo f in Serializer.AllFields(t))
                {
                    if (!f.IsInitOnly && !Serializer.IsNonSerialized(f) && IsCopied(f.FieldType))
                    {
                        f.SetValue(copy, CopyValue(f.GetValue(value), map, depth + 1));
                    }
                }
                return copy;
            }
            return value;
        }

        private static object Remap(object target, Dictionary<Object, Object> map)
        {
            Object o = target as Object;
            Object mapped;
            if (!ReferenceEquals(o, null) && map.TryGetValue(o, out mapped))
            {
                return mapped;
            }
            return target;
        }
    }
}
