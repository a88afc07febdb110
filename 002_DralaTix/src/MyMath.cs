/*
 * Static helpers for rounding, random picks and list handling, built on Mathf and on
 * UnityEngine.Random, which the alias puts in place of System.Random.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

namespace DralaTix
{
    public static class MyMath
    {
        /// <summary>
        /// The nearest multiple of roundTo.
        /// </summary>
        public static int Round(float value, int roundTo)
        {
            // Example: Round(17f, 5) computes 17 / 5 = 3.4, rounds it to 3, then multiplies by 5
            // to give 15.
            return Mathf.RoundToInt(value / roundTo) * roundTo;
        }

        /// <summary>
        /// A random index among the values of the enum.
        /// </summary>
        public static int RandomEnumIndex(Type enumType)
        {
            // The int overload of Random.Range excludes its upper bound, so the result is an index
            // from 0 to the count minus one, not an enum value.
            return Random.Range(0, Enum.GetValues(enumType).Length);
        }

        /// <summary>
        /// Splits totalCount by the percents (0..1, summing to 1); the counts sum to totalCount.
        /// </summary>
        public static int[] GetValueCountByPercent(int totalCount, float[] percents)
        {
            int[] counts = new int[percents.Length];
            float[] remainders = new float[percents.Length];
            int countLeft = totalCount;
            for (int i = 0; i < percents.Length; i++)
            {
                float exact = totalCount * percents[i];
                // Example: splitting 10 by 0.25, 0.25 and 0.5 floors to 2, 2 and 5 with remainders
                // 0.5, 0.5 and 0, leaving one count over.
                counts[i] = Mathf.FloorToInt(exact);
                remainders[i] = exact - counts[i];
                countLeft -= counts[i];
            }
            // the counts left go to the largest remainders
            for (; countLeft > 0; countLeft--)
            {
                int maxIndex = 0;
                for (int i = 1; i < remainders.Length; i++)
                {
                    // The strict greater-than keeps the earliest index on a tie, so in the example
                    // the leftover goes to index 0, giving 3, 2 and 5.
                    if (remainders[i] > remainders[maxIndex]) maxIndex = i;
                }
                counts[maxIndex]++;
                // Marks the remainder as used, so no index gets more than one extra count.
                remainders[maxIndex] = -1f;
            }
            return counts;
        }

        public static void SwitchValues<T>(ref T valueA, ref T valueB)
        {
            T temp = valueA;
            valueA = valueB;
            valueB = temp;
        }

        public static void ShuffleList<T>(this List<T> list)
        {
            // Fisher–Yates shuffle: each position from the end swaps with a random index at or
            // below it, and the +1 makes that upper bound inclusive.
            for (int i = list.Count - 1; i > 0; i--)
            {
                int j = Random.Range(0, i + 1);
                T temp = list[i];
                list[i] = list[j];
                list[j] = temp;
            }
        }

        public static T GetAndRemoveRandomItemFromList<T>(this List<T> list)
        {
            // On an empty list the index lookup throws; otherwise the item is removed from the
            // list and returned.
            int index = Random.Range(0, list.Count);
            T item = list[index];
            list.RemoveAt(index);
            return item;
        }
    }
}
