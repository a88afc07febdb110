/*
 * A UnityEvent with a MoveDirection argument, serializable for the inspector.
 */
using System;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace DralaTix.UnityEventExtend
{
    [Serializable]
    public class UnityEventMoveDirection : UnityEvent<MoveDirection>
    {
    }
}
