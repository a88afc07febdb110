// Stand-in for Unity's UnityEngine.Object (fake-null after Destroy, deferred Destroy, Instantiate as a deep clone).
using System;

namespace UnityEngine
{
    public class Object
    {
        private static int nextInstanceId = 1;

        private readonly int instanceId = nextInstanceId++;
        private string objectName = "";
        internal bool isDestroyed;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        public int GetInstanceID()
        {
            return instanceId;
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        /// <summary>
        /// A non-Object argument counts as null here, so a destroyed object equals it; Unity
        /// returns false then.
        /// </summary>
        public override bool Equals(object other)
        {
            return this == other as Object;
        }

        public override int GetHashCode()
        {
            return instanceId;
        }

        // A destroyed object compares equal to null, as in Unity.
        public static bool operator ==(Object x, Object y)
        {
            bool xNull = ReferenceEquals(x, null) || x.isDestroyed;
            bool yNull = ReferenceEquals(y, null) || y.isDestroyed;
            if (xNull || yNull)
            {
                return xNull && yNull;
            }
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        // Takes effect at the end of the current frame.
        public static void Destroy(Object obj)
        {
            if (obj == null)
            {
                return;
            }
            PlayerLoop.QueueDestroy(obj);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (obj == null)
            {
                return;
            }
            PlayerLoop.DestroyNow(obj);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Cloner.Instantiate(original);
        }
    }
}
