/*
 * Connects stored player stats with a game session. StartGame reads the stored rank score, high
 * score, last level played and highest level reached into OrgScore, then starts GameMGR, which
 * reads them. SubmitGameScore builds a GameScore from the final score, records the updated level
 * progress in its BlobValues, and hands it to the base class.
 */
using DralaTix.Core;
using DralaTix.GameMisc;
using DralaTix.GameStats;
using DralaTix.Misc;
using BrainPacket;
using BrainPacket.Mid;
using UnityEngine;

namespace DralaTix.Game.DonutPacker
{
    public class HeadManager : BaseHeadManager
    {
        public GameManager GameMGR;

        #region structure class
        /// <summary>
        /// A snapshot of the stats taken at the start of the session. The constructor takes the
        /// last level played before the highest level reached, which is the reverse of the field
        /// order.
        /// </summary>
        public class GameStatScore
        {
            public IntSecure RankScore;
            public IntSecure Highscore;
            public IntSecure MaxLevelReached;
            public IntSecure LastLevelPlayed;
            public GameStatScore(int rankScore, int highscore, int lastLevelPlayed, int maxLevelReached)
            {
                RankScore = rankScore;
                Highscore = highscore;
                LastLevelPlayed = lastLevelPlayed;
                MaxLevelReached = maxLevelReached;
            }
        }
        #endregion

        public GameStatScore OrgScore;

        #region in game
        protected override void StartGame()
        {
            // The cast throws InvalidCastException if the stored entry is of another type.
            var gameStat = (GameStats.DonutPacker)CoreManager.Inst.GameStatMGR.GameStats[GameEnum.DonutPacker];
            var customData = gameStat.CustomGameData;
            OrgScore = new GameStatScore((int)gameStat.Rankscore, gameStat.Highscore.Score,
                customData["LastLevelPlayed"], customData["MaxLevelReached"]);
            GameMGR.StartGame();
        }

        public override void SubmitGameScore()
        {
            GameScore = new GameScore(50, GameStats.DonutPacker.CreateCustomValuesDic());
            GameScore.Score = GameMGR.Score;

            if (GameMGR.DidUnlockNextLevel())
            {
                // Did unlock next level, check which Level user played last
                GameScore.BlobValues["MaxLevelReached"] = Mathf.Max((int)GameMGR.Level + 1, (int)OrgScore.MaxLevelReached);
                // With a stored max of 2, unlocking at level 2 saves a last level played of 3 and
                // a max of 3. Unlocking at level 1 with max 2 saves a last level played of 1.
                if (GameMGR.Level == (int)OrgScore.MaxLevelReached)
                {
                    // Played the highest reached level: move on to the next one
                    GameScore.BlobValues["LastLevelPlayed"] = (int)GameMGR.Level + 1;
                }
                else
                {
                    // Not play the highest level
                    GameScore.BlobValues["LastLevelPlayed"] = (int)GameMGR.Level;
                }
            }
            else
            {
                // Without an unlock, the highest level is kept as it was and the level just played
                // is remembered.
                GameScore.BlobValues["MaxLevelReached"] = (int)OrgScore.MaxLevelReached;
                GameScore.BlobValues["LastLevelPlayed"] = (int)GameMGR.Level;
            }

            // Called last, after the score and both blob values are set on GameScore.
            base.SubmitGameScore();
        }
        #endregion
    }
}
