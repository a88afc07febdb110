// ShapeProcess and SpatialProcess: one game code, two scenes; the GameManager's CurGameType picks shape or spatial cards.
using BrainPacket.Mid;
using DralaTix.Game.ShapeProcess;
using DralaTix.GameMisc;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    [GameScene(GameEnum.ShapeProcess)]
    public static class ShapeProcessScene
    {
        public static void Build()
        {
            Make(GameEnum.ShapeProcess, GameType.Shapes);
        }

        /// <summary>
        /// Shared by both scenes. It builds the whole head manager for `game` and passes `type` to
        /// the GameManager, so the two scenes differ only in those two enum values.
        /// </summary>
        public static void Make(GameEnum game, GameType type)
        {
            GameSceneBase.CreateHeadManager<HeadManager>(game, BaseHeadManager._ScreenOrientation.Both, h =>
            {
                // Six shapes and six colours, kept index-aligned. Each sprite is a 1×1 texture
                // with a centred pivot.
                h.Sprite_Shapes = new Sprite[6];
                h.Sprite_Colors = new Color[6];
                for (int i = 0; i < 6; i++)
                {
                    h.Sprite_Shapes[i] = Sprite.Create(new Texture2D(1, 1), new Rect(0f, 0f, 1f, 1f), new Vector2(0.5f, 0.5f));
                    // Red rises and green falls by one sixth per index while blue stays 0.5. For
                    // example, i = 0 gives (0, 1, 0.5), i = 3 gives (0.5, 0.5, 0.5) and i = 5
                    // gives about (0.83, 0.17, 0.5).
                    h.Sprite_Colors[i] = new Color(i / 6f, 1f - i / 6f, 0.5f);
                }
                // FadeOut takes a Card and serves as the wire for both card prefabs, so each card
                // gets the same fade-out Animator.
                h.Prefab_ShapeCard = Kit.Go<ShapeCard>("ShapeCard", FadeOut);
                h.Prefab_SpatialCard = Kit.Go<SpatialCard>("SpatialCard", c =>
                {
                    FadeOut(c);
                    // Three dot slots, Dot0 to Dot2, are made as children of the card, in index
                    // order.
                    c.DotRects = new RectTransform[3];
                    for (int i = 0; i < 3; i++)
                    {
                        c.DotRects[i] = Kit.Child<RectTransform>(c.transform, "Dot" + i);
                    }
                });
                h.GameMGR = Kit.Child<GameManager>(h.transform, "GameManager", m =>
                {
                    m.CurGameType = type;
                    m.Time_CardMove = 0.3f;
                    // Each round lasts 60 s; time running out calls OnTimeOut.
                    m.MiscObjects.TimeBar = GameSceneBase.TimeBar(m.transform, 60f, m.OnTimeOut);
                    m.MiscObjects.CountdownTimer = GameSceneBase.ReadyGo(m.transform);
                    m.MiscObjects.BonusUI = GameSceneBase.BonusUI(m.transform);
                    m.MiscObjects.Prefab_ResultPopup = GameSceneBase.ResultPopup();
                    m.NonActionObjects.ShowHide_StartBoxGame1 = Kit.Child<ShowHide>(m.transform, "StartBoxGame1",
                        s => Kit.Child<Button>(s.transform, "Button_Start", b => b.onClick.AddListener(m.Click_StartGame)));
                    // Yes and No share Click_YesOrNo and are told apart only by the bool each
                    // passes.
                    Kit.Child<Button>(m.transform, "Button_Yes", b => b.onClick.AddListener(() => m.Click_YesOrNo(true)));
                    Kit.Child<Button>(m.transform, "Button_No", b => b.onClick.AddListener(() => m.Click_YesOrNo(false)));
                });
            });
        }

        // A card's Animator: its fade-out clip ends in FadeOutDone.
        private static void FadeOut(Card card)
        {
            // The Animator is added to the card's own GameObject, so each card instantiated from
            // the prefab plays its own fade.
            card.Animator = card.gameObject.AddComponent<Animator>();
            StandIn.AddClip(card.Animator, "fadeout", "FadeOut", 0.2f, "FadeOutDone");
        }
    }

    [GameScene(GameEnum.SpatialProcess)]
    public static class SpatialProcessScene
    {
        public static void Build()
        {
            // Same build as ShapeProcess; only the GameEnum and the SpatialTable card type differ.
            ShapeProcessScene.Make(GameEnum.SpatialProcess, GameType.SpatialTable);
        }
    }
}
