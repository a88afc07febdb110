// The online jobs (issue 11): the screens and NetManager as the client runs them, against the game-server stand-in
// (stubs/GameServer) started by each test on a free loopback port, with http_proxy pointing at it.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using BrainPacket.Mid;
using DralaTix.Core;
using DralaTix.GameStats;
using DralaTix.Prefab.graph;
using DralaTix.Prefab.multiPlayerSelector;
using Facebook.Unity;
using Host;
using UnityEngine;
using Xunit;
using C = DralaTix.UI.Controller;
using V = DralaTix.UI.View;

namespace DralaTix.Tests
{
    // The game-server stand-in as a child process (`dotnet GameServer.dll 0 [news]`, built beside the tests), for one test.
    // Start it after Play.Start (whose Reset points http_proxy at a closed port); Dispose kills it.
    public sealed class Server : IDisposable
    {
        /// <summary>
        /// The child server process, killed and released by Dispose.
        /// </summary>
        private readonly Process process;

        public Server(string newsFile = null)
        {
            // The tests run from <tests>/bin/<Configuration>/<TargetFramework>; the server's output lies the same way under stubs/GameServer.
            DirectoryInfo output = new DirectoryInfo(AppContext.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar));
            // Walks up from the test output one parent at a time until a folder holds
            // stubs/GameServer; at the filesystem root Parent is null and
            // DirectoryNotFoundException is thrown.
            DirectoryInfo root = output;
            while (!Directory.Exists(Path.Combine(root.FullName, "stubs", "GameServer")))
            {
                root = root.Parent ?? throw new DirectoryNotFoundException("no stubs/GameServer above " + output.FullName);
            }
            // Uses the dotnet host named by DOTNET_HOST_PATH when set, else dotnet from the PATH;
            // standard output is redirected so the listening line can be read, which needs
            // UseShellExecute off.
            ProcessStartInfo start = new ProcessStartInfo(Environment.GetEnvironmentVariable("DOTNET_HOST_PATH") ?? "dotnet")
            {
                RedirectStandardOutput = true,
                UseShellExecute = false,
            };
            // The last two folder names of the test output pick the server's build: tests under
            // bin/<Configuration>/<TargetFramework> run
            // stubs/GameServer/bin/<Configuration>/<TargetFramework>/GameServer.dll.
            start.ArgumentList.Add(Path.Combine(root.FullName, "stubs", "GameServer", "bin", output.Parent.Name, output.Name, "GameServer.dll"));
            start.ArgumentList.Add("0");
            // The news file path, when given, follows the 0 argument.
            if (newsFile != null)
            {
                start.ArgumentList.Add(newsFile);
            }
            // Completed once: by the first line that reports the listening address, or with null
            // when the output ends first.
            TaskCompletionSource<string> url = new TaskCompletionSource<string>();
            process = new Process { StartInfo = start };
            process.OutputDataReceived += (sender, e) =>
            {
                // e.Data is null when standard output closes; the empty string then fails the
                // match and null is set, so a server that dies ends the wait at once rather than
                // after 30 seconds.
                Match m = Regex.Match(e.Data ?? "", @"GameServer listening on (http://127\.0\.0\.1:\d+)/");
                if (m.Success || e.Data == null)
                {
                    // TrySetResult ignores every call after the first, so later output lines
                    // change nothing.
                    url.TrySetResult(m.Success ? m.Groups[1].Value : null);
                }
            };
            process.Start();
            // The handler is attached before Start and reading begins only here, so the listening
            // line cannot be missed.
            process.BeginOutputReadLine();
            // A timeout or a null address kills the process and throws with the full command line,
            // naming the dll path tried.
            if (!url.Task.Wait(TimeSpan.FromSeconds(30)) || url.Task.Result == null)
            {
                Dispose();
                throw new InvalidOperationException("the GameServer did not start: " + string.Join(" ", start.ArgumentList));
            }
            // The client's plain HTTP requests now go to the server; clearing no_proxy keeps any
            // host from bypassing it.
            Environment.SetEnvironmentVariable("http_proxy", url.Task.Result);
            Environment.SetEnvironmentVariable("no_proxy", null);
            // Facebook portraits (https://graph.facebook.com) fail at once: nothing leaves the machine.
            Environment.SetEnvironmentVariable("https_proxy", "http://127.0.0.1:9");
        }

        public void Dispose()
        {
            // Kills the whole process tree only if it still runs, then waits for it to end.
            if (!process.HasExited)
            {
                process.Kill(true);
                process.WaitForExit();
            }
            process.Dispose();
            // http_proxy goes back to the closed port, so requests after the using block fail to
            // connect as in a test with no server.
            Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:9");
        }
    }

    /// <summary>
    /// The tests drive the client's screens through Play against a server started per test in a
    /// using block, and each ends by checking that no exception was logged.
    /// </summary>
    public class OnlineJobsTests
    {
        /// <summary>
        /// MathUp is the game used wherever one game is enough.
        /// </summary>
        private const GameEnum Game = GameEnum.MathUp;

        private static FacebookProfile Profile(string id, string name, params FacebookFriend[] friends)
        {
            // The access token is built from the id, so each id logs in with its own token; the
            // friends are copied into a new list.
            return new FacebookProfile { Id = id, Name = name, Birthday = "04/15/1990", Gender = "male", AccessToken = "token-" + id, Friends = friends.ToList() };
        }

        // Login's Facebook button, signed in as `profile`, until Home is up.
        private static void FacebookLogin(FacebookProfile profile)
        {
            // The profile set here is the one the Facebook login button receives.
            FacebookStandIn.Profile = profile;
            Play.Click(Play.View<V.Login>().Button_Login, 0f);
            // Waits for the Home screen; the 1 second after lets its opening requests settle.
            Play.Until(() => Play.Screen<C.Home>() != null);
            Play.Seconds(1f);
        }

        // Home's Back: logs out, to Login.
        private static void Logout()
        {
            Play.Click(Play.View<V.TopPanel>().Button_Back);
            Assert.NotNull(Play.Screen<C.Login>());
        }

        // A score as a game's end sets it (BaseGame.SetNewScore, online with an account), until the server answered.
        private static BaseGame Submit(GameEnum game, int score)
        {
            BaseGame stats = Play.Core.GameStatMGR.GameStats[game];
            // SetNewScore sends the score when logged in; Net_CalledServerDone turns true once the
            // request has finished, so later steps see what the server kept.
            stats.SetNewScore(new GameScore(50, new Dictionary<string, int>()) { Score = score });
            Play.Until(() => stats.Net_CalledServerDone);
            return stats;
        }

        // Picks the index-th entry of a drop-down (opens it, clicks the item).
        private static void Pick(BrineRex.Prefab.DropDownScrollMenu menu, int index)
        {
            // Entries are chosen by position, not by value.
            Play.Click(menu, 0.1f);
            Play.Click(menu.Items[index].Button, 0.1f);
        }

        // Login2's Create account box: name, password, male, a birthday; then its button, until the server answered.
        private static void CreateAccount(string name, string password)
        {
            V.Login2 view = Play.View<V.Login2>();
            // The create box is opened only when hidden, so a later call reuses it with its fields
            // overwritten.
            if (!view.Box_CreateAccount.gameObject.activeSelf)
            {
                Play.Click(view.Box_Login.Button_CreateAccount, 0.1f);
            }
            V.login2.Box_CreateAccount box = view.Box_CreateAccount;
            box.InputField_AccountName.text = name;
            box.InputField_Password.text = password;
            Play.Click(box.GenderItem.ButtonMale, 0.1f);
            // Year entry 30, month entry 3 and day entry 14 are positions in their lists.
            Pick(box.BirthdayItem.YearItem, 30);
            Pick(box.BirthdayItem.MonthItem, 3);
            Pick(box.BirthdayItem.DayItem, 14);
            // The corner message is noted before the click so the wait ends on a new message: a
            // refusal in the box itself or the server's answer in the corner.
            string before = view.Text_TopLeftCornerMessage.text;
            Play.Click(box.Button_CreateAccount, 0f);
            Play.Until(() => box.Text_Message.text != "" || view.Text_TopLeftCornerMessage.text != before);
        }

        [Fact]
        public void FacebookLogin_NewAccount_ThenSameDeviceKeepsLocalStats_AndANewDeviceTakesTheServers()
        {
            CoreManager core = Play.Start();
            using (new Server())
            {
                FacebookLogin(Profile("1001", "Ann"));
                // After the first login the stats carry the account id 1001, every game starts at
                // zero, and the per-account key game_1001_mathup_rankscore exists.
                Assert.Equal("1001", core.GameStatMGR.GameStats[Game].ID);
                Assert.All(core.GameStatMGR.GameStats.Values, s => Assert.True(s.IsInitialized && s.Rankscore == 0 && s.Highscore.Score == 0));
                Assert.True(PlayerPrefs.HasKey("game_1001_mathup_rankscore"));
                Assert.Equal("Home", Play.Title());

                // A score the server keeps (500), then a rankscore only this device has (900).
                BaseGame stats = Submit(Game, 500);
                // The rankscore 900 is saved to PlayerPrefs with PP_SetVariables and never
                // submitted, so only this device holds it.
                stats.Rankscore = 900;
                stats.PP_SetVariables();
                Logout();

                FacebookLogin(Profile("1001", "Ann"));
                // Logging in again on the same device keeps the local 900 rather than the server's
                // 500.
                Assert.Equal(900, (int)core.GameStatMGR.GameStats[Game].Rankscore);
                Logout();

                // Under a new device id the login takes the server's stats: 500 as MathUp
                // rankscore and highscore, and 0 for ColorBox, which had no submitted score.
                StandIn.DeviceId = "standin-device-0002";
                FacebookLogin(Profile("1001", "Ann"));
                Assert.Equal(500, (int)core.GameStatMGR.GameStats[Game].Rankscore);
                Assert.Equal(500, core.GameStatMGR.GameStats[Game].Highscore.Score);
                Assert.Equal(0, (int)core.GameStatMGR.GameStats[GameEnum.ColorBox].Rankscore);
                Logout();

                // Graph leaves out what the user has not shared: without gender and locale the login goes on; without a birthday it fails.
                FacebookProfile unshared = Profile("1003", "Cid");
                unshared.Gender = null;
                unshared.Locale = null;
                FacebookLogin(unshared);
                // With gender left out, the account is not taken as male.
                Assert.False(core.FacebookMGR.Account.IsMale);
                Logout();
                // Removing the birthday from the same profile object makes the next login fail,
                // and the login screen shows its generic message.
                unshared.Birthday = null;
                FacebookStandIn.Profile = unshared;
                V.Login login = Play.View<V.Login>();
                Play.Click(login.Button_Login, 0f);
                Play.Until(() => login.Text_Callback.text != "");
                Assert.Equal("Couldn't login. Unknown Error", login.Text_Callback.text);
            }
            Assert.Empty(StandIn.Exceptions);
        }

        [Fact]
        public void ScoreSubmittedOnline_ReturnsAPercentileRank_ShownOnGameOver_AndAskedByGamePage()
        {
            Play.Start();
            using (new Server())
            {
                // Account 1002 submits 1000 first, so the server holds one other MathUp score when
                // account 1001's 2000 arrives.
                FacebookLogin(Profile("1002", "Bob"));
                Submit(Game, 1000);
                Logout();

                FacebookLogin(Profile("1001", "Ann"));
                // The MathUp scene is registered to create a TestHead, so the test sets the score
                // and calls the submit and game-over steps itself instead of playing.
                StandIn.RegisterScene(Game.ToString(), () => GameSceneBase.CreateHeadManager<TestHead>(Game));
                TestHead head = Play.LoadGame<TestHead>(Game);
                head.GameScore = new GameScore(50, new Dictionary<string, int>()) { Score = 2000 };
                head.SubmitGameScore();
                head.GotoGameOver();
                // The wait ends when the submit request has finished; 2 seconds more let GameOver
                // fill its rank fields.
                Play.Until(() => Play.Core.GameStatMGR.GameStats[Game].Net_CalledServerDone);
                Play.Seconds(2f);
                V.gameOver.RankThing rank = Play.View<V.GameOver>().RankThing;
                // Against the one other score, 2000 places at 50%, shown beside the rankscore 2000
                // with no error.
                Assert.Equal("50%", rank.RankItem_Placement.Text_Value.text);
                Assert.Equal("2000", rank.RankItem_Rankscore.Text_Value.text);
                Assert.False(rank.Text_Error_Both.gameObject.activeSelf);
                // The percentile is saved as game_<account id>_<game>_percentilerank.
                Assert.Equal(50, PlayerPrefs.GetInt("game_1001_mathup_percentilerank"));

                V.GamePage page = Play.GamePage(Game);
                // The game page asks the server for the percentile on its own and shows the same
                // 50% without an error icon.
                Play.Until(() => page.PercentileRankBar.Text_Value.text == "50%");
                Assert.False(page.PercentileRankBar.Image_Error.gameObject.activeSelf);
            }
            Assert.Empty(StandIn.Exceptions);
        }

        [Fact]
        public void Login2_CreatesAccounts_LogsIn_AndAddsAndDeletesFriendsKeptInPlayerPrefs()
        {
            // With chinese set, the login screen is Login2 with its own account boxes; the
            // messages asserted below are its Chinese texts.
            Play.Start(chinese: true);
            using (new Server())
            {
                V.Login2 login = Play.View<V.Login2>();
                // An empty account name gets its message in the box itself.
                CreateAccount("", "pw0");
                Assert.Equal("請輸入帳戶名和密碼", login.Box_CreateAccount.Text_Message.text);
                // The first create succeeds and the corner names the new account.
                CreateAccount("bob", "pw2");
                Assert.Equal("您的帳戶已創建: bob", login.Text_TopLeftCornerMessage.text);
                // A second create with the same name is refused with another corner message.
                CreateAccount("bob", "pw3");
                Assert.Equal("用戶名已經存在", login.Text_TopLeftCornerMessage.text);
                CreateAccount("amy", "pw1");
                // After a create, the new name is already in the login box, so the login below
                // uses it with its password.
                Assert.Equal("amy", login.Box_Login.InputField_AccountName.text);

                Play.Click(login.Box_Login.Button_Login, 0f);
                Play.Until(() => Play.Screen<C.Home>() != null);
                Play.Seconds(1f);
                Assert.Equal("amy", Play.Core.FacebookMGR.Account.Name);
                // The second top-right button opens PlayerAbout2, the profile screen for this kind
                // of account.
                Play.Click(Play.View<V.TopPanel>().Buttons_TopRight[1]);
                V.PlayerAbout2 about = Play.View<V.PlayerAbout2>();
                // Adds an unknown name, then an existing account; each add disables the button
                // until its request is done, and only the last message, the success, is asserted.
                foreach (string name in new[] { "nobody", "bob" })
                {
                    about.InputField_AddFriend.text = name;
                    Play.Click(about.Button_AddFriend, 0f);
                    Play.Until(() => about.Button_AddFriend.interactable);
                }
                Assert.Equal("好友添加成功", about.Text_Message.text);
                // A short wait lets the friend list rebuild before it is counted.
                Play.Seconds(0.1f);
                Assert.Equal("bob", Assert.Single(about.Folder_Friends.GetComponentsInChildren<PlayerItemSelect>()).Text_Name.text);
                // The friend list is stored under account_<name>_friendlist as a string holding
                // the quoted name.
                Assert.Contains("\"bob\"", PlayerPrefs.GetString("account_amy_friendlist"));

                // Selecting the only friend and deleting it empties both the shown list and the
                // stored string.
                Play.Click(about.Folder_Friends.GetComponentsInChildren<PlayerItemSelect>()[0], 0f);
                Play.Click(about.Button_DeleteFriends, 0f);
                Play.Until(() => about.Button_DeleteFriends.interactable);
                Assert.Equal("朋友成功刪除", about.Text_Message.text);
                Play.Seconds(0.1f);
                Assert.Empty(about.Folder_Friends.GetComponentsInChildren<PlayerItemSelect>());
                Assert.Equal("", PlayerPrefs.GetString("account_amy_friendlist"));
            }
            Assert.Empty(StandIn.Exceptions);
        }

        [Fact]
        public void Home_ShowsTheNewsOfTheDayFromTheServer()
        {
            // The news file lives in its own temporary folder, removed in the finally block even
            // when an assert fails.
            string dir = Directory.CreateTempSubdirectory("dralatix-news").FullName;
            string news = Path.Combine(dir, "news.json");
            // The NewsObject is written as JSON and its path handed to the server, which serves it
            // as the news of the day.
            File.WriteAllText(news, new V.home.NewsObject(null, 0, 0, "Which is heavier, a kilo of feathers or of lead?", "Neither").ToJsonObject());
            try
            {
                Play.Start();
                using (new Server(news))
                {
                    // After Play.Offline, Home still fetches the news from the server.
                    Play.Offline();
                    V.Home home = Play.View<V.Home>();
                    Play.Until(() => home.NewsOfTheDay.gameObject.activeSelf);
                    Assert.Equal("Which is heavier, a kilo of feathers or of lead?", home.NewsOfTheDay.Text.text);
                    // The answer button appends the answer to the shown question.
                    Play.Click(home.NewsOfTheDay.Button_Answer);
                    Assert.EndsWith("Answer: Neither", home.NewsOfTheDay.Text.text);
                }
            }
            finally
            {
                Directory.Delete(dir, true);
            }
            Assert.Empty(StandIn.Exceptions);
        }

        [Fact]
        public void GameStatistics_DrawsTheRankscoreGraphWithAWatchedFriend_FiltersTheGroupAsked_AndDrawsTheMedians()
        {
            CoreManager core = Play.Start();
            using (new Server())
            {
                // Account 1002 submits 1000, then account 1001, with 1002 as friend, submits 2000.
                FacebookLogin(Profile("1002", "Bob"));
                Submit(Game, 1000);
                Logout();
                FacebookLogin(Profile("1001", "Ann", new FacebookFriend("1002", "Bob")));
                Submit(Game, 2000);
                Play.Click(Play.GamePage(Game).Button_Statistics, 0f);
                V.GameStatistics view = Play.View<V.GameStatistics>();
                V.TopPanel top = Play.View<V.TopPanel>();
                Func<Graph_PluginA> graph = () => view.CurGraph == null ? null : view.CurGraph.GetComponent<Graph_PluginA>();
                // CurGraph is set once the server's answer arrives; at first the graph marks only
                // the player, out of two players in all.
                Play.Until(() => graph() != null);
                Assert.Equal(new[] { "Ann" }, graph().PlayerMarkLines.Select(m => m.Name));
                Assert.Contains("Player Count: 2", graph().Text_Info.text);

                // The second top-right button opens the friend selector; choosing the first
                // watched friend and Done redraws with two marks, 2000 then 1000.
                Play.Click(top.Buttons_TopRight[1]);
                Play.Click(view.MultiPlayerSelector.CurWatchingFriendItems[0]);
                Play.Click(view.MultiPlayerSelector.transform.Find("Button_Done"), 0f);
                Play.Until(() => graph() != null && graph().PlayerMarkLines.Length == 2);
                Assert.Equal(new[] { 2000, 1000 }, graph().PlayerMarkLines.Select(m => m.Rankscore));
                // The watched friend is saved under account_<player id>_friendwatchfacebookid.
                Assert.Equal("1002", PlayerPrefs.GetString("account_1001_friendwatchfacebookid"));

                Play.Click(top.Buttons_TopRight[0]);
                // Both profiles are male, so the female group counts 0 players while both marks
                // stay drawn; the filter is kept in PlayerPrefsMGR.
                Play.Click(view.FilterScreen.Button_GenderFemale);
                Play.Click(view.FilterScreen.transform.Find("Button_Done"), 0f);
                Play.Until(() => graph() != null && graph().GenderAgeGroup.Gender == Gender.Female);
                Assert.Contains("Player Count: 0", graph().Text_Info.text);
                Assert.Equal(new[] { "Ann", "Bob" }, graph().PlayerMarkLines.Select(m => m.Name));
                Assert.Equal(Gender.Female, core.PlayerPrefsMGR.GameStatisticsFilterStuff.GenderAgeGroup.Gender);

                Play.Click(top.Buttons_TopRight[0]);
                // The graph type button switches to the median graph.
                Play.Click(view.FilterScreen.transform.Find("Button_GraphType"));
                Play.Click(view.FilterScreen.transform.Find("Button_Done"), 0f);
                Play.Until(() => view.CurGraph != null && view.CurGraph.GetComponent<Graph_Median>() != null);
                Graph_Median median = view.CurGraph.GetComponent<Graph_Median>();
                // 1500 / 23 is integer division, so the expected point is (30, 65).
                Assert.Contains(median.Graph.InnerGraph.ValueItems, item => item.Values.SequenceEqual(new[] { new Vector2(30, 1500 / 23) }));
            }
            Assert.Empty(StandIn.Exceptions);
        }

        [Fact]
        public void CategoryStatistics_OnlineForThePlayerAndAFriend_AndOfflineFromLocalRankscores()
        {
            Play.Start();
            using (new Server())
            {
                // Math comes from MathUp and Memory from MemoryGrid: account 1001's 2000 against
                // 1000 gives 50%, its 250 against 500 gives 0%, and the overall figure is expected
                // at 25%.
                FacebookLogin(Profile("1002", "Bob"));
                Submit(GameEnum.MathUp, 1000);
                Submit(GameEnum.MemoryGrid, 500);
                Logout();
                FacebookLogin(Profile("1001", "Ann", new FacebookFriend("1002", "Bob")));
                Submit(GameEnum.MathUp, 2000);
                Submit(GameEnum.MemoryGrid, 250);
                Play.Click(Play.View<V.Home>().Button_Statistics, 0f);
                V.CategoryStatistics view = Play.View<V.CategoryStatistics>();
                // Reads the percentile text of the item for one category.
                Func<GameCategory, string> percent = cat => view.CategoryItems.First(item => item.GameCategory == cat).Text_PercentileRank.text;
                Play.Until(() => percent(GameCategory.Math) == "50%");
                Play.Seconds(1f);
                Assert.Equal(new[] { "Ann", "0%", "25%" }, new[] { view.Text_Name.text, percent(GameCategory.Memory), view.CategoryItem_Overall.Text_PercentileRank.text });
                Assert.False(view.ShowHide_Error.gameObject.activeSelf);

                Play.Click(view.Button_ChangePlayer);
                // Item 1 of the watched list leads to the friend's figures, the mirror image:
                // Memory 50%, Math 0%, overall 25%.
                Play.Click(view.FacebookFriendList.CurWatchingFriendItems[1], 0f);
                Play.Until(() => percent(GameCategory.Memory) == "50%");
                Play.Seconds(1f);
                Assert.Equal(new[] { "Bob", "0%", "25%" }, new[] { view.Text_Name.text, percent(GameCategory.Math), view.CategoryItem_Overall.Text_PercentileRank.text });

                Play.Click(Play.View<V.TopPanel>().Button_Back);
                Logout();
                // After logging out, SeedStats writes local MathUp stats and the screen is reached
                // offline; the figures then come from local rankscores, with the offline marker
                // shown.
                Play.SeedStats(GameEnum.MathUp, 2500, 2500, "2500");
                Play.Offline();
                Play.Click(Play.View<V.Home>().Button_Statistics, 0f);
                view = Play.View<V.CategoryStatistics>();
                Play.Until(() => percent(GameCategory.Math) == "100%");
                Play.Seconds(1f);
                Assert.Equal(new[] { "0%", "100%" }, new[] { percent(GameCategory.Memory), view.CategoryItem_Overall.Text_PercentileRank.text });
                Assert.True(view.FolderButton_Offline.gameObject.activeSelf);
            }
            Assert.Empty(StandIn.Exceptions);
        }

        [Fact]
        public void Statistics_WithoutTheFriendsPermission_ShowThePlayersOwnPercentilesAndGraph()
        {
            // A watched friend id is already saved before the run.
            Play.Start(setup: c => PlayerPrefs.SetString("account_1001_friendwatchfacebookid", "1002"));
            using (new Server())
            {
                FacebookLogin(Profile("1002", "Bob"));
                Submit(Game, 1000);
                Logout();
                FacebookProfile noFriends = Profile("1001", "Ann");
                // Declining user_friends leaves the account without friends data, so both screens
                // fall back to the player's own figures despite the saved watched friend.
                noFriends.DeclinedPermissions.Add("user_friends");
                FacebookLogin(noFriends);
                Submit(Game, 2000);
                Play.Click(Play.View<V.Home>().Button_Statistics, 0f);
                V.CategoryStatistics category = Play.View<V.CategoryStatistics>();
                Play.Until(() => category.CategoryItems.First(item => item.GameCategory == GameCategory.Math).Text_PercentileRank.text == "50%");
                Play.Seconds(1f);
                // Overall shows 50%, the same as Math, the only category with a score here.
                Assert.Equal(new[] { "Ann", "50%" }, new[] { category.Text_Name.text, category.CategoryItem_Overall.Text_PercentileRank.text });

                Play.Click(Play.View<V.TopPanel>().Button_Back);
                Play.Click(Play.GamePage(Game).Button_Statistics, 0f);
                V.GameStatistics view = Play.View<V.GameStatistics>();
                Play.Until(() => view.CurGraph != null && view.CurGraph.GetComponent<Graph_PluginA>() != null);
                Assert.Equal(new[] { "Ann" }, view.CurGraph.GetComponent<Graph_PluginA>().PlayerMarkLines.Select(m => m.Name));
            }
            Assert.Empty(StandIn.Exceptions);
        }

        [Fact]
        public void WithTheServerDown_TheScreensShowTheirConnectionErrors()
        {
            // No server yet: Play.Start left http_proxy at the closed port, so the Facebook login
            // fails with the contact error and the Login screen stays.
            Play.Start();
            V.Login login = Play.View<V.Login>();
            FacebookStandIn.Profile = Profile("1001", "Ann");
            Play.Click(login.Button_Login, 0f);
            Play.Until(() => login.Text_Callback.text == "Error: Unable to contact BrineRex server");
            Assert.NotNull(Play.Screen<C.Login>());
            // The server runs only for the login; once it is disposed the account stays logged in
            // while every later request fails.
            using (new Server())
            {
                FacebookLogin(Profile("1001", "Ann"));
            }

            Play.Click(Play.View<V.Home>().Button_Statistics, 0f);
            V.CategoryStatistics category = Play.View<V.CategoryStatistics>();
            // The category screen's error panel is shown through the show trigger of its Animator.
            Play.Until(() => StandIn.AnimatorTriggers(category.ShowHide_Error.Animator).Contains("show"));
            Play.Click(Play.View<V.TopPanel>().Button_Back, 0f);
            V.Home home = Play.View<V.Home>();
            Play.Until(() => home.Text_BrainNuggetError.text == "Couldn't load");

            // As in the percentile test, a TestHead submits 1000 and opens GameOver, whose rank
            // area then shows the error for both values.
            StandIn.RegisterScene(Game.ToString(), () => GameSceneBase.CreateHeadManager<TestHead>(Game));
            TestHead head = Play.LoadGame<TestHead>(Game);
            head.GameScore = new GameScore(50, new Dictionary<string, int>()) { Score = 1000 };
            head.SubmitGameScore();
            head.GotoGameOver();
            V.GameOver over = Play.View<V.GameOver>();
            Play.Until(() => over.RankThing.Text_Error_Both.gameObject.activeSelf);
            Play.Seconds(2f);

            // The game page and the statistics screen each show their own connection error.
            V.GamePage page = Play.GamePage(Game);
            Play.Until(() => page.PercentileRankBar.Image_Error.gameObject.activeSelf);
            Play.Click(page.Button_Statistics, 0f);
            V.GameStatistics statistics = Play.View<V.GameStatistics>();
            Play.Until(() => statistics.Text_ErrorMessage.text == "Couldn't connect to server");

            // Play.Start runs again in Chinese; logging in through Login2 with the server down
            // ends in its unknown-error message.
            Play.Start(chinese: true);
            V.Login2 login2 = Play.View<V.Login2>();
            login2.Box_Login.InputField_AccountName.text = "amy";
            login2.Box_Login.InputField_Password.text = "pw1";
            Play.Click(login2.Box_Login.Button_Login, 0f);
            Play.Until(() => login2.Text_TopLeftCornerMessage.text == "未知錯誤");
            Assert.Empty(StandIn.Exceptions);
        }

        [Fact]
        public void PlayerAbout_FriendsPermissionToggle_LogsOutThroughFacebook_AndReturnsToLogin()
        {
            Play.Start();
            using (new Server())
            {
                FacebookLogin(Profile("1001", "Ann", new FacebookFriend("1002", "Bob")));
                Play.Click(Play.View<V.TopPanel>().Buttons_TopRight[1]);
                V.PlayerAbout about = Play.View<V.PlayerAbout>();
                // With the friends permission granted the toggle offers to turn it off; pressing
                // it returns to Login, logs out through Facebook once and clears the account.
                Assert.Equal("Turn off friendspermission", about.Text_ButtonToggleFriendsPermission.text);
                Play.Click(about.Button_ToggleFriendsPermission);
                Assert.NotNull(Play.Screen<C.Login>());
                Assert.Equal("Our app have deleted your facebook friends permission.\nPlease login again", Play.View<V.Login>().Text_Callback.text);
                Assert.Equal(1, FacebookStandIn.LogOutCount);
                Assert.False(FB.IsLoggedIn);
                Assert.Null(Play.Core.FacebookMGR.Account);

                // With user_friends declined the toggle offers to turn it on and asks for a new
                // login, the second Facebook logout.
                FacebookProfile noFriends = Profile("1001", "Ann");
                noFriends.DeclinedPermissions.Add("user_friends");
                FacebookLogin(noFriends);
                Play.Click(Play.View<V.TopPanel>().Buttons_TopRight[1]);
                about = Play.View<V.PlayerAbout>();
                Assert.Equal("Turn on friendspermission", about.Text_ButtonToggleFriendsPermission.text);
                Play.Click(about.Button_ToggleFriendsPermission);
                Assert.Equal("You have been logged off. To get friendspermission, please login again.", Play.View<V.Login>().Text_Callback.text);
                Assert.Equal(2, FacebookStandIn.LogOutCount);
            }
            Assert.Empty(StandIn.Exceptions);
        }

        // The rankscore graph of a small screen marks each axis at least at its two ends, with its minimum and maximum;
        // the filter's age slider holds the saved ages (13-79) within its limits.
        [Fact]
        public void GameStatistics_TheGraphsAxesAreMarkedAtTheirEnds_AndTheAgeSliderHoldsTheSavedAges()
        {
            Play.Start();
            using (new Server())
            {
                FacebookLogin(Profile("1001", "Ann"));
                Submit(Game, 2000);
                Play.Click(Play.GamePage(Game).Button_Statistics, 0f);
                V.GameStatistics view = Play.View<V.GameStatistics>();
                Play.Until(() => view.CurGraph != null && view.CurGraph.GetComponent<Graph_PluginA>() != null);
                DralaTix.Prefab.Graph graph = view.CurGraph.GetComponent<Graph_PluginA>().Graph;
                // The first and last marks on each axis must read the graph's minimum and maximum
                // as ToString prints them, and no mark may sit at a NaN position.
                Assert.Equal(new[] { graph.MinValueX, graph.MaxValueX, graph.MinValueY, graph.MaxValueY }.Select(v => v.ToString()),
                             new[] { graph.MarkXList.First(), graph.MarkXList.Last(), graph.MarkYList.First(), graph.MarkYList.Last() }.Select(m => m.Text.text));
                Assert.DoesNotContain(graph.MarkXList.Concat(graph.MarkYList), m => float.IsNaN(m.RectT.anchoredPosition.x + m.RectT.anchoredPosition.y));

                DralaTix.Prefab.MinMaxSlider ages = view.FilterScreen.MinMaxSlider_AgeGroup;
                // The age slider's limits and current values are both 13 and 79.
                Assert.Equal(new[] { 13, 79, 13, 79 }, new[] { ages.MinLimit, ages.MaxLimit, ages.CurMinValue, ages.CurMaxValue });
            }
            Assert.Empty(StandIn.Exceptions);
        }

        [Fact]
        public void GameStatistics_FriendsPickedBeforeTheFirstGraphArrives_DrawTheGraphWithThem()
        {
            Play.Start();
            using (new Server())
            {
                FacebookLogin(Profile("1001", "Ann", new FacebookFriend("1002", "Bob")));
                // No frames between the clicks: the rankscore graph has not arrived when the friend list is done.
                Play.Click(Play.GamePage(Game).Button_Statistics, 0f);
                V.GameStatistics view = Play.View<V.GameStatistics>();
                Play.Click(Play.View<V.TopPanel>().Buttons_TopRight[1], 0f);
                Play.Click(view.MultiPlayerSelector.CurWatchingFriendItems[0], 0f);
                // CurGraph still null shows the friend was picked before the first graph arrived.
                Assert.Null(view.CurGraph);
                Play.Click(view.MultiPlayerSelector.transform.Find("Button_Done"), 0f);
                // The first graph drawn already carries two marks, the player's and the friend's.
                Play.Until(() => view.CurGraph != null && view.CurGraph.GetComponent<Graph_PluginA>().PlayerMarkLines.Length == 2);
                Assert.Equal(new[] { "Ann", "Bob" }, view.CurGraph.GetComponent<Graph_PluginA>().PlayerMarkLines.Select(m => m.Name));
            }
            Assert.Empty(StandIn.Exceptions);
        }
    }
}
