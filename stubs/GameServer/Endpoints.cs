// Stand-in for the DralaTix game server (not the real one): each resource the client calls, reading its ToServer
// packet and answering the ToClient packet the client reads (see 002_DralaTix/src/Core/NetManager.cs).
// ErrorCode -1 is OK; the client itself uses 0 for a failed connection; this server answers 1 for a malformed
// packet, 2 for an unknown account or access token, 3 when it has no news.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using BrainPacket.Mid;
using BrainPacket.ToClient;
using BrainPacket.ValueTypes;
using MyLib.ValueTypes;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using In = BrainPacket.ToServer;
using Out = BrainPacket.ToClient;

namespace GameServer
{
    public sealed class Endpoints
    {
        public const int ErrorMalformed = 1;
        public const int ErrorUnknownAccount = 2;
        public const int ErrorNoNews = 3;

        // GameStatistics (the client) reads a median in rankscore / 23: it draws your own point as Rankscore / 23.
        private const int MedianUnit = 23;

        private static readonly GameEnum[] AllGames = (GameEnum[])Enum.GetValues(typeof(GameEnum));

        private readonly Store store = new Store();
        private readonly string newsPath;
        private readonly Dictionary<string, Func<string, object>> handlers = new Dictionary<string, Func<string, object>>();

        public Endpoints(string newsPath)
        {
            this.newsPath = newsPath;
            On<In.Login.Login>("login/login", Login);
            On<In.Login.LoginCheckCreate>("login/logincheckcreate", LoginCheckCreate);
            On<In.Login.GetSaltToken>("login/getsalt", GetSalt);
            On<In.Login2.Login>("login2/login", Login2);
            On<In.Login2.CreateAccount>("login2/createaccount", CreateAccount);
            On<In.Login2.AddFriend>("login2/addfriend", AddFriend);
            On<In.Login2.DeleteFriends>("login2/deletefriends", DeleteFriends);
            On<In.Game.SubmitScoreGetPercentileRank>("game/submitscoregetpercentilerank", SubmitScore);
            On<In.Game.GetPercentileRank>("game/getpercentilerank", p => new Out.Game.GetPercentileRank(store.PercentileRank(p.GameEnum, p.Rankscore)));
            On<In.Game.GetGameData>("game/getgamedata", GetGameData);
            On<In.Game.GetRankscoreGraph>("game/getrankscoregraph", GetRankscoreGraph);
            On<In.Game.GetPlayerScores>("game/getplayerscores", p => new Out.Game.GetPlayerScores(PlayerScores(p.GameEnum, p.FacebookIDs)));
            On<In.Game.GetMedianGraph>("game/getmediangraph", GetMedianGraph);
            On<In.TotalCategory.GetPercentileRanks>("totalcategory/getpercentileranks", GetPercentileRanks);
            On<In.TotalCategory.GetPercentileRanksByScores>("totalcategory/getpercentileranksbyscores", p => store.CategoryRanks(p.GameEnum_Rankscore));
            On<In.Misc.HomeNews>("misc/gethomenews", GetHomeNews);
        }

        public bool Knows(string resource)
        {
            return handlers.ContainsKey(resource);
        }

        /// <summary>The answer to a known resource; a packet that cannot be read gets an error packet.</summary>
        public object Answer(string resource, string json)
        {
            lock (store)
            {
                try
                {
                    if (json == null)
                        throw new ArgumentException("no form field jsondata");
                    return handlers[resource](json);
                }
                catch (Exception e)
                {
                    return new BasePacket(ErrorMalformed, "Malformed packet for " + resource + ": " + e.Message);
                }
            }
        }

        private void On<T>(string resource, Func<T, object> handler)
        {
            handlers.Add(resource, json =>
            {
                T packet = JsonConvert.DeserializeObject<T>(json);
                if (packet == null)
                    throw new ArgumentException("no packet");
                return handler(packet);
            });
        }

        private static BasePacket UnknownAccount(ulong id)
        {
            return new BasePacket(ErrorUnknownAccount, "Unknown account or access token: " + id);
        }

        private static string NewSecret()
        {
            return Convert.ToBase64String(RandomNumberGenerator.GetBytes(24));
        }

        // ---- login: Facebook accounts

        private object Login(In.Login.Login p)
        {
            Account account = store.Find(p.FacebookID);
            if (account == null)
                return UnknownAccount(p.FacebookID);
            return LoginAnswer(account, p.DeviceID, p.GetTotalGameDatas);
        }

        private object LoginCheckCreate(In.Login.LoginCheckCreate p)
        {
            Account account = store.Find(p.FacebookID);
            if (account != null)
                return LoginAnswer(account, p.DeviceID, AllGames);

            account = new Account() { ID = p.FacebookID, DeviceID = p.DeviceID, IsMale = p.IsMale == 1, Birthday = p.Birthday, Locale = p.Locale };
            store.Accounts.Add(account.ID, account);
            return new Out.Login.Login(Out.Login.Login._LoginState.NewAccount, TotalGameDatas(account, AllGames));
        }

        /// <summary>
        /// The device of the last login: the same one gets the games it asks for; another one (whose stats the client
        /// then replaces) gets every game, and becomes the last.
        /// </summary>
        private object LoginAnswer(Account account, string deviceID, GameEnum[] asked)
        {
            if (account.DeviceID == deviceID)
                return new Out.Login.Login(Out.Login.Login._LoginState.SameDevice, TotalGameDatas(account, asked));
            account.DeviceID = deviceID;
            return new Out.Login.Login(Out.Login.Login._LoginState.NewDevice, TotalGameDatas(account, AllGames));
        }

        /// <summary>The kept stats of the asked games; null for a game the account has not played.</summary>
        private Dictionary<GameEnum, Out.Game.GetTotalGameData> TotalGameDatas(Account account, GameEnum[] games)
        {
            var result = new Dictionary<GameEnum, Out.Game.GetTotalGameData>();
            foreach (GameEnum game in games)
            {
                In.Game.SubmitScoreGetPercentileRank kept;
                result[Store.CheckGame(game)] = !account.Games.TryGetValue(game, out kept) ? null
                    : new Out.Game.GetTotalGameData(kept.Rankscore, kept.Highscore, kept.DateOfHighscore, kept.JsonHighscores, kept.Blob, store.PercentileRank(game, kept.Rankscore));
            }
            return result;
        }

        private object GetSalt(In.Login.GetSaltToken p)
        {
            Account account = store.Find(p.facebookID);
            if (account == null)
                return UnknownAccount(p.facebookID);
            if (account.Salt == null)
                account.Salt = NewSecret();
            return new Out.Login.GetSaltToken(account.Salt);
        }

        // ---- login2: accounts by name and password (the Chinese build)

        private object Login2(In.Login2.Login p)
        {
            Account account = store.FindByName(p.AccountName);
            if (account == null || account.Password != p.Password)
                return new Out.Login2.Login(Out.Login2.Login._LoginState.Fail_WrongAccountOrPassword, 0, default(Date), false, null, null, null);

            List<Friend> friends = !p.RetrieveFriends ? null
                : account.FriendIDs.Select(id => new Friend(store.Find(id).Name, id.ToString())).ToList();
            return new Out.Login2.Login(Out.Login2.Login._LoginState.Success, account.ID, account.Birthday, account.IsMale, account.AccessToken,
                TotalGameDatas(account, p.GetTotalGameDatas), friends);
        }

        private object CreateAccount(In.Login2.CreateAccount p)
        {
            if (string.IsNullOrEmpty(p.AccountName) || p.AccountName.Length > Misc.AccountNameMaxLength || string.IsNullOrEmpty(p.Password))
                throw new ArgumentException("account name or password empty, or name longer than " + Misc.AccountNameMaxLength);
            if (store.FindByName(p.AccountName) != null)
                return new Out.Login2.CreateAccount(Out.Login2.CreateAccount._CreateAccountState.Fail_AccountExist, 0);

            Account account = new Account() { ID = store.NewID(), Name = p.AccountName, Password = p.Password, AccessToken = NewSecret(),
                DeviceID = p.DeviceID, IsMale = p.IsMale, Birthday = p.Birthday };
            store.Accounts.Add(account.ID, account);
            return new Out.Login2.CreateAccount(Out.Login2.CreateAccount._CreateAccountState.Success, account.ID);
        }

        private Account Authorised(ulong userID, string accessToken)
        {
            Account account = store.Find(userID);
            return account != null && account.AccessToken != null && account.AccessToken == accessToken ? account : null;
        }

        private object AddFriend(In.Login2.AddFriend p)
        {
            Account account = Authorised(p.UserID, p.AccessToken);
            if (account == null)
                return UnknownAccount(p.UserID);
            Account friend = store.FindByName(p.FriendName);
            if (friend == null)
                return new Out.Login2.AddFriend(Out.Login2.AddFriend._CallbackType.NoExist, 0);
            if (account.FriendIDs.Contains(friend.ID))
                return new Out.Login2.AddFriend(Out.Login2.AddFriend._CallbackType.AlreadyFriend, friend.ID);
            account.FriendIDs.Add(friend.ID);
            return new Out.Login2.AddFriend(Out.Login2.AddFriend._CallbackType.Success, friend.ID);
        }

        private object DeleteFriends(In.Login2.DeleteFriends p)
        {
            Account account = Authorised(p.UserID, p.AccessToken);
            if (account == null)
                return UnknownAccount(p.UserID);
            account.FriendIDs.RemoveAll(id => p.FriendIDs.Contains(id));
            return new Out.Login2.DeleteFriends();
        }

        // ---- game: rankscores and highscores per game and account

        private object SubmitScore(In.Game.SubmitScoreGetPercentileRank p)
        {
            Account account = store.Find(p.FacebookID);
            if (account == null)
                return UnknownAccount(p.FacebookID);
            // The client reads these two back as string dictionaries when it loads the game (BaseGame.InitializeFromServer).
            if (p.Rankscore < 0 || p.Highscore < 0)
                throw new ArgumentException("negative score");
            if (JsonConvert.DeserializeObject<Dictionary<string, string>>(p.JsonHighscores) == null || JsonConvert.DeserializeObject<Dictionary<string, string>>(p.Blob) == null)
                throw new ArgumentException("JsonHighscores and Blob must be JSON objects");
            account.Games[Store.CheckGame(p.GameEnum)] = p;
            return new Out.Game.GetPercentileRank(store.PercentileRank(p.GameEnum, p.Rankscore));
        }

        private object GetGameData(In.Game.GetGameData p)
        {
            Account account = store.Find(p.FacebookID);
            In.Game.SubmitScoreGetPercentileRank kept;
            if (account == null || !account.Games.TryGetValue(Store.CheckGame(p.GameEnum), out kept))
                return new Out.Game.GetGameData(0, 0, 0);
            return new Out.Game.GetGameData(kept.Rankscore, kept.Highscore, store.PercentileRank(p.GameEnum, kept.Rankscore));
        }

        /// <summary>(rankscore, highscore) of each asked account, in the asked order; (0, 0) if it has not played.</summary>
        private Pair<int>[] PlayerScores(GameEnum gameEnum, ulong[] ids)
        {
            Store.CheckGame(gameEnum);
            return ids.Select(id =>
            {
                Account account = store.Find(id);
                In.Game.SubmitScoreGetPercentileRank kept;
                if (account == null || !account.Games.TryGetValue(gameEnum, out kept))
                    return new Pair<int>();
                return new Pair<int>() { ValueA = kept.Rankscore, ValueB = kept.Highscore };
            }).ToArray();
        }

        private object GetRankscoreGraph(In.Game.GetRankscoreGraph p)
        {
            GenderAgeGroup group = p.GenderAgeGroup;
            int[] scores, playerCount;
            Store.Distribution(store.Rankscores(Store.CheckGame(p.GameEnum), account => Store.InGroup(account, group)), out scores, out playerCount);
            return new Out.Game.GetRankscoreGraph(scores, playerCount, PlayerScores(p.GameEnum, p.SearchFacebookIDScores));
        }

        /// <summary>
        /// The median rankscore of each age group (13-19, 20-29, ... 70-79, 80+) that has players, for each Gender.
        /// The packet does not say who asks, so YourMedian is the median of all the game's players.
        /// </summary>
        private object GetMedianGraph(In.Game.GetMedianGraph p)
        {
            GameEnum game = Store.CheckGame(p.GameEnum);
            var medians = new List<Out.Game.GetMedianGraph.Item>();
            foreach (Gender gender in Enum.GetValues(typeof(Gender)))
            {
                var groups = new List<GenderAgeGroup>();
                for (int from = GenderAgeGroup.MinPossibleAge; from <= GenderAgeGroup.MaxPossibleAge; from = from / 10 * 10 + 10)
                    groups.Add(GenderAgeGroup.CreateRange(gender, from, Math.Min(from / 10 * 10 + 9, GenderAgeGroup.MaxPossibleAge)));
                groups.Add(GenderAgeGroup.CreateOldest(gender));
                foreach (GenderAgeGroup group in groups)
                {
                    List<int> rankscores = store.Rankscores(game, account => Store.InGroup(account, group));
                    if (rankscores.Count > 0)
                        medians.Add(new Out.Game.GetMedianGraph.Item(group, Store.Median(rankscores) / MedianUnit, rankscores.Count));
                }
            }
            List<int> all = store.Rankscores(game, account => true);
            return new Out.Game.GetMedianGraph(medians.ToArray(), new Out.Game.GetMedianGraph.Item(GenderAgeGroup.CreateAll(Gender.Both), Store.Median(all) / MedianUnit, all.Count));
        }

        // ---- totalcategory: percentile ranks per GameCategory

        private object GetPercentileRanks(In.TotalCategory.GetPercentileRanks p)
        {
            Account account = store.Find(p.FacebookID);
            var rankscores = new Dictionary<GameEnum, int>();
            if (account != null)
                foreach (var pair in account.Games)
                    rankscores.Add(pair.Key, pair.Value.Rankscore);
            return store.CategoryRanks(rankscores);
        }

        // ---- misc

        /// <summary>The news JSON (a NewsObject, as NewsCreator writes it) read from the file named on the command line.</summary>
        private object GetHomeNews(In.Misc.HomeNews p)
        {
            if (newsPath == null)
                return new BasePacket(ErrorNoNews, "No news file given to the server");
            try
            {
                string json = File.ReadAllText(newsPath);
                JObject.Parse(json);
                return new Out.Misc.HomeNews(json);
            }
            catch (Exception e)
            {
                return new BasePacket(ErrorNoNews, "No news: " + e.Message);
            }
        }
    }
}
