namespace MyLib.Extends
{
    public static class CharExt
    {
        /// <summary>
        /// True for the vowels A, E, I, O, U (either case).
        /// </summary>
        public static bool IsCharVowel(this char c)
        {
            return "AEIOU".IndexOf(char.ToUpperInvariant(c)) >= 0;
        }
    }
}
