// Game scenes: CoreManager.LoadGame(g) loads the scene named g.ToString(). Each game's scene is its own file under
// host/Scenes/Games, a static class marked [GameScene(GameEnum.X)] with a static void Build(); RegisterAll finds them.
// Example (host/Scenes/Games/FooScene.cs, for a made-up game Foo whose GameManager keeps a TimeBar in a [Serializable] holder):
//   [GameScene(GameEnum.Foo)]
//   public static class FooScene
//   {
//       public static void Build()
//       {
//           GameSceneBase.CreateHeadManager<Foo.HeadManager>(GameEnum.Foo, BaseHeadManager._ScreenOrientation.Portrait,
//               h => h.GameMGR = Kit.Child<Foo.GameManager>(h.transform, "GameManager", m =>
//               {
//                   m.Prefab_Tile = Kit.Go<Foo.Tile>("Tile");
//                   m.MiscObjects.TimeBar = GameSceneBase.TimeBar(m.transform, 60f, m.OnTimeUp);
//               }));
//       }
//   }
using System;
using System.Reflection;
using BrainPacket.Mid;
using DralaTix.GameMisc;
using DralaTix.Prefab;
using DralaTix.Prefab.bar;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class GameSceneAttribute : Attribute
    {
        public readonly GameEnum Game;

        public GameSceneAttribute(GameEnum game)
        {
            Game = game;
        }
    }

    public static class GameScenes
    {
        // Registers every [GameScene] class's Build under its GameEnum name (StandIn keeps them across Reset).
        public static void RegisterAll()
        {
            foreach (Type type in typeof(GameScenes).Assembly.GetTypes())
            {
                foreach (GameSceneAttribute scene in type.GetCustomAttributes<GameSceneAttribute>())
                {
                    Action build = (Action)Delegate.CreateDelegate(typeof(Action), type.GetMethod("Build", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static));
                    StandIn.RegisterScene(scene.Game.ToString(), build);
                }
            }
        }
    }

    // What every game scene holds.
    public static class GameSceneBase
    {
        // The HeadManager of the game scene built last (tests reach the running game through it).
        public static BaseHeadManager Head;

        // The scene's root Canvas carrying the game's HeadManager T with its standard fields: Canvas, GRaycaster, Camera_Game,
        // the scene's own EventSystem (destroyed by Start when the main scene runs), Button_Pause (OnClick: PauseGame), GameEnum,
        // ScreenOrientation. `wire` then sets the game's own references (e.g. GameMGR); the rest is filled all the way down.
        public static T CreateHeadManager<T>(GameEnum game, BaseHeadManager._ScreenOrientation orientation = BaseHeadManager._ScreenOrientation.Both, Action<T> wire = null) where T : BaseHeadManager
        {
            T head = Kit.Make<T>(game + "_HeadManager", null, h =>
            {
                h.Canvas = h.gameObject.AddComponent<Canvas>();
                h.GRaycaster = h.gameObject.AddComponent<GraphicRaycaster>();
                h.Camera_Game = Kit.Child<Camera>(h.transform, "Camera_Game");
                h.EventSystem = Kit.Child<EventSystem>(h.transform, "EventSystem");
                h.Button_Pause = Kit.Child<Button>(h.transform, "Button_Pause", b => b.onClick.AddListener(h.PauseGame));
                h.GameEnum = game;
                h.ScreenOrientation = orientation;
                if (wire != null)
                {
                    wire(h);
                }
            });
            Head = head;
            return head;
        }

        // Shared widgets: ReadyGo (inactive until StartCountdown), TimeBar with its ValueBar (OnTimeUp calls onTimeUp), Keypad, BonusUI.
        public static ReadyGo ReadyGo(Transform parent)
        {
            ReadyGo r = Kit.Child<ReadyGo>(parent, "ReadyGo");
            r.gameObject.SetActive(false);
            return r;
        }

        public static TimeBar TimeBar(Transform parent, float maxTime, UnityEngine.Events.UnityAction onTimeUp = null)
        {
            return Kit.Child<TimeBar>(parent, "TimeBar", t =>
            {
                t.MaxTime = maxTime;
                t.ValueBar = Kit.Child<ValueBar>(t.transform, "ValueBar", v =>
                {
                    v.Background = Kit.Stretch(Kit.Child<RectTransform>(v.transform, "Background"));
                    v.Bar = Kit.Stretch(Kit.Child<RectTransform>(v.transform, "Bar"));
                });
                if (onTimeUp != null)
                {
                    t.OnTimeUp.AddListener(onTimeUp);
                }
            });
        }

        // The ResultPopup prefab: ResultPopup and PopupAndDestroy on one object with its Animator, whose default clip pops it in
        // (then it stays Time_Stay) and whose "hide" clip pops it out and destroys it. `wire` sets the prefab's own values.
        public static GameObject ResultPopup(Action<ResultPopup> wire = null)
        {
            return Kit.Go<ResultPopup>("ResultPopup", r =>
            {
                r.PopupAndDestroy = r.gameObject.AddComponent<PopupAndDestroy>();
                r.PopupAndDestroy.Animator = r.gameObject.AddComponent<Animator>();
                r.PopupAndDestroy.AnimationSpeed = 1f;
                StandIn.AddClip(r.PopupAndDestroy.Animator, null, "PopIn", 0.25f, "Anim_PopInDone");
                StandIn.AddClip(r.PopupAndDestroy.Animator, "hide", "PopOut", 0.25f, "Anim_PopOutDone");
                if (wire != null)
                {
                    wire(r);
                }
            });
        }

        // The Keypad with its keys: Button_0 to Button_9 (AddNumber), Button_PositiveNegative, Button_Clear, Button_Apply.
        public static Keypad Keypad(Transform parent, Action<Keypad> wire)
        {
            return Kit.Child<Keypad>(parent, "Keypad", k =>
            {
                for (int i = 0; i < 10; i++)
                {
                    int n = i;
                    Kit.Child<Button>(k.transform, "Button_" + n, b => b.onClick.AddListener(() => k.AddNumber(n)));
                }
                Kit.Child<Button>(k.transform, "Button_PositiveNegative", b => b.onClick.AddListener(k.Click_PositiveNegative));
                Kit.Child<Button>(k.transform, "Button_Clear", b => b.onClick.AddListener(k.Clear));
                Kit.Child<Button>(k.transform, "Button_Apply", b => b.onClick.AddListener(k.Click_Apply));
                wire(k);
            });
        }

        public static BonusUI BonusUI(Transform parent)
        {
            return Kit.Child<BonusUI>(parent, "BonusUI", b => b.Bar_Combo = Screens.Bar(b.transform, "Bar_Combo"));
        }
    }
}
