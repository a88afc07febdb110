/*
 * Holds the saved SpinBoard stats read at start: rank score, highscore, and the last and highest
 * level played, each stored as IntSecure.
 */
using UnityEngine;
using BrainPacket.Mid;
using DralaTix.Misc;
using DralaTix.GameStats;
using DralaTix.Core;

namespace DralaTix.Game.SpinBoard {
    public class GameStatScore {
        public IntSecure RankScore, Highscore;
        public IntSecure MaxLevelReached;
        public IntSecure LastLevelPlayed;

        public GameStatScore(int rankScore, int highscore, int lastLevelPlayed, int maxLevelReached) {
            RankScore = rankScore;
            Highscore = highscore;

            LastLevelPlayed = lastLevelPlayed;
            MaxLevelReached = maxLevelReached;
        }
    }
}
