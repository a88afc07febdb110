// AlphabetSort: pick a level (2 and 3 locked until unlocked), Ready, then tap the gap among four sorted letters where the shown
// letter belongs. The level buttons also hide the level panel; the scene holds no CurChar until the first letter comes.
// A MultiLayoutSetter over the whole screen lays the action buttons out anew when the screen turns.
using BrainPacket.Mid;
using DralaTix.Game.AlphabetSort;
using DralaTix.GameMisc;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// GameScenes.RegisterAll finds this attribute and registers Build under the name
    /// "AlphabetSort".
    /// </summary>
    [GameScene(GameEnum.AlphabetSort)]
    public static class AlphabetSortScene
    {
        public static void Build()
        {
            // Orientation stays at the default Both; the wire callback creates the GameManager
            // under the head and sets its references.
            HeadManager head = GameSceneBase.CreateHeadManager<HeadManager>(GameEnum.AlphabetSort, wire: h =>
                h.GameMGR = Kit.Child<GameManager>(h.transform, "GameManager", m =>
                {
                    MiscRef r = m.MiscRef;
                    // The bar's maximum is GameManager.OrgPlayTimeNonMaster, and when it reaches
                    // zero OnTimeUp calls m.OnGameDone.
                    r.TimeBar = GameSceneBase.TimeBar(m.transform, GameManager.OrgPlayTimeNonMaster, m.OnGameDone);
                    r.StrikeBar = Kit.Child<DralaTix.Prefab.bar.SimpleBar>(m.transform, "StrikeBar", s => s.Bar = Screens.Bar(s.transform, "Bar"));
                    r.CountdownTimer = GameSceneBase.ReadyGo(m.transform);
                    r.BonusUI = GameSceneBase.BonusUI(m.transform);
                    r.BonusUI.gameObject.SetActive(false);
                    // Kit.Go makes a standalone object rather than a child of the scene, and it is
                    // kept as a prefab.
                    r.Prefab_CurChar = Kit.Go<CurChar>("CurChar");
                    r.TextFader_GameOver = Kit.Child<TextFader>(m.transform, "TextFader_GameOver");
                    r.TextFader_GameOver.gameObject.SetActive(false);
                    // A Button is added next to the ShowHide, and its click calls Click_Ready.
                    r.Button_Ready = Kit.Child<ShowHide>(m.transform, "Button_Ready",
                        s => s.gameObject.AddComponent<Button>().onClick.AddListener(m.Click_Ready));
                    r.Button_Ready.gameObject.SetActive(false);
                    SelectLevel select = Kit.Child<SelectLevel>(m.transform, "SelectLevel", s =>
                    {
                        s.ShowHide_Panel = Kit.Child<ShowHide>(s.transform, "Panel");
                        // Level buttons are made under ShowHide_Panel, so the panel has to be
                        // assigned on the line before.
                        s.Button_Level1 = LevelButton(s, m, 1);
                        s.Button_Level2 = LevelButton(s, m, 2);
                        s.Button_Level3 = LevelButton(s, m, 3);
                    });
                    // These are the same Button objects the select panel holds, not copies, so
                    // changes the game makes to them show on that panel.
                    m.StartPanelMisc.Button_Level2 = select.Button_Level2;
                    m.StartPanelMisc.Button_Level3 = select.Button_Level3;
                    m.HelpLetters = Kit.Child<HelpLetters>(m.transform, "HelpLetters", l =>
                    {
                        l.ShowHide = l.gameObject.AddComponent<ShowHide>();
                        l.ShowHide.Animator = l.gameObject.AddComponent<Animator>();
                        l.ColorTag_Highlight = "color=#FFD200";
                        l.ColorTag_Focused = "color=#FF4040";
                    });
                    m.ActionButtons = Kit.Child<ActionButtons>(m.transform, "ActionButtons", a =>
                    {
                        a.Animator = a.gameObject.AddComponent<Animator>();
                        // The "show" and "hide" triggers each get a 0.25-second clip tied to the
                        // OnShowDone or OnHideDone event.
                        StandIn.AddClip(a.Animator, "show", "Show", 0.25f, "OnShowDone");
                        StandIn.AddClip(a.Animator, "hide", "Hide", 0.25f, "OnHideDone");
                        a.Color_Normal = Color.white;
                        a.Color_Correct = Color.green;
                        a.Color_InCorrect = Color.red;
                        // Four letters leave five gaps: one before the first letter, three between
                        // letters and one after the last, so there are four texts and five
                        // buttons.
                        a.Texts = new TextMeshProUGUI[4];
                        for (int i = 0; i < 4; i++)
                        {
                            a.Texts[i] = Kit.Child<TextMeshProUGUI>(a.transform, "Text" + i);
                        }
                        a.Buttons = new Button[5];
                        for (int i = 0; i < 5; i++)
                        {
                            // Copies i because a C# for-loop variable is shared by all iterations;
                            // without the copy, every button would pass 5.
                            int gap = i;
                            a.Buttons[i] = Kit.Child<Button>(a.transform, "Button" + i, b => b.onClick.AddListener(() => m.ButtonClick(gap)));
                        }
                    });
                    m.ActionButtons.gameObject.SetActive(false);
                    // lays the action buttons out for the screen's orientation (portrait or landscape, normal or expert)
                    Kit.Child<MultiLayoutSetter>(m.transform.parent, "MultiLayoutSetter", s =>
                    {
                        // Stretched to fill the head, so the setter covers the whole screen area.
                        Kit.Stretch(s.transform);
                        s.GameMGR = m;
                        s.CurScreenOrientation = MultiLayoutSetter.ScreenOrientation.Portrait;
                        s.MultiLayout = s.gameObject.AddComponent<MultiLayout>();
                        // One target only, so each layout needs exactly one preset at index 0.
                        s.MultiLayout.Targets = new[] { (RectTransform)m.ActionButtons.transform };
                        s.MultiLayout.Layouts = new System.Collections.Generic.List<MultiLayout.Layout>();
                        // The order of names sets the layout indices 0 to 3.
                        string[] names = { "portrait_normal", "portrait_expert", "landscape_normal", "landscape_expert" };
                        for (int i = 0; i < names.Length; i++)
                        {
                            RectTransform preset = Kit.Child<RectTransform>(s.transform, "Preset_" + names[i]);
                            // Each band is 0.3 high and moves up 0.1 per layout; for i = 2 it
                            // spans y 0.2 to 0.5.
                            preset.anchorMin = new Vector2(0f, 0.1f * i);
                            preset.anchorMax = new Vector2(1f, 0.1f * i + 0.3f);
                            // Presets stay inactive and only lend their RectTransform values,
                            // which SetToSame copies to the target.
                            preset.gameObject.SetActive(false);
                            s.MultiLayout.Layouts.Add(new MultiLayout.Layout { Name = names[i], Presets = new[] { preset } });
                        }
                    });
                }));
            // DestroyImmediate removes the filled-in CurChar before Build returns, not at the end
            // of the frame.
            Object.DestroyImmediate(head.GameMGR.CurChar.gameObject);
            head.GameMGR.CurChar = null;
        }

        private static Button LevelButton(SelectLevel select, GameManager m, int level)
        {
            return Kit.Child<Button>(select.ShowHide_Panel.transform, "Button_Level" + level, b =>
            {
                // The lambda captures the parameter level, so each button passes its own number.
                b.onClick.AddListener(() => m.SelectLevelButtonClick(level));
                // Added second, and listeners run in the order added, so the level is selected
                // before the panel hides.
                b.onClick.AddListener(select.Hide);
            });
        }
    }
}
