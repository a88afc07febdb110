/*
 * Returns a color's display name: the enum identifier normally, or a fixed Chinese label when
 * CoreManager reports the Chinese version.
 */
using System;
using UnityEngine;
using MyLib;
using MyLib.Extends;
using DralaTix.Core;

namespace DralaTix.Game.ColorMadness
{
    public static class ColorEnumExt
    {
        public static string GetColorText(ColorEnum color)
        {
            if (!CoreManager.Inst.IsChineseVersion)
                return color.ToString();
            switch (color)
            {
                case ColorEnum.White: return "白色";
                case ColorEnum.Black: return "黑色";
                case ColorEnum.Blue: return "藍色";
                case ColorEnum.Purple: return "紫色";
                case ColorEnum.Red: return "紅色";
                case ColorEnum.Orange: return "橙色";
                case ColorEnum.Yellow: return "黃色";
                case ColorEnum.Green: return "綠色";
                case ColorEnum.Teal: return "水鴨色";
                // Reached only in the Chinese version, for a value with no case here, such as an
                // integer cast to ColorEnum outside its members.
                default: throw new ArgumentException("No other colors");
            }
        }
    }
}
