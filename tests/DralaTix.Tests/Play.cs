// Shared helpers of the tests that play through the main scene as host/ builds it, clicking the screens' own buttons.
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using BrainPacket.Mid;
using DralaTix.Core;
using DralaTix.GameMisc;
using Host;
using UnityEngine;
using C = DralaTix.UI.Controller;
using V = DralaTix.UI.View;

namespace DralaTix.Tests
{
    public static class Play
    {
        public static CoreManager Core
        {
            get { return CoreManager.Inst; }
        }

        // A fresh start: the stand-in's state (objects, time, PlayerPrefs, recordings, the random sequence), the game's one static (CoreManager.Inst),
        // the last game scene's head, and the web calls (to game-server.example) sent to a closed local port, so they fail at once.
        // A test with a server stand-in sets http_proxy after this.
        public static void Reset()
        {
            StandIn.Reset();
            // A fixed seed gives every test the same random sequence.
            UnityEngine.Random.InitState(1);
            CoreManager.Inst = null;
            GameSceneBase.Head = null;
            Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:9");
        }

        // Reset, the main scene built (game scenes registered), `setup` (scene settings, PlayerPrefs), then the first frame:
        // CoreManager.Start opens Login (Login2 in the Chinese build).
        public static CoreManager Start(bool showAds = false, bool chinese = false, Action<CoreManager> setup = null)
        {
            Reset();
            CoreManager core = MainScene.Build(showAds, chinese);
            if (setup != null)
            {
                setup(core);
            }
            Seconds(0.1f);
            return core;
        }

        public static void Seconds(float seconds)
        {
            // Seconds turn into frames at 60 per second, rounded up: 0.1 s is 6 frames, 1 s is 60.
            // A wait of 0 steps no frame at all.
            StandIn.Step(Mathf.CeilToInt(seconds * 60f));
        }

        // Frames until `done`, with a few ms of real time between them (server replies arrive on a worker thread);
        // fails after maxSeconds of real time.
        public static void Until(Func<bool> done, float maxSeconds = 30f)
        {
            Stopwatch watch = Stopwatch.StartNew();
            // done is checked before any frame, so a condition already met steps nothing.
            while (!done())
            {
                if (watch.Elapsed.TotalSeconds > maxSeconds)
                {
                    throw new TimeoutException("not done after " + maxSeconds + " s");
                }
                StandIn.Step();
                Thread.Sleep(2);
            }
        }

        // The screen now up (UIManager's current controller) as T, or null.
        public static T Screen<T>() where T : Component
        {
            GameObject cur = Core.UIMGR.CurController;
            return cur == null ? null : cur.GetComponent<T>();
        }

        // The newest active view of type T in the main canvas.
        public static T View<T>() where T : Component
        {
            return Core.UIMGR.RectT_Canvas.GetComponentsInChildren<T>().LastOrDefault();
        }

        // A tap on the object (Button.onClick if interactable, a Toggle flips), then `wait` seconds of frames.
        public static void Click(Component target, float wait = 1f)
        {
            // A click nothing takes fails here, at the screen it was meant for, instead of in a
            // later step.
            if (StandIn.Click(target.gameObject) == null)
            {
                throw new InvalidOperationException("nothing took the click on " + target.name);
            }
            Seconds(wait);
        }

        // A number typed on a Keypad as a player taps its keys (found by name under it): ± first if negative, the digits, then Apply.
        public static void Type(DralaTix.Prefab.Keypad keypad, int value)
        {
            // For example, -305 taps PositiveNegative, 3, 0, 5, Apply, and 0 taps 0, Apply.
            string[] digits = Mathf.Abs(value).ToString().Select(c => c.ToString()).ToArray();
            foreach (string key in (value < 0 ? new[] { "PositiveNegative" } : new string[0]).Concat(digits).Concat(new[] { "Apply" }))
            {
                // A wait of 0 means the keys are tapped with no frame between them.
                Click(keypad.transform.Find("Button_" + key), 0f);
            }
        }

        // From Login (or Login2): Play offline, to Home.
        public static void Offline()
        {
            if (Screen<C.Login2>() != null)
            {
                Click(View<V.Login2>().Box_Login.Button_PlayOffline);
            }
            else
            {
                Click(View<V.Login>().Button_Offline);
            }
        }

        // As a player gets to a game's page, from whatever screen is up: Login/Login2 → offline → Home → Games → the game's
        // category in the search panel → the game's item; GameOver → Continue; another game's page → Back.
        public static V.GamePage GamePage(GameEnum game)
        {
            // Each pass acts once and then looks again. Login → Home → Games → item → page takes
            // about four passes. The cap of eight ends a screen that never changes in the "did not
            // reach" exception instead of looping forever.
            for (int i = 0; i < 8; i++)
            {
                C.GamePage page = Screen<C.GamePage>();
                // The title is matched against the localized name in the Chinese build and the
                // enum name otherwise. A page of any other game falls through to Back below.
                if (page != null && Title() == (Core.IsChineseVersion ? DralaTix.Misc.ChineseMisc.GetGameName(game) : game.ToString()))
                {
                    return View<V.GamePage>();
                }
                if (Screen<C.Login>() != null || Screen<C.Login2>() != null)
                {
                    Offline();
                }
                else if (Screen<C.Home>() != null)
                {
                    Click(View<V.Home>().Button_Games);
                }
                else if (Screen<C.GameList>() != null)
                {
                    V.GameList list = View<V.GameList>();
                    GameCategory cat = game.GetGameCategoryByGame();
                    // The filter is clicked only when another category is selected, so an already
                    // filtered list goes straight to the item.
                    if (list.CurSearchCategory != cat)
                    {
                        Click(list.SearchPanel.SearchFilterItemsDic[cat], 0.5f);
                    }
                    // First throws if the game is not among the loaded items of that category.
                    Click(list.LoadedGameItems.First(item => item.GameEnum == game).Button);
                }
                else if (Screen<C.GameOver>() != null)
                {
                    Click(View<V.GameOver>().Button_Continue);
                }
                else if (page != null)
                {
                    Click(View<V.TopPanel>().Button_Back);
                }
                else
                {
                    throw new InvalidOperationException("no way to a game page from " + Core.UIMGR.CurController.name);
                }
            }
            throw new InvalidOperationException("did not reach " + game);
        }

        // Starts a game as GamePage's Play button does: GamePage(game), Play → CoreManager.LoadGame → the scene registered
        // under the game's name is built on the next frame → its HeadManager's Start (UI canvas hidden) → StartGame.
        // Returns that HeadManager (GameSceneBase.Head), after `wait` seconds of frames.
        public static T LoadGame<T>(GameEnum game, float wait = 1f) where T : BaseHeadManager
        {
            Click(GamePage(game).Button_Play, wait);
            T head = GameSceneBase.Head as T;
            // The GameEnum check keeps a head left by an earlier game in the same test from
            // passing as the new one.
            if (head == null || head.GameEnum != game)
            {
                throw new InvalidOperationException("no scene of " + game + " was loaded");
            }
            return head;
        }

        public static string Title()
        {
            V.TopPanel top = View<V.TopPanel>();
            return top == null ? null : top.Text_Title.text;
        }

        // Puts a game's stats for the offline player ("local") into PlayerPrefs with the game's own writer (BaseGame.PP_SetVariables,
        // hash included; needs the CoreManager: Start first). Keys: game_local_<game lowercased>_<rankscore|highscore0|history|...>.
        public static void SeedStats(GameEnum game, int rankscore, int highscore, string history)
        {
            // The stats of the offline player must be constructed before GameStats holds the game.
            Core.GameStatMGR.Construct("local");
            GameStats.BaseGame stats = Core.GameStatMGR.GameStats[game];
            // The other fields get their first-time values before the two given ones are set.
            stats.InitializeFirstTimeNewPlayer();
            stats.Rankscore = rankscore;
            stats.Highscore = new MyLib.ValueTypes.ScoreDate(highscore, MyLib.ValueTypes.Date.CreateDateFromDateTime(DateTime.Today));
            stats.PP_SetVariables();
            PlayerPrefs.SetString(stats.PPPreName + "history", history);
        }
    }
}
