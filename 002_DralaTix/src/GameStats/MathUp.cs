/*
 * Stats record for the MathUp game whose custom data holds LastLevelPlayed and MaxLevelReached,
 * both starting at 1.
 */
using System.Collections.Generic;
using DralaTix.GameStats;
using BrainPacket.Mid;

namespace DralaTix.GameStats
{
    public class MathUp : BaseGame
    {
        public MathUp(string id) : base(GameEnum.MathUp, id)
        {
            CustomGameData = CreateCustomValuesDic();
        }

        /// <summary>
        /// HeadManager also uses this to build the blob values of a submitted score, so both sides
        /// share the same keys.
        /// </summary>
        public static Dictionary<string, int> CreateCustomValuesDic()
        {
            var customValues = new Dictionary<string, int>();
            customValues.Add("LastLevelPlayed", 1);
            customValues.Add("MaxLevelReached", 1);
            return customValues;
        }
    }
}
