// Stand-in for what Unity's serializer does to a component: no null [Serializable] object, UnityEvent, list, array or string in an inspector field (internal).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Serializer
    {
        /// <summary>
        /// Filling stops silently below this depth. Unity's serializer stops at 10 levels and logs
        /// a warning when it does.
        /// </summary>
        private const int MaxDepth = 7;
        private const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        // The engine's own bookkeeping lives in these types; their fields are never serialized or copied.
        internal static bool IsEngineBase(Type t)
        {
            return t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour)
                || t == typeof(Transform) || t == typeof(RectTransform) || t == typeof(GameObject) || t == typeof(object);
        }

        // The instance fields of an object, through its base types, without the engine's bookkeeping.
        internal static IEnumerable<FieldInfo> AllFields(Type type)
        {
            for (Type t = type; t != null && !IsEngineBase(t); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    yield return f;
                }
            }
        }

        internal static bool IsNonSerialized(FieldInfo f)
        {
            return f.IsDefined(typeof(NonSerializedAttribute), false);
        }

        // A field Unity would show in the inspector and serialize.
        internal static bool IsInspectorField(FieldInfo f)
        {
            if (f.IsInitOnly || Serializer.IsNonSerialized(f) || f.IsDefined(typeof(CompilerGeneratedAttribute), false))
            {
                return false;
            }
            return f.IsPublic || f.IsDefined(typeof(SerializeField), false);
        }

        // A plain class Unity serializes by value: marked [Serializable] and not a .NET library type.
        internal static bool IsSerializableClass(Type t)
        {
            return t.IsClass && !t.IsAbstract && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t)
                && t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly
                && !t.IsGenericTypeDefinition;
        }

        internal static bool IsList(Type t)
        {
            return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
        }

        internal static object NewInstance(Type t)
        {
            try
            {
                return Activator.CreateInstance(t, true);
            }
            catch (MissingMethodException)
            {
                return RuntimeHelpers.GetUninitializedObject(t);
            }
        }

        internal static void FillNulls(object target)
        {
            FillNulls(target, 0);
        }

        private static void FillNulls(object target, int depth)
        {
            if (depth > MaxDepth)
            {
                return;
            }
            foreach (FieldInfo f in AllFields(target.GetType()))
            {
                if (!IsInspectorField(f))
                {
                    continue;
                }
                Type t = f.FieldType;
                object value = f.GetValue(target);
                if (value == null)
                {
                    value = Create(t);
                    if (value == null)
                    {
                        continue;
                    }
                    f.SetValue(target, value);
                }
                // Lists and arrays are not walked, so their null elements stay null. Unity's
                // serializer also makes an instance for a null element whose type is a
                // serializable class.
                if (IsSerializableClass(t) || (t.IsValueType && !t.IsPrimitive && !t.IsEnum && IsSerializableStruct(t)))
                {
                    FillNulls(value, depth + 1);
                    if (t.IsValueType)
                    {
                        f.SetValue(target, value);
                    }
                }
            }
        }

        private static bool IsSerializableStruct(Type t)
        {
            return t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly && t.Assembly != typeof(Serializer).Assembly;
        }

        private static object Create(Type t)
        {
            if (t == typeof(string))
            {
                return "";
            }
            if (t.IsArray && t.GetArrayRank() == 1)
            {
                return Array.CreateInstance(t.GetElementType(), 0);
            }
            if (IsList(t) || typeof(Events.UnityEventBase).IsAssignableFrom(t) && !t.IsAbstract && !t.ContainsGenericParameters)
            {
                return NewInstance(t);
            }
            if (IsSerializableClass(t))
            {
                return NewInstance(t);
            }
            return null;
        }
    }
}
