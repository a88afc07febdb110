// Scene-building helpers over StandIn.Create/Prefab/Fill: an object is filled all the way down, as a scene or prefab saved in the editor holds it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static class Kit
    {
        // A live scene object under `parent`: wire, then every inner reference filled (see Deep), then it wakes.
        public static T Make<T>(string name, Transform parent, Action<T> wire = null) where T : Component
        {
            return StandIn.Create<T>(name, parent, t => Wire(t, wire));
        }

        // A prefab asset (for Prefab_* fields), its root stretched over the parent it is instantiated into.
        public static T Prefab<T>(string name, Action<T> wire = null) where T : Component
        {
            return StandIn.Prefab<T>(name, t => { Stretch(t.transform); Wire(t, wire); });
        }

        public static GameObject Go<T>(string name, Action<T> wire = null) where T : Component
        {
            return Prefab(name, wire).gameObject;
        }

        // A plain child carrying T (filled all the way down), e.g. a Button or a folder.
        public static T Child<T>(Transform parent, string name, Action<T> wire = null) where T : Component
        {
            return Make(name, parent, wire);
        }

        public static RectTransform Stretch(Transform t)
        {
            RectTransform rt = (RectTransform)t;
            rt.anchorMin = Vector2.zero;
            rt.anchorMax = new Vector2(1f, 1f);
            rt.offsetMin = Vector2.zero;
            rt.offsetMax = Vector2.zero;
            return rt;
        }

        private static void Wire<T>(T t, Action<T> wire) where T : Component
        {
            Own(t);
            if (wire != null)
            {
                wire(t);
            }
            Deep(t, new HashSet<Component>());
        }

        // Fills c (StandIn.Fill), then each component it references under itself the same way: its RectT is its own
        // RectTransform, a reference to a type an ancestor carries is that ancestor, a Button/Toggle gets an Image to tint.
        private static void Deep(Component c, HashSet<Component> seen)
        {
            if (!seen.Add(c))
            {
                return;
            }
            StandIn.Fill(c);
            foreach (Component child in Refs(c))
            {
                Selectable s = child as Selectable;
                if (s != null && s.targetGraphic == null)
                {
                    s.targetGraphic = s.GetComponent<Image>() ?? s.gameObject.AddComponent<Image>();
                }
                if (IsOwn(child.GetType()) && child.transform != c.transform && Under(child.transform, c.transform))
                {
                    Own(child);
                    Deep(child, seen);
                }
            }
        }

        private static void Own(Component c)
        {
            Walk(c, (owner, f, value) =>
            {
                if (value as UnityEngine.Object != null || !typeof(Component).IsAssignableFrom(f.FieldType))
                {
                    return;
                }
                if (f.Name == "RectT" && f.FieldType == typeof(RectTransform))
                {
                    f.SetValue(owner, c.transform);
                }
                else if (IsOwn(f.FieldType))
                {
                    for (Transform p = c.transform.parent; p != null; p = p.parent)
                    {
                        Component a = p.GetComponent(f.FieldType);
                        if (a != null)
                        {
                            f.SetValue(owner, a);
                            break;
                        }
                    }
                }
            });
        }

        private static List<Component> Refs(Component c)
        {
            List<Component> found = new List<Component>();
            Walk(c, (owner, f, value) =>
            {
                IEnumerable many = value is Component ? new object[] { value } : value as IList;
                if (many != null)
                {
                    foreach (object o in many)
                    {
                        if (o as Component != null)
                        {
                            found.Add((Component)o);
                        }
                    }
                }
            });
            return found;
        }

        private static bool Under(Transform t, Transform root)
        {
            for (; t != null; t = t.parent)
            {
                if (t == root)
                {
                    return true;
                }
            }
            return false;
        }

        private static bool IsOwn(Type t)
        {
            return t.Assembly != typeof(StandIn).Assembly && typeof(Component).IsAssignableFrom(t);
        }

        // Every inspector field of o's own classes and of its [Serializable] holders (not those the code sets: hidden or [Disabled]).
        private static void Walk(object o, Action<object, FieldInfo, object> visit, int depth = 0)
        {
            for (Type t = o.GetType(); t != null && t.Assembly != typeof(StandIn).Assembly && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false))
                        || f.IsDefined(typeof(HideInInspector), false) || (f.IsDefined(typeof(PropertyAttribute), true) && !f.IsDefined(typeof(TooltipAttribute), false)))
                    {
                        continue;
                    }
                    object value = f.GetValue(o);
                    visit(o, f, value);
                    if (value != null && depth < 5 && f.FieldType.IsClass && !(value is UnityEngine.Object) && !(value is string) && !(value is IEnumerable)
                        && f.FieldType.IsDefined(typeof(SerializableAttribute), false) && f.FieldType.Assembly != typeof(object).Assembly)
                    {
                        Walk(value, visit, depth + 1);
                    }
                }
            }
        }
    }
}
