// Stand-in for Unity's UnityEngine.Component, Behaviour and MonoBehaviour (messages and coroutines run by the stand-in's frame loop).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject ownerObject;

        public GameObject gameObject
        {
            get { return ownerObject; }
        }

        public Transform transform
        {
            get { return ownerObject.transform; }
        }

        public override string name
        {
            get { return ownerObject.name; }
            set { ownerObject.name = value; }
        }

        public T GetComponent<T>()
        {
            return ownerObject.GetComponent<T>();
        }

        public Component GetComponent(Type type)
        {
            return ownerObject.GetComponent(type);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return ownerObject.GetComponentsInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return ownerObject.GetComponentsInChildren<T>(includeInactive);
        }

        public void GetComponentsInChildren<T>(List<T> results)
        {
            ownerObject.GetComponentsInChildren(results);
        }

        public T GetComponentInParent<T>()
        {
            return ownerObject.GetComponentInParent<T>();
        }

    }

    public class Behaviour : Component
    {
        internal bool enabledFlag = true;

        public bool enabled
        {
            get { return enabledFlag; }
            set
            {
                if (value == enabledFlag)
                {
                    return;
                }
                enabledFlag = value;
                if (this is MonoBehaviour behaviour)
                {
                    PlayerLoop.EnabledChanged(behaviour);
                }
            }
        }

        public bool isActiveAndEnabled
        {
            get { return enabledFlag && ownerObject != null && ownerObject.activeInHierarchy; }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        // Lifecycle bookkeeping of the frame loop.
        internal bool awoken;
        internal bool started;
        internal bool enableSent;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return CoroutineRunner.Start(this, routine);
        }

        public void StopAllCoroutines()
        {
            CoroutineRunner.StopAll(this);
        }
    }
}
