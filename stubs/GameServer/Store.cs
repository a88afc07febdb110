// Stand-in for the DralaTix game server (not the real one): the kept accounts and what is computed over them
// (percentile ranks, GenderAgeGroup filters, rankscore distributions, medians, category ranks).
using System;
using System.Collections.Generic;
using System.Linq;
using BrainPacket.Mid;
using BrainPacket.ToClient.TotalCategory;
using BrainPacket.ValueTypes;
using MyLib.ValueTypes;

namespace GameServer
{
    public sealed class Store
    {
        public readonly Dictionary<ulong, Account> Accounts = new Dictionary<ulong, Account>();

        public Account Find(ulong id)
        {
            Account account;
            return Accounts.TryGetValue(id, out account) ? account : null;
        }

        public Account FindByName(string name)
        {
            return Accounts.Values.FirstOrDefault(account => account.Name != null && account.Name == name);
        }

        /// <summary>An ID for a Login2 account, far above Facebook's IDs, since both kinds share the game endpoints.</summary>
        public ulong NewID()
        {
            ulong id = 9000000000000000000UL + (ulong)Accounts.Count;
            while (Accounts.ContainsKey(id))
                id++;
            return id;
        }

        public static GameEnum CheckGame(GameEnum gameEnum)
        {
            if (!Enum.IsDefined(typeof(GameEnum), gameEnum))
                throw new ArgumentException("No game " + (int)gameEnum);
            return gameEnum;
        }

        /// <summary>The kept rankscores of a game, of the accounts that pass the filter.</summary>
        public List<int> Rankscores(GameEnum gameEnum, Func<Account, bool> filter)
        {
            return Accounts.Values.Where(account => account.Games.ContainsKey(gameEnum) && filter(account))
                .Select(account => account.Games[gameEnum].Rankscore).ToList();
        }

        /// <summary>Percentage (0..100) of the game's players whose rankscore is lower than the given one.</summary>
        public byte PercentileRank(GameEnum gameEnum, int rankscore)
        {
            List<int> rankscores = Rankscores(CheckGame(gameEnum), account => true);
            return rankscores.Count == 0 ? (byte)0 : (byte)(100 * rankscores.Count(other => other < rankscore) / rankscores.Count);
        }

        /// <summary>Whether the account is in the group: its gender, and its age today from its birthday.</summary>
        public static bool InGroup(Account account, GenderAgeGroup group)
        {
            if (group.Gender != Gender.Both && account.IsMale != (group.Gender == Gender.Male))
                return false;
            int birthday = DayNumber(account.Birthday);
            switch (group.AgeGroupEnum)
            {
                case AgeGroupEnum.All:
                    return true;
                case AgeGroupEnum.Oldest:
                    return birthday <= DayNumber(Date.GetDateTimeAgeStart(GenderAgeGroup.MaxPossibleAge + 1));
                case AgeGroupEnum.Range:
                    return birthday >= DayNumber(Date.GetDateTimeAgeEnd(group.ToAge)) && birthday <= DayNumber(Date.GetDateTimeAgeStart(group.FromAge));
                default:
                    throw new ArgumentException("No AgeGroupEnum " + group.AgeGroupEnum);
            }
        }

        private static int DayNumber(Date date)
        {
            return date.Year * 10000 + date.Month * 100 + date.Day;
        }

        /// <summary>
        /// The rankscore distribution the client draws as (score, player count) points: the scores 0, step, 2*step, ...
        /// up to the highest rankscore (at most 11 points, step a multiple of ScoreRound), each counting the players
        /// whose rankscore is nearest to it. Null when nobody in the group has played.
        /// </summary>
        public static void Distribution(List<int> rankscores, out int[] scores, out int[] playerCount)
        {
            scores = null;
            playerCount = null;
            if (rankscores.Count == 0)
                return;
            int max = rankscores.Max();
            int step = Misc.ScoreRound * Math.Max(1, (int)Math.Ceiling(max / (10.0 * Misc.ScoreRound)));
            int last = Math.Max(1, (int)Math.Ceiling(max / (double)step));
            scores = new int[last + 1];
            playerCount = new int[last + 1];
            for (int i = 0; i <= last; i++)
                scores[i] = i * step;
            foreach (int rankscore in rankscores)
                playerCount[(int)Math.Round(rankscore / (double)step, MidpointRounding.AwayFromZero)]++;
        }

        public static int Median(List<int> values)
        {
            if (values.Count == 0)
                return 0;
            List<int> sorted = values.OrderBy(value => value).ToList();
            int middle = sorted.Count / 2;
            return sorted.Count % 2 == 1 ? sorted[middle] : (sorted[middle - 1] + sorted[middle]) / 2;
        }

        /// <summary>
        /// Per GameCategory: the mean of the percentile ranks of the given rankscores of its games (a rankscore of 0
        /// is a game not played), and the number of accounts that have played a game of it; Total over all games.
        /// </summary>
        public GetPercentileRanks CategoryRanks(IDictionary<GameEnum, int> rankscores)
        {
            var byCategory = new Dictionary<GameCategory, GetPercentileRanks._Item>();
            var allRanks = new List<int>();
            foreach (GameCategory category in Enum.GetValues(typeof(GameCategory)))
            {
                List<int> ranks = rankscores.Where(pair => pair.Value > 0 && Misc.GetGameCategoryByGame(CheckGame(pair.Key)) == category)
                    .Select(pair => (int)PercentileRank(pair.Key, pair.Value)).ToList();
                allRanks.AddRange(ranks);
                int players = Accounts.Values.Count(account => account.Games.Keys.Any(game => Misc.GetGameCategoryByGame(game) == category));
                byCategory.Add(category, new GetPercentileRanks._Item(Mean(ranks), players));
            }
            return new GetPercentileRanks(new GetPercentileRanks._Item(Mean(allRanks), Accounts.Values.Count(account => account.Games.Count > 0)), byCategory);
        }

        private static byte Mean(List<int> ranks)
        {
            return ranks.Count == 0 ? (byte)0 : (byte)Math.Round(ranks.Average(), MidpointRounding.AwayFromZero);
        }
    }
}
