// Stand-in for Unity's UnityEngine.Transform (hierarchy, sibling order, local/world position, rotation, scale).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space
    {
        World = 0,
        Self = 1
    }

    /// <summary>
    /// Unity's Transform can also be walked with foreach over its children, and it has Translate,
    /// LookAt, forward, up, right and matrix members. This stub has none of these.
    /// </summary>
    public class Transform : Component
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();
        private Vector3 localPos;
        internal Quaternion localRot = Quaternion.identity;
        internal Vector3 localScl = new Vector3(1f, 1f, 1f);

        internal Transform()
        {
        }

        public Transform parent
        {
            get { return parentT; }
            set { SetParent(value, true); }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            // An index out of range throws the list's ArgumentOutOfRangeException here. Unity
            // throws a UnityException saying the child is out of bounds.
            return children[index];
        }

        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                Transform next = null;
                foreach (Transform child in t.children)
                {
                    if (child.gameObject.name == part)
                    {
                        next = child;
                        break;
                    }
                }
                if (next == null)
                {
                    return null;
                }
                t = next;
            }
            return t;
        }

        public Vector3 localPosition
        {
            get { return GetLocalPosition(); }
            set { SetLocalPosition(value); }
        }

        public Vector3 localScale
        {
            get { return localScl; }
            set { localScl = value; }
        }

        public Quaternion localRotation
        {
            get { return localRot; }
            set { localRot = value; }
        }

        public Quaternion rotation
        {
            get { return parentT == null ? localRot : Quaternion.Multiply(parentT.rotation, localRot); }
            set { localRot = parentT == null ? value : Quaternion.Multiply(Quaternion.Inverse(parentT.rotation), value); }
        }

        public Vector3 localEulerAngles
        {
            get { return localRot.eulerAngles; }
            set { localRot = Quaternion.Euler(value.x, value.y, value.z); }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value.x, value.y, value.z); }
        }

        public Vector3 position
        {
            get { return parentT == null ? localPosition : parentT.TransformPoint(localPosition); }
            set { localPosition = parentT == null ? value : parentT.InverseTransformPoint(value); }
        }

        public Vector3 lossyScale
        {
            get
            {
                // Scales multiply axis by axis, without regard to rotation. Unity's lossyScale
                // takes a rotated parent into account, so under a rotated parent it can differ
                // from this product.
                Vector3 s = localScl;
                if (parentT != null)
                {
                    Vector3 p = parentT.lossyScale;
                    s = new Vector3(s.x * p.x, s.y * p.y, s.z * p.z);
                }
                return s;
            }
        }

        public void Rotate(Vector3 eulers)
        {
            Rotate(eulers.x, eulers.y, eulers.z, Space.Self);
        }

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            Rotate(xAngle, yAngle, zAngle, Space.Self);
        }

        public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo)
        {
            Quaternion turn = Quaternion.Euler(xAngle, yAngle, zAngle);
            if (relativeTo == Space.Self)
            {
                localRot = Quaternion.Multiply(localRot, turn);
            }
            else
            {
                rotation = Quaternion.Multiply(turn, rotation);
            }
        }

        // Local point -> world point.
        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 scaled = new Vector3(p.x * localScl.x, p.y * localScl.y, p.z * localScl.z);
            Vector3 inParent = Quaternion.Rotate(localRot, scaled) + localPosition;
            return parentT == null ? inParent : parentT.TransformPoint(inParent);
        }

        // World point -> local point.
        public Vector3 InverseTransformPoint(Vector3 w)
        {
            Vector3 inParent = parentT == null ? w : parentT.InverseTransformPoint(w);
            Vector3 unrotated = Quaternion.Rotate(Quaternion.Inverse(localRot), inParent - localPosition);
            return new Vector3(Div(unrotated.x, localScl.x), Div(unrotated.y, localScl.y), Div(unrotated.z, localScl.z));
        }

        private static float Div(float a, float b)
        {
            return b == 0f ? 0f : a / b;
        }

        public void SetParent(Transform p)
        {
            SetParent(p, true);
        }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, parentT) || ReferenceEquals(p, this))
            {
                return;
            }
            for (Transform up = p; up != null; up = up.parentT)
            {
                if (ReferenceEquals(up, this))
                {
                    Debug.LogError("SetParent: the new parent is a child of " + name);
                    return;
                }
            }
            bool wasActive = gameObject.activeInHierarchy;
            Vector3 worldPos = position;
            Quaternion worldRot = rotation;
            Vector3 worldScale = lossyScale;

            Transform oldParent = parentT;
            Detach();
            parentT = p;
            if (p == null)
            {
                PlayerLoop.roots.Add(this);
            }
            else
            {
                p.children.Add(this);
            }

            if (worldPositionStays)
            {
                rotation = worldRot;
                Vector3 ps = p == null ? new Vector3(1f, 1f, 1f) : p.lossyScale;
                localScl = new Vector3(Div(worldScale.x, ps.x), Div(worldScale.y, ps.y), Div(worldScale.z, ps.z));
                position = worldPos;
            }
            HierarchyChanged(oldParent);
            if (wasActive != gameObject.activeInHierarchy)
            {
                PlayerLoop.ActiveChanged(gameObject, !wasActive);
            }
        }

        // Removes this transform from its parent's children or from the scene roots.
        internal void Detach()
        {
            if (parentT != null)
            {
                parentT.children.Remove(this);
            }
            else
            {
                PlayerLoop.roots.Remove(this);
            }
        }

        private void HierarchyChanged(Transform oldParent)
        {
            if (oldParent != null)
            {
                LayoutPass.MarkDirty(oldParent);
            }
            LayoutPass.MarkParentDirty(this);
            CheckSize();
        }

        private List<Transform> Siblings
        {
            get { return parentT != null ? parentT.children : PlayerLoop.roots; }
        }

        public int GetSiblingIndex()
        {
            return Siblings.IndexOf(this);
        }

        public void SetSiblingIndex(int index)
        {
            List<Transform> siblings = Siblings;
            siblings.Remove(this);
            if (index < 0)
            {
                index = 0;
            }
            if (index > siblings.Count)
            {
                index = siblings.Count;
            }
            siblings.Insert(index, this);
            LayoutPass.MarkParentDirty(this);
        }

        public void SetAsFirstSibling()
        {
            SetSiblingIndex(0);
        }

        public void SetAsLastSibling()
        {
            SetSiblingIndex(int.MaxValue);
        }

        internal virtual Vector3 GetLocalPosition()
        {
            return localPos;
        }

        internal virtual void SetLocalPosition(Vector3 value)
        {
            localPos = value;
        }

        // RectTransform overrides this: a size change is sent as OnRectTransformDimensionsChange.
        internal virtual void CheckSize()
        {
            foreach (Transform child in children.ToArray())
            {
                child.CheckSize();
            }
        }

        // AddComponent<RectTransform>() on an object with a plain Transform: the RectTransform takes its place.
        internal void ReplaceBy(RectTransform replacement)
        {
            replacement.ownerObject = ownerObject;
            replacement.parentT = parentT;
            List<Transform> siblings = Siblings;
            int index = siblings.IndexOf(this);
            if (index >= 0)
            {
                siblings[index] = replacement;
            }
            foreach (Transform child in children)
            {
                child.parentT = replacement;
                replacement.children.Add(child);
            }
            children.Clear();
            replacement.localRot = localRot;
            replacement.localScl = localScl;
            ownerObject.components[0] = replacement;
            replacement.localPosition = localPos;
            replacement.CheckSize();
            isDestroyed = true;
        }
    }
}
