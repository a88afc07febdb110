// The offline jobs of the screens and managers (issue 5), each through the main scene as host/ builds it.
using System;
using System.Collections.Generic;
using System.Linq;
using BrainPacket.Mid;
using DralaTix.Core;
using DralaTix.GameMisc;
using DralaTix.GameStats;
using DralaTix.Prefab;
using GoogleMobileAds.Api;
using Host;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;
using C = DralaTix.UI.Controller;
using V = DralaTix.UI.View;

namespace DralaTix.Tests
{
    // A game that only starts: its score is set by the test, as a game's end does before SubmitGameScore.
    public class TestHead : BaseHeadManager
    {
        /// <summary>
        /// Empty, so loading the game builds its head and nothing else runs; each test sets
        /// GameScore itself through Submit before any score is submitted.
        /// </summary>
        protected override void StartGame()
        {
        }
    }

    public class CoreJobsTests
    {
        /// <summary>
        /// Every helper plays this game, so the PlayerPrefs keys read below carry its lower-case
        /// name, as in game_local_memorygrid_history.
        /// </summary>
        private const GameEnum Game = GameEnum.MemoryGrid;

        private static TestHead StartTestGame()
        {
            // The factory is registered under the game's name before loading, so LoadGame builds a
            // TestHead for MemoryGrid in place of that game's own head.
            StandIn.RegisterScene(Game.ToString(), () => GameSceneBase.CreateHeadManager<TestHead>(Game));
            return Play.LoadGame<TestHead>(Game);
        }

        private static void Submit(BaseHeadManager head, int score)
        {
            // The score is set on a fresh GameScore before SubmitGameScore, the order a finished
            // game uses; the 50 and the empty dictionary are passed as they stand.
            head.GameScore = new GameScore(50, new Dictionary<string, int>()) { Score = score };
            head.SubmitGameScore();
        }

        private static V.GameOver Finish(BaseHeadManager head, int score)
        {
            Submit(head, score);
            // Submitting comes before GotoGameOver so the game-over view reads stats that include
            // this score; the two seconds let the view come up before it is looked up.
            head.GotoGameOver();
            Play.Seconds(2f);
            return Play.View<V.GameOver>();
        }

        private static List<string> Errors()
        {
            List<string> errors = new List<string>();
            // Only Error-level messages are kept, and only those logged after this subscription,
            // so each test calls this just before the step it checks; the handler stays attached
            // for the rest of the run.
            Application.logMessageReceived += (text, stack, type) => { if (type == LogType.Error) errors.Add(text); };
            return errors;
        }

        [Fact]
        public void Start_OpensLogin_ShowsTheBanner_AndAsksForAFullscreenAdOnlyAfterTheInterval()
        {
            // With ads on, the UI area is raised by the banner panel height, one banner is loaded
            // once and shown, and Unity Ads is initialised with one game id.
            CoreManager core = Play.Start(showAds: true);
            Assert.NotNull(Play.Screen<C.Login>());
            Assert.NotNull(Play.View<V.Login>());
            Assert.True(PlayerPrefs.HasKey("core_sound") && PlayerPrefs.HasKey("core_ratestore_gamesbacktoprompt"));
            Assert.Equal(MainScene.AdPanelHeight, core.UIMGR.Folder_UIArea.offsetMin.y);
            BannerView banner = Assert.Single(AdMobStandIn.Banners);
            Assert.True(banner.IsShown);
            Assert.Equal(1, banner.LoadCount);
            Assert.Single(UnityAdsStandIn.InitializedGameIds);

            // Starting a game hides the banner, and with the default fullscreen interval not yet
            // passed no ad readiness is checked.
            StartTestGame();
            Assert.False(banner.IsShown);
            Assert.Equal(0, UnityAdsStandIn.ReadyChecks);

            // An interval of zero minutes makes the next game start check once whether a
            // fullscreen ad is ready.
            Play.Start(showAds: true, setup: c => c.AdsMGR.BigAdIntervalMinutes = 0f);
            StartTestGame();
            Assert.Equal(1, UnityAdsStandIn.ReadyChecks);
            Assert.Empty(StandIn.Exceptions);

            // The Chinese build opens Login2 instead of Login and creates no AdMob banner.
            Play.Start(chinese: true);
            Assert.NotNull(Play.Screen<C.Login2>());
            Assert.NotNull(Play.View<V.Login2>());
            Assert.Empty(AdMobStandIn.Banners);
            Assert.Empty(StandIn.Exceptions);
        }

        [Fact]
        public void PlayOffline_LoadsOrInitialisesLocalStats_AndOpensHome()
        {
            CoreManager core = Play.Start();
            Play.SeedStats(GameEnum.MathUp, 1200, 1500, "1000,1500");
            List<string> errors = Errors();
            // Going offline with only MathUp seeded: its values are loaded, while games with
            // nothing saved, such as ColorBox, start at zero and get a hashed rankscore written
            // that passes the HashedRankscore check.
            Play.Offline();

            Assert.Null(core.FacebookMGR.Account);
            // One stats object per game, 22 in all, each under the local id and with no Facebook
            // account.
            Assert.Equal(22, core.GameStatMGR.GameStats.Count);
            Assert.All(core.GameStatMGR.GameStats.Values, stats => Assert.True(stats.IsInitialized && stats.ID == "local"));
            Assert.Equal(1200, (int)core.GameStatMGR.GameStats[GameEnum.MathUp].Rankscore);
            Assert.Equal(1500, core.GameStatMGR.GameStats[GameEnum.MathUp].Highscore.Score);
            Assert.Equal(0, (int)core.GameStatMGR.GameStats[GameEnum.ColorBox].Rankscore);
            Assert.True(PlayerPrefs.HasKey("game_local_colorbox_hashedrankscore"));
            Assert.DoesNotContain(errors, e => e.Contains("HashedRankscore"));

            Assert.NotNull(Play.Screen<C.Home>());
            Assert.Null(Play.View<V.Login>());
            V.Home home = Play.View<V.Home>();
            Assert.True(home.Button_Games.interactable && home.Button_Statistics.interactable);
            Assert.Equal("Home", Play.Title());
            // Offline, the top panel holds a single top-right button, the one the Menu test opens.
            Assert.Single(Play.View<V.TopPanel>().Buttons_TopRight);
            Assert.Empty(StandIn.Exceptions);
        }

        [Fact]
        public void GameList_KeepsTheChosenCategory_AndGamePageShowsTheGamesStats()
        {
            Play.Start();
            Play.SeedStats(GameEnum.LogicStep, 750, 900, "600,900,750");
            Play.Offline();
            Play.Click(Play.View<V.Home>().Button_Games);
            V.GameList list = Play.View<V.GameList>();
            // Before any choice, the list opens on Memory.
            Assert.Equal(GameCategory.Memory, list.CurSearchCategory);

            Play.Click(list.SearchPanel.SearchFilterItemsDic[GameCategory.Math]);
            // Choosing Math stores its enum value in PlayerPrefs and lists only LogicStep and
            // MathUp, in that order; after Back below the list still opens on Math.
            Assert.Equal((int)GameCategory.Math, PlayerPrefs.GetInt("core_gameList_searchcategory"));
            Assert.Equal("GameList|Math", Play.Title());
            Assert.Equal(new[] { GameEnum.LogicStep, GameEnum.MathUp }, list.LoadedGameItems.Select(item => item.GameEnum));

            Play.Click(list.LoadedGameItems[0].Button);
            V.GamePage page = Play.View<V.GamePage>();
            Assert.Equal("LogicStep", Play.Title());
            // The page shows the seeded rankscore 750 and highscore 900, and one history bar for
            // each seeded score, 600, 900 and 750.
            Assert.Equal("750", page.Text_Rankscore.text);
            Assert.Equal("900", page.Text_Highscore.text);
            Assert.Contains("LogicStep", page.Text_Description.text);
            Assert.Equal(new[] { 600, 900, 750 }, page.History.Scores);
            Assert.Equal(3, page.History.Folder_Bars.childCount);

            Play.Click(Play.View<V.TopPanel>().Button_Back);
            Assert.NotNull(Play.Screen<C.GameList>());
            Assert.Equal(GameCategory.Math, Play.View<V.GameList>().CurSearchCategory);
            Assert.Empty(StandIn.Exceptions);
        }

        [Fact]
        public void Menu_TogglesSoundAndVibrate_RatesInTheStore_AndTheChineseBuildHidesInvite()
        {
            CoreManager core = Play.Start();
            Play.Offline();
            Play.Click(Play.View<V.TopPanel>().Buttons_TopRight[0]);
            V.Menu menu = Play.View<V.Menu>();
            Assert.True(menu.Toggle_Sound.isOn && menu.Toggle_Vibrate.isOn);

            Play.Click(menu.Toggle_Sound);
            Assert.False(core.SoundMGR.IsSoundOn);
            Assert.Equal(0, PlayerPrefs.GetInt("core_sound"));
            Play.Click(menu.Toggle_Vibrate);
            Assert.Equal(0, PlayerPrefs.GetInt("core_vibrate"));
            // Turning vibrate back on vibrates once, the only vibration counted here.
            Play.Click(menu.Toggle_Vibrate);
            Assert.True(core.PlayerPrefsMGR.Vibrate.IsVibrateOn);
            Assert.Equal(1, StandIn.VibrationCount);

            // Rating opens the store page once and sets prompt mode to 0, the value Don't show
            // again also leaves.
            Play.Click(menu.Button_RateGame);
            Assert.Equal(new[] { "https://store.example/googleplay/dralatix" }, StandIn.OpenedUrls);
            Assert.Equal(0, PlayerPrefs.GetInt("core_ratestore_inPromptMode"));
            Assert.True(menu.Button_InviteFriends.gameObject.activeSelf);

            Play.Start(chinese: true);
            Play.Offline();
            Play.Click(Play.View<V.TopPanel>().Buttons_TopRight[0]);
            Assert.False(Play.View<V.Menu>().Button_InviteFriends.gameObject.activeSelf);
            Assert.Empty(StandIn.Exceptions);
        }

        [Fact]
        public void ScoreSubmittedOffline_UpdatesStatsAndPlayerPrefs_ChecksTheHash_AndGameOverShowsIt()
        {
            CoreManager core = Play.Start();
            TestHead head = StartTestGame();
            BaseGame stats = core.GameStatMGR.GameStats[Game];
            // 1000 alone gives a rankscore of 1000, and 650 after it gives 850, so a new score
            // moves the rankscore rather than replacing it.
            Submit(head, 1000);
            Assert.Equal(1000, (int)stats.Rankscore);
            Submit(head, 650);
            Assert.Equal(850, (int)stats.Rankscore);
            // 99999 is over the game's maximum; the stored highscore, history entry and rankscore
            // all come out as the maximum instead.
            foreach (int score in new[] { 2000, 300, 1200, 99999 })
            {
                Submit(head, score);
            }
            int max = Game.GetMaxScoreByGame();
            Assert.Equal(max, (int)stats.Rankscore);
            // Five highscores are kept, best first, so 300, the lowest of six, is dropped; the
            // history keeps all six in the order played, and highscore1 is the second best, 2000.
            Assert.Equal(new[] { max, 2000, 1200, 1000, 650 }, stats.Highscores.Select(h => h.Score));
            Assert.All(stats.Highscores, h => Assert.Equal(DateTime.Today, h.Date.ToDateTime()));
            Assert.Equal("1000,650,2000,300,1200," + max, PlayerPrefs.GetString("game_local_memorygrid_history"));
            Assert.Equal(2000, PlayerPrefs.GetInt("game_local_memorygrid_highscore1"));

            List<string> errors = Errors();
            // A second manager built for the same local id loads the saved values back and passes
            // the hash check.
            GameStatManager fresh = new GameObject("GameStatManager").AddComponent<GameStatManager>();
            fresh.Construct("local");
            fresh.LoadAllExistingGamesFromPP();
            Assert.Equal(max, (int)fresh.GameStats[Game].Rankscore);
            Assert.Equal(stats.Highscores, fresh.GameStats[Game].Highscores);
            Assert.DoesNotContain(errors, e => e.Contains("HashedRankscore"));
            // Changing the saved rankscore without its hash makes the next load log a
            // HashedRankscore error naming the game; with ExitIfHacker set, the same load asks the
            // app to quit.
            PlayerPrefs.SetInt("game_local_memorygrid_rankscore", max - 50);
            fresh.Construct("local");
            fresh.LoadAllExistingGamesFromPP();
            Assert.Contains(errors, e => e.Contains("HashedRankscore in MemoryGrid"));
            core.ExitIfHacker = true;
            fresh.Construct("local");
            fresh.LoadAllExistingGamesFromPP();
            Assert.True(StandIn.QuitRequested);

            // The head is still loaded, so its game-over screen shows the last score, the maximum,
            // as Now, with 2000 from Today as the runner-up.
            head.GotoGameOver();
            Play.Seconds(2f);
            V.GameOver over = Play.View<V.GameOver>();
            Assert.Equal(max.ToString(), over.Text_Score.text);
            Assert.Equal(new[] { max.ToString(), "Now", "2000", "Today" }, new[] { over.HighscorePanel.HighscoreItems[0].Text_Score.text,
                over.HighscorePanel.HighscoreItems[0].Text_Ago.text, over.HighscorePanel.HighscoreItems[1].Text_Score.text, over.HighscorePanel.HighscoreItems[1].Text_Ago.text });
            Assert.Equal(max.ToString(), over.RankThing.RankItem_Rankscore.Text_Value.text);
            // The rank panel shows the new rankscore and a difference of the maximum minus 1200.
            Assert.Equal((max - 1200).ToString(), over.RankThing.RankItem_Rankscore.Text_Differ.text);

            Play.Click(over.Button_Continue);
            Assert.NotNull(Play.Screen<C.GameList>());
            // head == null uses Unity's overloaded equality, true for a destroyed object where
            // Assert.Null would not be.
            Assert.True(head == null);
            Assert.Empty(StandIn.Exceptions);
        }

        [Fact]
        public void Pause_StopsTime_ResumeRestoresIt_AndExitReturnsToGameList()
        {
            // Vibrate is saved as off before start, so the pause view's vibrate toggle shows off
            // while sound shows on; the main canvas stays hidden during play.
            CoreManager core = Play.Start(setup: c => PlayerPrefs.SetInt("core_vibrate", 0));
            TestHead head = StartTestGame();
            Assert.False(core.UIMGR.RectT_Canvas.gameObject.activeSelf);

            Play.Click(head.Button_Pause);
            // Pausing stops time and disables the pause button until Resume, which restores a time
            // scale of 1.
            Assert.Equal(0f, Time.timeScale);
            Assert.Equal(new[] { true, false }, new[] { Play.View<V.Pause>().Toggle_Sound.isOn, Play.View<V.Pause>().Toggle_Vibrate.isOn });
            Assert.NotNull(Play.Screen<C.Pause>());
            Assert.False(head.Button_Pause.interactable);
            Play.Click(Play.View<V.Pause>().transform.Find("Button_Resume").GetComponent<UnityEngine.UI.Button>());
            Assert.Equal(1f, Time.timeScale);
            Assert.True(head.Button_Pause.interactable);
            Assert.False(core.UIMGR.RectT_Canvas.gameObject.activeSelf);

            Play.Click(head.Button_Pause);
            // Exit also puts time back to 1 before returning to the game list, and the game's head
            // is destroyed.
            Play.Click(Play.View<V.Pause>().transform.Find("Button_Exit").GetComponent<UnityEngine.UI.Button>());
            Assert.Equal(1f, Time.timeScale);
            Assert.NotNull(Play.Screen<C.GameList>());
            Assert.True(head == null);
            Assert.Empty(StandIn.Exceptions);
        }

        [Fact]
        public void RatePrompt_ComesAfterItsCountdown_NotNowRestartsIt_DontShowAgainEndsIt()
        {
            // The countdown starts at 2: the first finished game lowers it to 1 and shows no box,
            // and the second shows the box.
            CoreManager core = Play.Start(setup: c => PlayerPrefs.SetInt("core_ratestore_gamesbacktoprompt", 2));
            Assert.Null(Finish(StartTestGame(), 100).Folder_RateBox.GetComponentsInChildren<RatePromptBox>().FirstOrDefault());
            Assert.Equal(1, PlayerPrefs.GetInt("core_ratestore_gamesbacktoprompt"));
            RatePromptBox box = Finish(StartTestGame(), 100).Folder_RateBox.GetComponentsInChildren<RatePromptBox>().FirstOrDefault();
            // Not now closes the box, sets the countdown to 15 games and leaves prompt mode on.
            Play.Click(box.Button_NotNow);
            Assert.True(box == null);
            Assert.Equal(15, PlayerPrefs.GetInt("core_ratestore_gamesbacktoprompt"));
            Assert.Equal(1, PlayerPrefs.GetInt("core_ratestore_inPromptMode"));

            Play.Start(setup: c => PlayerPrefs.SetInt("core_ratestore_gamesbacktoprompt", 1));
            box = Finish(StartTestGame(), 100).Folder_RateBox.GetComponentsInChildren<RatePromptBox>().FirstOrDefault();
            // Don't show again turns prompt mode off; after it a finished game shows no box, the
            // countdown stays at 0 and no store page is opened.
            Play.Click(box.Button_DontShowAgain);
            Assert.Equal(0, PlayerPrefs.GetInt("core_ratestore_inPromptMode"));
            Assert.Null(Finish(StartTestGame(), 100).Folder_RateBox.GetComponentsInChildren<RatePromptBox>().FirstOrDefault());
            Assert.Equal(0, PlayerPrefs.GetInt("core_ratestore_gamesbacktoprompt"));
            Assert.Empty(StandIn.OpenedUrls);
            Assert.Empty(StandIn.Exceptions);
        }

        [Fact]
        public void Sound_PlaysOnlyWhileOn_AndFailVibratesOnlyWhileVibrateIsOn()
        {
            CoreManager core = Play.Start();
            SoundManager sound = core.SoundMGR;
            Transform playing = sound.Folder_AudioSources.transform;
            // Each sound plays from a child object under Folder_AudioSources that is gone again
            // within 0.2 s.
            sound.PlaySound(sound.Prefabs_Core.Good);
            Assert.Equal(1, playing.childCount);
            Play.Seconds(0.2f);
            Assert.Equal(0, playing.childCount);

            sound.IsSoundOn = false;
            sound.PlaySound(sound.Prefabs_Core.Good);
            Assert.Equal(0, playing.childCount);
            // With sound off nothing plays, yet Fail still vibrates while vibrate is on; once
            // vibrate is off the count stays at 1.
            sound.PlaySound(sound.Prefabs_Core.Fail);
            Assert.Equal(1, StandIn.VibrationCount);
            core.PlayerPrefsMGR.Vibrate.IsVibrateOn = false;
            sound.PlaySound(sound.Prefabs_Core.Fail);
            Assert.Equal(1, StandIn.VibrationCount);
            Assert.Empty(StandIn.Exceptions);
        }
    }
}
