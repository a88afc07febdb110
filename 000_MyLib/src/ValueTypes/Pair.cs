/*
 * A serializable struct holding two public values of the same type.
 */
using System;

namespace MyLib.ValueTypes
{
    [Serializable]
    public struct Pair<T>
    {
        public T ValueA;
        public T ValueB;
    }
}
