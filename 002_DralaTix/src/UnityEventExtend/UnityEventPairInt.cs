/*
 * A UnityEvent with two int arguments, serializable for the inspector.
 */
using System;
using UnityEngine.Events;

namespace DralaTix.UnityEventExtend
{
    [Serializable]
    public class UnityEventPairInt : UnityEvent<int, int>
    {
    }
}
