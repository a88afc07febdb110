/*
 * Maps game, gender and category enums to fixed Traditional Chinese display strings through switch
 * statements. Each method covers a fixed list of values, and any enum member without a case here
 * makes the call throw ArgumentException. GetGameName is an extension on GameEnum, while the other
 * two are called as plain static methods.
 */
using System;
using BrainPacket.Mid;

namespace DralaTix.Misc
{
    /// <summary>
    /// The Traditional-Chinese names the Chinese version shows.
    /// </summary>
    public static class ChineseMisc
    {
        /// <summary>
        /// Covers the twenty-two listed games and returns each string as written, with no lookup
        /// table or culture check.
        /// </summary>
        public static string GetGameName(this GameEnum gameEnum)
        {
            switch (gameEnum)
            {
                case GameEnum.UniqueSearch:   return "獨特搜索";
                case GameEnum.ColorMatch:     return "顏色配對";
                case GameEnum.PointOrMove:    return "指向或移動";
                case GameEnum.MemoryGrid:     return "記憶方格";
                case GameEnum.MemoryGridFlag: return "記憶旗幟";
                case GameEnum.AlphabetSort:   return "字母排序";
                case GameEnum.ArrowPointer:   return "箭頭指向";
                case GameEnum.Moonlight:      return "月光";
                case GameEnum.DonutPacker:    return "甜甜圈打包";
                case GameEnum.CubeMapper:     return "立方體映射";
                case GameEnum.RouteTracker:   return "路線追蹤";
                case GameEnum.CoinTrade:      return "硬幣交易";
                case GameEnum.ColorBox:       return "顏色盒子";
                case GameEnum.LogicStep:      return "邏輯階梯";
                case GameEnum.WeightScaler:   return "重量天平";
                case GameEnum.MathUp:         return "數學提升";
                case GameEnum.MissingMatch:   return "缺失配對";
                case GameEnum.EvenAndVowel:   return "偶數和元音";
                case GameEnum.QuickPair:      return "快速配對";
                case GameEnum.ShapeProcess:   return "形狀處理";
                case GameEnum.SpatialProcess: return "空間處理";
                case GameEnum.SpinBoard:      return "旋轉板";
                // Reached by any GameEnum value not listed above, including an out-of-range
                // integer cast to the enum.
                default:
                    throw new ArgumentException("No other games");
            }
        }

        public static string GetGenderString(Gender gender)
        {
            switch (gender)
            {
                // Both returns the Male string followed by the Female string.
                case Gender.Both:   return "男女";
                case Gender.Male:   return "男";
                case Gender.Female: return "女";
                default:
                    throw new ArgumentException("No other genders");
            }
        }

        /// <summary>
        /// Gives one label for each of the eight listed categories; any other value throws.
        /// </summary>
        public static string GetCategoryName(GameCategory gameCategory)
        {
            switch (gameCategory)
            {
                case GameCategory.Flexibility:    return "靈活性";
                case GameCategory.Language:       return "語言";
                case GameCategory.Math:           return "數學";
                case GameCategory.Memory:         return "記憶力";
                case GameCategory.Vision:         return "視覺";
                case GameCategory.Orientation:    return "方向";
                case GameCategory.Speed:          return "速度";
                case GameCategory.ProblemSolving: return "解決問題";
                default:
                    throw new ArgumentException("No other categories");
            }
        }
    }
}
