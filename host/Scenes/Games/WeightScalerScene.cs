// WeightScaler's scene: the HeadManager with its GameManager, the start panel (Level slider, Start button, tips), the countdown,
// the TimeBar (time up: ApplyResult), the seesaw area (a GridLayoutGroup2 beside it), the answer DragList, the SlideUnlock
// whose unlock applies the order, the Continue button, the level note, seven item sprites, and the WeightScale,
// AnswerButton and item Image prefabs.
using BrainPacket.Mid;
using DralaTix.GameMisc;
using DralaTix.Prefab;
using DralaTix.UI;
using DralaTix.UI.slideUnlock;
using UnityEngine;
using UnityEngine.UI;
using WS = DralaTix.Game.WeightScaler;

namespace Host
{
    [GameScene(GameEnum.WeightScaler)]
    public static class WeightScalerScene
    {
        /// <summary>
        /// Makes rt a full-width band between the `bottom` and `top` fractions of its parent's
        /// height; zero offsets put its edges exactly on the anchors. For example, 0.3 and 0.9 give
        /// a band over the middle 60 %.
        /// </summary>
        private static RectTransform Area(RectTransform rt, float bottom, float top)
        {
            rt.anchorMin = new Vector2(0f, bottom);
            rt.anchorMax = new Vector2(1f, top);
            rt.offsetMin = rt.offsetMax = Vector2.zero;
            return rt;
        }

        public static void Build()
        {
            GameSceneBase.CreateHeadManager<WS.HeadManager>(GameEnum.WeightScaler, BaseHeadManager._ScreenOrientation.Both,
                h => h.GameMGR = Kit.Child<WS.GameManager>(h.transform, "GameManager", m =>
                {
                    // The GameManager is stretched over the HeadManager, so the Area fractions
                    // below are fractions of the whole HeadManager rect.
                    Kit.Stretch(m.transform);
                    // Each round lasts 20 s. Time running out calls ApplyResult, the same method
                    // the slider's unlock calls, so both paths apply the order the same way.
                    m.MiscObjects.TimeBar = GameSceneBase.TimeBar(m.transform, 20f, m.ApplyResult);
                    m.MiscObjects.WeightScaleArea = Kit.Child<WS.WeightScaleArea>(m.transform, "WeightScaleArea", a =>
                    {
                        // The three bands stack without overlapping: SlideUnlock covers 0.05–0.12,
                        // DragList 0.15–0.25 and the seesaw area 0.3–0.9 of the height.
                        Area((RectTransform)a.transform, 0.3f, 0.9f);
                        // GridLayoutGroup2 is added on the area object itself, so it lays out the
                        // area's own children.
                        a.GridLayout = a.gameObject.AddComponent<WS.GridLayoutGroup2>();
                    });
                    m.MiscObjects.DragList = Kit.Child<DragList>(m.transform, "DragList", d =>
                    {
                        d.RectT = Area((RectTransform)d.transform, 0.15f, 0.25f);
                        // The DragList, like the SlideUnlock, takes the HeadManager's Canvas as
                        // its screen-size reference.
                        d.Canvas_ScreenSize = h.Canvas;
                    });
                    m.MiscObjects.SlideUnlock = Kit.Child<SlideUnlock>(m.transform, "SlideUnlock", s =>
                    {
                        s.RectT = Area((RectTransform)s.transform, 0.05f, 0.12f);
                        s.Canvas_ScreenSize = h.Canvas;
                        // The handle is pinned to the left edge at full height (anchor x 0, y from
                        // 0 to 1), with its pivot at its left middle and a width of 150. It is
                        // shifted right by the SlideUnlock's HandleOffset, using the value that
                        // field holds when the handle is built.
                        s.Handle = Kit.Child<Handle>(s.transform, "Handle", hd =>
                        {
                            hd.RectT = (RectTransform)hd.transform;
                            hd.RectT.anchorMin = Vector2.zero;
                            hd.RectT.anchorMax = new Vector2(0f, 1f);
                            hd.RectT.pivot = new Vector2(0f, 0.5f);
                            hd.RectT.sizeDelta = new Vector2(150f, 0f);
                            hd.RectT.anchoredPosition = new Vector2(s.HandleOffset, 0f);
                        });
                        // Completing the slide calls ApplyResult, as time running out does.
                        s.OnUnlock.AddListener(m.ApplyResult);
                    });
                    m.NonAction.ReadyGo = GameSceneBase.ReadyGo(m.transform);
                    m.NonAction.Button_Continue = Kit.Child<Button>(m.transform, "Button_Continue", b => b.onClick.AddListener(m.Click_GameDoneContinue));
                    // The Continue button is wired and then deactivated, so it starts hidden.
                    m.NonAction.Button_Continue.gameObject.SetActive(false);
                    // Seven item sprites, each a 1×1 texture. Their pivot is the bottom-left
                    // corner (Vector2.zero), unlike the centred pivot of the other sprites built
                    // here.
                    m.NonAction.AllSprites = new Sprite[7];
                    for (int i = 0; i < m.NonAction.AllSprites.Length; i++)
                    {
                        m.NonAction.AllSprites[i] = Sprite.Create(new Texture2D(1, 1), new Rect(0f, 0f, 1f, 1f), Vector2.zero);
                    }
                    m.NonAction.StartPanel = Kit.Child<WS.StartPanel>(m.transform, "StartPanel", p =>
                    {
                        p.Slider_Level = Kit.Child<SliderText>(p.transform, "Slider_Level", s =>
                        {
                            s.Slider = Kit.Child<Slider>(s.transform, "Slider", sl =>
                            {
                                // The level cannot go below 1. A slider move calls
                                // SliderText.OnSliderChange, and the SliderText's own
                                // OnValueChange then calls the panel's OnLevelChange.
                                sl.minValue = 1f;
                                sl.onValueChanged.AddListener(s.OnSliderChange);
                            });
                            s.OnValueChange.AddListener(p.OnLevelChange);
                        });
                        Kit.Child<Button>(p.transform, "Button_Start", b => b.onClick.AddListener(m.Click_StartGame));
                        // the tips above Easy are locked until the level reached allows them (Construct unlocks them)
                        p.Button_TipNormal = Kit.Child<Button>(p.transform, "Button_TipNormal", b => b.interactable = false);
                        p.Button_TipHard = Kit.Child<Button>(p.transform, "Button_TipHard", b => b.interactable = false);
                        p.Button_TipVeryHard = Kit.Child<Button>(p.transform, "Button_TipVeryHard", b => b.interactable = false);
                    });
                    // shown by its default clip, tipped by "left" or "right" (a balanced one stays level), hidden and destroyed by "hide"
                    m.Prefabs.WeightScale = Kit.Go<WS.WeightScale>("WeightScale", w =>
                    {
                        // The prefab starts on the Equal side. All four clips last 0.25 s, and
                        // only Show and Hide end in callback events.
                        w.WinSide = WS.WinSide.Equal;
                        w.Animator = w.gameObject.AddComponent<Animator>();
                        StandIn.AddClip(w.Animator, null, "Show", 0.25f, "Anim_OnShowDone");
                        StandIn.AddClip(w.Animator, "left", "Left", 0.25f);
                        StandIn.AddClip(w.Animator, "right", "Right", 0.25f);
                        StandIn.AddClip(w.Animator, "hide", "Hide", 0.25f, "Anim_OnHideDone");
                    });
                    m.Prefabs.Image = Kit.Go<Image>("Image");
                    // The answer button is built so that one object can be shown and hidden,
                    // clicked and dragged.
                    m.Prefabs.AnswerButton = Kit.Go<WS.AnswerButton>("AnswerButton", a =>
                    {
                        a.RectT = (RectTransform)a.transform;
                        a.ShowHide = a.gameObject.AddComponent<ShowHide>();
                        a.ShowHide.Animator = a.gameObject.AddComponent<Animator>();
                        a.Button = a.gameObject.AddComponent<Button>();
                        // The button tints an Image on its own object, added here; Kit's Deep only
                        // adds an Image when targetGraphic is still null.
                        a.Button.targetGraphic = a.gameObject.AddComponent<Image>();
                        // The visible Image is a stretched child. Stretch returns its
                        // RectTransform, so GetComponent is used to fetch the Image back.
                        a.Image = Kit.Stretch(Kit.Child<Image>(a.transform, "Image").transform).GetComponent<Image>();
                        a.DragItem = a.gameObject.AddComponent<DragItem>();
                        // The DragItem moves the answer button's own RectTransform.
                        a.DragItem.RectT = a.RectT;
                        // Image_Target is a stretched child carrying a DragItemTarget that points
                        // back at this DragItem, and the DragItem keeps that child's Image.
                        a.DragItem.Image_Target = Kit.Stretch(Kit.Child<Image>(a.transform, "Image_Target", t =>
                            t.gameObject.AddComponent<DragItemTarget>().DragItem = a.DragItem).transform).GetComponent<Image>();
                    });
                }));
        }
    }
}
