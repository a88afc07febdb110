/*
 * Holds a float with its raw bits XORed against a random key picked for each instance, so the
 * plain value is not stored as is. Conversions both ways are implicit, and every assignment from a
 * float builds a new key. Reading XORs the key back and restores the exact original bits.
 */
using System;

namespace DralaTix.Misc
{
    /// <summary>
    /// Secure float to prevent hacking: the bits of the value are kept xor a random key.
    /// </summary>
    [Serializable]
    public struct FloatSecure
    {
        private static readonly Random keyRandom = new Random();

        private int secured;
        private int key;

        public FloatSecure(float value)
        {
            key = keyRandom.Next(int.MinValue, int.MaxValue);
            secured = BitConverter.SingleToInt32Bits(value) ^ key;
        }

        private float Value
        {
            get { return BitConverter.Int32BitsToSingle(secured ^ key); }
        }

        public static implicit operator float(FloatSecure floatSecure)
        {
            return floatSecure.Value;
        }

        public static implicit operator FloatSecure(float value)
        {
            return new FloatSecure(value);
        }

        public override string ToString()
        {
            return Value.ToString();
        }
    }
}
