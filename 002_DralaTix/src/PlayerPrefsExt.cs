/*
 * Stores int, ulong and string arrays in PlayerPrefs as one delimited string. The setters join the
 * elements with a separator and drop the last one. The getters read the string back, split it, and
 * parse each part. An empty string stands for an empty array, and a missing key reads back the
 * same way.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class PlayerPrefsExt
{
    public static void SetIntArray(string key, params int[] ints)
    {
        // Writing the empty string keeps the Remove below from running on an empty builder.
        if (ints.Length == 0)
        {
            PlayerPrefs.SetString(key, string.Empty);
        }
        else
        {
            var strBuild = new System.Text.StringBuilder();
            foreach (var theInt in ints)
            {
                // E.g. {3, 7} builds "3,7,", and the trailing comma is removed to store "3,7".
                strBuild.Append(theInt + ",");
            }
            strBuild.Remove(strBuild.Length - 1, 1);

            PlayerPrefs.SetString(key, strBuild.ToString());
        }
    }
    public static int[] GetIntArray(string key)
    {
        var str = PlayerPrefs.GetString(key, string.Empty);
        // A missing key and a stored empty array both return a zero-length array.
        if (str == string.Empty)
        {
            return new int[0];
        }
        else
        {
            var strings = str.Split(',');
            var intList = new List<int>();
            foreach (var theString in strings)
            {
                // int.Parse throws FormatException if any stored part is not an integer.
                intList.Add(int.Parse(theString));
            }

            return intList.ToArray();
        }
    }

    public static void SetULongArray(string key, params ulong[] ulongs)
    {
        if (ulongs.Length == 0)
        {
            PlayerPrefs.SetString(key, string.Empty);
        }
        else
        {
            var strBuild = new System.Text.StringBuilder();
            foreach (var theULong in ulongs)
            {
                strBuild.Append(theULong + ",");
            }
            strBuild.Remove(strBuild.Length - 1, 1);

            PlayerPrefs.SetString(key, strBuild.ToString());
        }
    }
    public static ulong[] GetULongArray(string key)
    {
        var str = PlayerPrefs.GetString(key, string.Empty);
        if (str == string.Empty)
        {
            return new ulong[0];
        }
        else
        {
            var strings = str.Split(',');
            var ulongList = new List<ulong>();
            foreach (var theString in strings)
            {
                ulongList.Add(ulong.Parse(theString));
            }

            return ulongList.ToArray();
        }
    }

    /// <summary>
    /// The split character must not appear inside an element, since GetStringArray splits on every
    /// occurrence of it.
    /// </summary>
    public static void SetStringArray(string key, char splitChar, params string[] strings)
    {
        if (strings.Length == 0)
        {
            PlayerPrefs.SetString(key, string.Empty);
        }
        else
        {
            var strBuild = new System.Text.StringBuilder();
            foreach (var theString in strings)
            {
                strBuild.Append(theString + splitChar);
            }
            // A single empty-string element is stored as an empty string, so it reads back as an
            // empty array.
            strBuild.Remove(strBuild.Length - 1, 1);

            PlayerPrefs.SetString(key, strBuild.ToString());
        }
    }
    public static string[] GetStringArray(string key, char splitChar)
    {
        var str = PlayerPrefs.GetString(key, string.Empty);
        if (str == string.Empty)
        {
            return new string[0];
        }
        else
        {
            return str.Split(splitChar);
        }
    }
}
