using System;

namespace DralaTix.Misc
{
    /// <summary>
    /// Secure int to prevent hacking: the value never stands plain in memory, it is kept xor a random key.
    /// </summary>
    [Serializable]
    public struct IntSecure
    {
        private static readonly Random keyRandom = new Random();

        private int secured;
        private int key;

        public IntSecure(int value)
        {
            key = keyRandom.Next(int.MinValue, int.MaxValue);
            secured = value ^ key;
        }

        private int Value
        {
            get { return secured ^ key; }
        }

        public static implicit operator int(IntSecure intSecure)
        {
            return intSecure.Value;
        }

        public static implicit operator IntSecure(int value)
        {
            return new IntSecure(value);
        }

        public override string ToString()
        {
            return Value.ToString();
        }
    }
}
