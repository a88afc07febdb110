/*
 * Checks BrainPacket packets and value types by JSON round trips that mirror how NetManager sends
 * and reads them, and by ToString output, game catalogue lookups, GenderAgeGroup names and SQL age
 * bounds, and Date conversions. The age and query tests compute their expected values from
 * DateTime.Today on each run, so they hold on any day.
 */
using System;
using System.Collections.Generic;
using System.Text;
using BrainPacket.Mid;
using BrainPacket.ValueTypes;
using MyLib.ValueTypes;
using Newtonsoft.Json;
using Xunit;

namespace DralaTix.Tests
{
    public class BrainPacketTests
    {
        // as NetManager: SerializeObject on the way out, DeserializeObject of the reply type on the way back
        static T Travel<T>(object packet)
        {
            // Serializing and then deserializing as T keeps only what the JSON carries, and T may
            // differ from the sent type, as in the BasePacket case below.
            return JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(packet));
        }

        [Fact]
        public void Packets_TravelAsNetManagerSendsAndReadsThem()
        {
            var toServer = Travel<BrainPacket.ToServer.Login2.Login>(new BrainPacket.ToServer.Login2.Login("anna", "pw", "dev1", new[] { GameEnum.MathUp, GameEnum.SpinBoard }, true));
            Assert.Equal("anna", toServer.AccountName);
            Assert.Equal(new[] { GameEnum.MathUp, GameEnum.SpinBoard }, toServer.GetTotalGameDatas);
            Assert.True(toServer.RetrieveFriends);

            var datas = new Dictionary<GameEnum, BrainPacket.ToClient.Game.GetTotalGameData>();
            datas[GameEnum.MathUp] = new BrainPacket.ToClient.Game.GetTotalGameData(1200, 1500, new Date(3, 4, 2015), "{}", "{\"level\":\"2\"}", 77);
            var login = Travel<BrainPacket.ToClient.Login2.Login>(new BrainPacket.ToClient.Login2.Login(BrainPacket.ToClient.Login2.Login._LoginState.Success,
                42UL, new Date(17, 5, 1990), true, "token", datas, new List<Friend> { new Friend("bob", "7") }));
            Assert.False(login.HasError());
            Assert.Equal(BrainPacket.ToClient.Login2.Login._LoginState.Success, login.LoginState);
            Assert.Equal(42UL, login.FacebookID);
            Assert.Equal(new Date(17, 5, 1990), login.Birthday);
            Assert.True(login.IsMale);
            Assert.Equal("token", login.AccessToken);
            var mathUp = login.TotalGameDatas[GameEnum.MathUp];
            // The expected percentile is written as (byte)77 because a boxed int 77 does not equal
            // a boxed byte 77, so an int here would fail the array comparison.
            Assert.Equal(new object[] { 1200, 1500, new Date(3, 4, 2015), "{}", "{\"level\":\"2\"}", (byte)77 },
                new object[] { mathUp.Rankscore, mathUp.Highscore, mathUp.DateOfHighscore, mathUp.JsonHighscores, mathUp.TextBlob, mathUp.PercentileRank });
            Assert.Equal("bob", login.Friends[0].Name);
            // The Friend is built with the ID as the string "7" and read back as the number 7.
            Assert.Equal(7UL, login.Friends[0].ID);

            var scores = Travel<BrainPacket.ToClient.Game.GetPlayerScores>(new BrainPacket.ToClient.Game.GetPlayerScores(new[] { new Pair<int> { ValueA = 900, ValueB = 1100 } }));
            Assert.Equal(900, scores.PlayerScores[0].ValueA);
            Assert.Equal(1100, scores.PlayerScores[0].ValueB);

            // a transport failure: NetManager wraps the message in BasePacket(0, msg) and reads it as the reply type
            var failed = Travel<BrainPacket.ToClient.Login2.Login>(new BrainPacket.ToClient.BasePacket(0, "Couldn't resolve host"));
            // The JSON holds only the base error fields, so the Login2 reply comes back carrying
            // error code 0, which HasConnectionError reports.
            Assert.True(failed.HasConnectionError());
            Assert.True(failed.HasError());
            Assert.Equal("Couldn't resolve host", failed.Error);
            // The successful login above is the contrast: HasConnectionError is not true for every
            // deserialized reply.
            Assert.False(login.HasConnectionError());
        }

        [Fact]
        public void LoginPackets_ToStringLeavesThePasswordOut()
        {
            // Both packets carry the password, but only the account name may appear in their
            // ToString text.
            string login = new BrainPacket.ToServer.Login2.Login("anna", "secret7", "dev1", new[] { GameEnum.MathUp }, true).ToString();
            string create = new BrainPacket.ToServer.Login2.CreateAccount("anna", "secret7", "dev1", true, new Date(17, 5, 1990)).ToString();
            Assert.Contains("anna", login);
            Assert.Contains("anna", create);
            Assert.DoesNotContain("secret7", login);
            Assert.DoesNotContain("secret7", create);
        }

        [Fact]
        public void GameCatalogue_AnswersForEveryGameAndThrowsForAnUndefinedOne()
        {
            // Every defined game must map to a defined category and a positive max score; the cast
            // value 1 must stay undefined in GameEnum for the two Throws asserts.
            foreach (GameEnum game in Enum.GetValues(typeof(GameEnum)))
            {
                Assert.True(Enum.IsDefined(typeof(GameCategory), BrainPacket.Mid.Misc.GetGameCategoryByGame(game)), game.ToString());
                Assert.True(BrainPacket.Mid.Misc.GetMaxScoreByGame(game) > 0, game.ToString());
            }
            Assert.Equal(GameCategory.Flexibility, BrainPacket.Mid.Misc.GetGameCategoryByGame(GameEnum.EvenAndVowel));
            // MathUp's max score is 4000 ScoreRound units.
            Assert.Equal(4000 * BrainPacket.Mid.Misc.ScoreRound, BrainPacket.Mid.Misc.GetMaxScoreByGame(GameEnum.MathUp));
            Assert.Throws<ArgumentException>(() => BrainPacket.Mid.Misc.GetGameCategoryByGame((GameEnum)1));
            Assert.Throws<ArgumentException>(() => BrainPacket.Mid.Misc.GetMaxScoreByGame((GameEnum)1));
        }

        [Fact]
        public void GenderAgeGroup_NamesItsGroupsAndBoundsTheBirthdaysInItsQuery()
        {
            var range = GenderAgeGroup.CreateRange(Gender.Male, 20, 25);
            var oldest = GenderAgeGroup.CreateOldest(Gender.Both);
            var all = GenderAgeGroup.CreateAll(Gender.Female);
            // Range groups print their bounds, oldest groups print "oldest" in ToString but "+80"
            // as the age string, and all-age groups print "all" or "All".
            Assert.Equal(new[] { "Male_20-25", "Both_oldest", "Female_all" }, new[] { range.ToString(), oldest.ToString(), all.ToString() });
            Assert.Equal(new[] { "20-25", "+80", "All" }, new[] { range.ToAgeGroupString(), oldest.ToAgeGroupString(), all.ToAgeGroupString() });

            DateTime today = DateTime.Today;
            var sText = new StringBuilder();
            GenderAgeGroup.AppendQueryForAgeGroup(sText, range);
            string query = sText.ToString();
            // For ages 20 to 25 the latest birthday is today minus 20 years, and the earliest is
            // today minus 26 years plus one day, since someone born on today minus 26 years is
            // already 26.
            Assert.Contains("t2.birthday >= '" + today.AddYears(-26).AddDays(1).ToString("yyyy-MM-dd") + "' AND t2.birthday <= '" + today.AddYears(-20).ToString("yyyy-MM-dd") + "'", query);
            Assert.Contains("t2.ismale=1", query);

            sText.Clear();
            GenderAgeGroup.AppendQueryForAgeGroup(sText, oldest);
            // The oldest group has only an upper bound: born on or before today minus 80 years.
            Assert.EndsWith("WHERE t2.birthday <= '" + today.AddYears(-80).ToString("yyyy-MM-dd") + "'", sText.ToString());
        }
    }

    public class DateTests
    {
        /// <summary>
        /// Full years of age: the year difference, less one if this year's birthday is still ahead,
        /// so someone born in May is one year younger in March than the year difference says.
        /// </summary>
        static int AgeToday(Date birthday)
        {
            DateTime b = birthday.ToDateTime(), today = DateTime.Today;
            int age = today.Year - b.Year;
            if (today.Month < b.Month || (today.Month == b.Month && today.Day < b.Day))
                age--;
            return age;
        }

        [Fact]
        public void Date_AgeBoundsStringsAndFacebookBirthday()
        {
            // the bounds are the youngest and oldest birthday of people who are 30 today, both inclusive
            Date start = Date.GetDateTimeAgeStart(30), end = Date.GetDateTimeAgeEnd(30);
            // Start is the latest birthday of a 30-year-old (one day later gives 29), and end is
            // the earliest (one day earlier gives 31), so both bounds are inclusive.
            Assert.Equal(new[] { 30, 29, 30, 31 }, new[] { AgeToday(start), AgeToday(Date.CreateDateFromDateTime(start.ToDateTime().AddDays(1))),
                AgeToday(end), AgeToday(Date.CreateDateFromDateTime(end.ToDateTime().AddDays(-1))) });
            // Ordinal comparison of yyyy-MM-dd strings follows date order, so end is the earlier
            // date.
            Assert.True(string.CompareOrdinal(end.ToMySQLDateString(), start.ToMySQLDateString()) < 0);

            Date mySQL = Date.CreateDateFromMySQLDateString("1990-05-07");
            Assert.Equal(new DateTime(1990, 5, 7), mySQL.ToDateTime());
            Assert.Equal("1990-05-07", mySQL.ToMySQLDateString());
            // an empty highscore slot is saved and read back through the same strings
            Assert.Equal(default(Date), Date.CreateDateFromMySQLDateString(default(Date).ToMySQLDateString()));

            // The Facebook birthday is read as month/day/year: "05/07/1990" gives 7 May 1990.
            Assert.Equal(new DateTime(1990, 5, 7), Date.CreateDateFromFacebookBirthday("05/07/1990").ToDateTime());
        }
    }
}
