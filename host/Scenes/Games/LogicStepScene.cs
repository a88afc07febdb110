// LogicStep's scene: the HeadManager with its GameManager, the start panel (Level slider, Start button), the ladder area and
// the Ladder, Item and DifferItem prefabs, the keypad (off until a ladder stands), the 50 s TimeBar whose end loses the
// ladder, the invisible continue image, the level note and the operator sprites and step colours.
using BrainPacket.Mid;
using DralaTix.GameMisc;
using DralaTix.Prefab;
using UnityEngine;
using UnityEngine.UI;
using LS = DralaTix.Game.LogicStep;

namespace Host
{
    /// <summary>
    /// Build creates a GameManager under the portrait HeadManager, then its prefabs, ladder area,
    /// time bar, keypad, continue image, level slider and start panel.
    /// </summary>
    [GameScene(GameEnum.LogicStep)]
    public static class LogicStepScene
    {
        public static void Build()
        {
            GameSceneBase.CreateHeadManager<LS.HeadManager>(GameEnum.LogicStep, BaseHeadManager._ScreenOrientation.Portrait,
                h => h.GameMGR = Kit.Child<LS.GameManager>(h.transform, "GameManager", m =>
                {
                    Kit.Stretch(m.transform);
                    // Three step colours are appended to DifferColors: orange, light blue and
                    // light green.
                    m.DifferColors.AddRange(new[] { new Color(1f, 0.6f, 0.2f), new Color(0.3f, 0.7f, 1f), new Color(0.6f, 0.9f, 0.3f) });
                    // The ladder prefab uses the top-anchored row layout and keeps a reference to
                    // the manager. MinRowHeight 40 and MaxRowHeight 140 are the bounds given for
                    // its rows, and ItemSpacePercent is 0.2.
                    m.Prefabs.Ladder = Kit.Go<LS.Ladder>("Ladder", l =>
                    {
                        TopRow(l.transform);
                        l.GameMGR = m;
                        l.MinRowHeight = 40f;
                        l.MaxRowHeight = 140f;
                        l.ItemSpacePercent = 0.2f;
                    });
                    m.Prefabs.Item = Kit.Go<LS.Item>("Item", i => TopRow(i.transform));
                    // DifferItem and DifferItem2 are set up the same way. Both use the top row
                    // layout and link back to the manager.
                    m.Prefabs.DifferItem = Kit.Go<LS.DifferItem>("DifferItem", d => { d.GameMGR = m; TopRow(d.transform); });
                    m.Prefabs.DifferItem2 = Kit.Go<LS.DifferItem>("DifferItem2", d => { d.GameMGR = m; TopRow(d.transform); });
                    m.MiscObjects.LadderArea = Kit.Stretch(Kit.Child<RectTransform>(m.transform, "LadderArea"));
                    // When the 50 s bar ends, it calls OnLadderDone(false).
                    m.MiscObjects.TimeBar = GameSceneBase.TimeBar(m.transform, 50f, () => m.OnLadderDone(false));
                    m.MiscObjects.ReadyGo = GameSceneBase.ReadyGo(m.transform);
                    m.MiscObjects.Keypad = GameSceneBase.Keypad(m.transform, k =>
                    {
                        // The keypad is built deactivated, and its Apply event goes to
                        // OnKeypadEnter.
                        k.Activated = false;
                        k.OnApply.AddListener(m.OnKeypadEnter);
                    });
                    // The continue image is a button stretched over the manager. It is set
                    // inactive right after being built, and its click goes to
                    // Click_InvContinueImage.
                    Button next = Kit.Child<Button>(m.transform, "InvContinueImage", b => b.onClick.AddListener(m.Click_InvContinueImage));
                    m.MiscObjects.RectT_InvContinueImage = Kit.Stretch(next.transform);
                    next.gameObject.SetActive(false);
                    m.NonAction.SliderText = Kit.Child<SliderText>(m.transform, "SliderText", s => s.Slider = Kit.Child<Slider>(s.transform, "Slider", sl =>
                    {
                        // A slider minimum of 1 keeps the level from going below 1.
                        sl.minValue = 1f;
                        sl.onValueChanged.AddListener(s.OnSliderChange);
                    }));
                    m.NonAction.ShowHide_StartPanel = Kit.Child<ShowHide>(m.transform, "StartPanel", p =>
                        Kit.Child<Button>(p.transform, "Button_Start", b =>
                        {
                            // Listeners run in the order they were added, so the start panel is
                            // hidden before Click_StartGame runs.
                            b.onClick.AddListener(p.Hide);
                            b.onClick.AddListener(m.Click_StartGame);
                        }));
                }));
        }

        // A ladder row: the ladder's width, placed from its top.
        private static void TopRow(Transform t)
        {
            // The cast requires t to carry a RectTransform. Anchors along the full top edge, a
            // top-centre pivot and a sizeDelta of (0, 100) give a row exactly as wide as its
            // parent and 100 units high, hanging down from the parent's top.
            RectTransform rt = (RectTransform)t;
            rt.anchorMin = new Vector2(0f, 1f);
            rt.anchorMax = new Vector2(1f, 1f);
            rt.pivot = new Vector2(0.5f, 1f);
            rt.sizeDelta = new Vector2(0f, 100f);
        }
    }
}
