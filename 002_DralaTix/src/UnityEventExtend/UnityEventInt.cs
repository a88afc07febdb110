/*
 * A UnityEvent with one int argument, serializable for the inspector.
 */
using System;
using UnityEngine.Events;

namespace DralaTix.UnityEventExtend
{
    [Serializable]
    public class UnityEventInt : UnityEvent<int>
    {
    }
}
