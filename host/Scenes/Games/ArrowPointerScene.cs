// ArrowPointer's scene: the HeadManager with its GameManager, the two start panels with their Start buttons, the arrow area
// with its result popup template, the Swiper sending swipes to Swipe, the 60 s TimeBar, and the five-arrow prefab.
using BrainPacket.Mid;
using DralaTix.GameMisc;
using DralaTix.Prefab;
using UnityEngine;
using UnityEngine.UI;
using AP = DralaTix.Game.ArrowPointer;

namespace Host
{
    /// <summary>
    /// RegisterAll finds this attribute and registers Build under the name "ArrowPointer".
    /// </summary>
    [GameScene(GameEnum.ArrowPointer)]
    public static class ArrowPointerScene
    {
        public static void Build()
        {
            // Portrait scene; everything the game needs is built inside the wire callback and hung
            // under the GameManager assigned to GameMGR.
            GameSceneBase.CreateHeadManager<AP.HeadManager>(GameEnum.ArrowPointer, BaseHeadManager._ScreenOrientation.Portrait,
                h => h.GameMGR = Kit.Child<AP.GameManager>(h.transform, "GameManager", m =>
                {
                    Kit.Stretch(m.transform);
                    m.ResultPopTimeStay = 0.3f;
                    // A one-element prefab array: an arrow object whose Arrows holds five child
                    // rects, Arrow0 to Arrow4.
                    m.Prefab_ArrowObjects = new[] { Kit.Go<AP.ArrowObject>("ArrowObject", a =>
                    {
                        a.StackYSize = 1.5f;
                        a.Animator = a.gameObject.AddComponent<Animator>();
                        // The "hide" trigger plays a 0.2 s Hide clip whose event calls OnHideDone.
                        StandIn.AddClip(a.Animator, "hide", "Hide", 0.2f, "OnHideDone");
                        a.WidthRatio = 3f;
                        a.Arrows = new RectTransform[5];
                        for (int i = 0; i < 5; i++)
                        {
                            a.Arrows[i] = Kit.Child<RectTransform>(a.transform, "Arrow" + i);
                        }
                    }) };
                    m.NonActionObjects.ArrowArea = Kit.Stretch(Kit.Child<RectTransform>(m.transform, "ArrowArea"));
                    // Made a child of ArrowArea, so its position is measured in ArrowArea's space.
                    m.NonActionObjects.ResultPopupTemplate = Kit.Child<RectTransform>(m.NonActionObjects.ArrowArea, "ResultPopupTemplate");
                    m.NonActionObjects.StartPanel_Game1 = StartPanel(m, "StartPanel_Game1");
                    m.NonActionObjects.StartPanel_Game2 = StartPanel(m, "StartPanel_Game2");
                    // Only Game1's start panel is visible at first.
                    m.NonActionObjects.StartPanel_Game2.gameObject.SetActive(false);
                    // A 60 s timer; when it reaches zero, OnTimeUp calls OnGameDone.
                    m.MiscObjects.Timebar = GameSceneBase.TimeBar(m.transform, 60f, m.OnGameDone);
                    m.MiscObjects.CountdownTimer = GameSceneBase.ReadyGo(m.transform);
                    m.MiscObjects.BonusUI = GameSceneBase.BonusUI(m.transform);
                    // a popup of its own size (not stretched): it is moved from the arrow to the whole ArrowArea
                    m.MiscObjects.Prefab_ResultPopup = GameSceneBase.ResultPopup(r =>
                    {
                        RectTransform rt = (RectTransform)r.transform;
                        // With both anchors at the centre, sizeDelta is the real size, 150 by 150
                        // units.
                        rt.anchorMin = rt.anchorMax = new Vector2(0.5f, 0.5f);
                        rt.sizeDelta = new Vector2(150f, 150f);
                    });
                    m.MiscObjects.Swiper = Kit.Child<Swiper>(m.transform, "Swiper", s =>
                    {
                        Kit.Stretch(s.transform);
                        // Stretched over the GameManager so a swipe anywhere on it reaches
                        // m.Swipe.
                        s.OnSwipe.AddListener(m.Swipe);
                    });
                }));
        }

        private static ShowHide StartPanel(AP.GameManager m, string name)
        {
            // Listeners run in the order they were added, so the panel hides before Click_Start
            // runs.
            return Kit.Child<ShowHide>(m.transform, name, p => Kit.Child<Button>(p.transform, "Button_Start", b =>
            {
                b.onClick.AddListener(p.Hide);
                b.onClick.AddListener(m.Click_Start);
            }));
        }
    }
}
