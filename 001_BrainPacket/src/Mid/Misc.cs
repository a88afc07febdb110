/*
 * Holds shared game constants and lookups. Two helpers convert between strings and bytes one
 * character per byte. Two extension methods on GameEnum map each game to its category and its
 * maximum score. Both lookups throw ArgumentException for any value without a case, so a new
 * GameEnum member needs a case in each switch.
 */
using System;

namespace BrainPacket.Mid
{
    public static class Misc
    {
        /// <summary>
        /// Multiplier applied to every per-game maximum, for example CubeMapper gives 50 * 300 =
        /// 15000.
        /// </summary>
        public const int ScoreRound = 50;

        public const int AccountNameMaxLength = 20;

        public const int HashMaxLength = 64;

        /// <summary>
        /// Casts each UTF-16 char to byte, keeping only its low 8 bits, so the output length always
        /// equals str.Length, and GetString restores the text only when every char is in the range
        /// 0 to 255.
        /// </summary>
        public static byte[] GetBytes(string str)
        {
            byte[] bytes = new byte[str.Length];
            for (int i = 0; i < str.Length; i++)
                bytes[i] = (byte)str[i];
            return bytes;
        }

        /// <summary>
        /// Inverse of GetBytes: each byte becomes the char with the same code, 0 to 255.
        /// </summary>
        public static string GetString(byte[] bytes)
        {
            char[] chars = new char[bytes.Length];
            for (int i = 0; i < bytes.Length; i++)
                chars[i] = (char)bytes[i];
            return new string(chars);
        }

        /// <summary>
        /// Several games share a category through stacked case labels; any value with no case, such
        /// as the number 1 cast to GameEnum, reaches the default and throws.
        /// </summary>
        public static GameCategory GetGameCategoryByGame(this GameEnum gameEnum)
        {
            switch (gameEnum)
            {
                case GameEnum.ColorMatch:
                case GameEnum.PointOrMove:
                case GameEnum.ArrowPointer:
                case GameEnum.CoinTrade:
                case GameEnum.EvenAndVowel:
                    return GameCategory.Flexibility;
                case GameEnum.AlphabetSort:
                    return GameCategory.Language;
                case GameEnum.LogicStep:
                case GameEnum.MathUp:
                    return GameCategory.Math;
                case GameEnum.MemoryGrid:
                case GameEnum.MemoryGridFlag:
                case GameEnum.Moonlight:
                case GameEnum.ColorBox:
                    return GameCategory.Memory;
                case GameEnum.DonutPacker:
                case GameEnum.CubeMapper:
                case GameEnum.SpinBoard:
                    return GameCategory.Orientation;
                case GameEnum.WeightScaler:
                    return GameCategory.ProblemSolving;
                case GameEnum.RouteTracker:
                case GameEnum.ShapeProcess:
                case GameEnum.SpatialProcess:
                    return GameCategory.Speed;
                case GameEnum.UniqueSearch:
                case GameEnum.MissingMatch:
                case GameEnum.QuickPair:
                    return GameCategory.Vision;
                default:
                    throw new ArgumentException("No other games");
            }
        }

        /// <summary>
        /// Returns max score by the game
        /// </summary>
        public static int GetMaxScoreByGame(this GameEnum gameEnum)
        {
            // Results stay well inside int range; the largest, CoinTrade, is 50 * 44000 =
            // 2,200,000 and the smallest, WeightScaler, is 50 * 114 = 5700.
            switch (gameEnum)
            {
                case GameEnum.UniqueSearch: return ScoreRound * 12000;
                case GameEnum.ColorMatch: return ScoreRound * 6000;
                case GameEnum.PointOrMove: return ScoreRound * 4800;
                case GameEnum.MemoryGrid: return ScoreRound * 432;
                case GameEnum.MemoryGridFlag: return ScoreRound * 500;
                case GameEnum.AlphabetSort: return ScoreRound * 4000;
                case GameEnum.ArrowPointer: return ScoreRound * 4000;
                case GameEnum.Moonlight: return ScoreRound * 840;
                case GameEnum.DonutPacker: return ScoreRound * 3000;
                case GameEnum.CubeMapper: return ScoreRound * 300;
                case GameEnum.RouteTracker: return ScoreRound * 2000;
                case GameEnum.CoinTrade: return ScoreRound * 44000;
                case GameEnum.ColorBox: return ScoreRound * 12000;
                case GameEnum.LogicStep: return ScoreRound * 1440;
                case GameEnum.WeightScaler: return ScoreRound * 114;
                case GameEnum.MathUp: return ScoreRound * 4000;
                case GameEnum.MissingMatch: return ScoreRound * 640;
                case GameEnum.EvenAndVowel: return ScoreRound * 4000;
                case GameEnum.QuickPair: return ScoreRound * 80;
                case GameEnum.ShapeProcess: return ScoreRound * 5000;
                case GameEnum.SpatialProcess: return ScoreRound * 5000;
                case GameEnum.SpinBoard: return ScoreRound * 400;
                default: throw new ArgumentException("No other game");
            }
        }
    }

    /// <summary>
    /// All is 0, so it is the default value of this enum.
    /// </summary>
    public enum AgeGroupEnum
    {
        All, Oldest, Range
    }

    /// <summary>
    /// Numbering starts at 1, so default(GameCategory), which is 0, names no member and is never
    /// returned by GetGameCategoryByGame.
    /// </summary>
    public enum GameCategory
    {
        Flexibility = 1,    // 유연성
        Language, // 언어
		Math, // 수학
		Memory, // 기억력
		Vision, // 시력
		Orientation, // 방향
		Speed, // 속도
		ProblemSolving // 문제해결
	}

    /// <summary>
    /// Explicit values leave the numbers 1, 9, 12, 13 and 17 without a member; such values hit the
    /// default branch of both switches in Misc.
    /// </summary>
    public enum GameEnum
    {
        UniqueSearch = 0,
        ColorMatch = 2,
        PointOrMove,
        MemoryGrid,
        MemoryGridFlag,
        AlphabetSort,
        ArrowPointer,
        Moonlight,
        DonutPacker = 10,
        CubeMapper,
        RouteTracker = 14,
        CoinTrade,
        ColorBox,
        LogicStep = 18,
        WeightScaler,
        MathUp,
        MissingMatch,
        EvenAndVowel,
        QuickPair,
        ShapeProcess,
        SpatialProcess,
        SpinBoard,
    }

    /// <summary>
    /// Both is 0, so it is the default value of this enum.
    /// </summary>
    public enum Gender
    {
        Both, Male, Female
    }
}
