/*
 * A UnityEvent with a GameObject argument, serializable for the inspector.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

namespace DralaTix.UnityEventExtend
{
    [Serializable]
    public class UnityEventGameObj : UnityEvent<GameObject>
    {
    }
}
