// CubeMapper: the start panel (normal, and hard mode behind its lock), Yes/No, the fold's visualisation (slider, continue, the drag
// area that turns the template), the seven colours, the eight cube templates (layouts 0-7), the four bonus templates (100-103) and the cube.
using BrainPacket.Mid;
using DralaTix.GameMisc;
using DralaTix.Game.CubeMapper;
using DralaTix.Misc;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// Build creates a GameManager under the portrait HeadManager and fills its MiscObjects and
    /// ActionObjectRefs through the local aliases misc and refs. It also sets up the template and
    /// cube prefabs and the seven colours.
    /// </summary>
    [GameScene(GameEnum.CubeMapper)]
    public static class CubeMapperScene
    {
        public static void Build()
        {
            GameSceneBase.CreateHeadManager<HeadManager>(GameEnum.CubeMapper, BaseHeadManager._ScreenOrientation.Portrait,
                h => h.GameMGR = Kit.Child<GameManager>(h.transform, "GameManager", m =>
                {
                    MiscObjects misc = m.MiscObjects;
                    ActionObjectRefs refs = m.ActionObjectRefs;
                    // When the 30 s bar runs out, it calls OnTimeOut on the GameManager.
                    misc.TimeBar = GameSceneBase.TimeBar(m.transform, 30f, m.OnTimeOut);
                    misc.ReadyGo = GameSceneBase.ReadyGo(m.transform);
                    misc.Prefab_ResultPopup = GameSceneBase.ResultPopup();
                    misc.ShowHide_StartPanel = Kit.Child<ShowHide>(m.transform, "StartPanel", p =>
                    {
                        // Both start buttons call Click_Start. Normal passes false and hard mode
                        // passes true.
                        Kit.Child<Button>(p.transform, "Button_Normal", b => b.onClick.AddListener(() => m.Click_Start(false)));
                        misc.Button_HardMode = Kit.Child<Button>(p.transform, "Button_HardMode", b =>
                        {
                            // Hard mode is built non-interactable, with a lock image as a child of
                            // the button. The button is kept in misc, so the game can reach it
                            // later.
                            b.interactable = false;
                            Kit.Child<Image>(b.transform, "Image_Lock");
                            b.onClick.AddListener(() => m.Click_Start(true));
                        });
                    });
                    // Yes and No have their Button component disabled when built. Their clicks go
                    // to Click_Yes and Click_No.
                    misc.Button_Yes = Kit.Child<Button>(m.transform, "Button_Yes", b => { b.enabled = false; b.onClick.AddListener(m.Click_Yes); });
                    misc.Button_No = Kit.Child<Button>(m.transform, "Button_No", b => { b.enabled = false; b.onClick.AddListener(m.Click_No); });
                    // The drag area is stretched over the manager, and its drag events go to
                    // OnScreenDrag. It is inactive until the game activates it.
                    refs.DragEventObject = Kit.Stretch(Kit.Child<DragEvent>(m.transform, "DragEventObject", d => d.OnDragUnityEvent.AddListener(m.OnScreenDrag)).transform).gameObject;
                    refs.DragEventObject.SetActive(false);
                    // Each change of the slider's value is passed to SetVisualizeNormalizedTime.
                    refs.Slider_Visualize = Kit.Child<Slider>(m.transform, "Slider_Visualize", s => s.onValueChanged.AddListener(m.SetVisualizeNormalizedTime));
                    refs.Button_ContinueFromVisualize = Kit.Child<Button>(m.transform, "Button_ContinueFromVisualize",
                        b => b.onClick.AddListener(m.Click_ContinueFromVisualize));
                    refs.Prefab_CubeTemplates = new GameObject[8];
                    // Each template keeps its array index as its layout index, so
                    // Prefab_CubeTemplates[i] has TemplateLayoutIndex i, with i from 0 to 7.
                    for (int i = 0; i < 8; i++)
                    {
                        refs.Prefab_CubeTemplates[i] = Template(m, i);
                    }
                    refs.Prefab_BonusTemplates = new GameObject[4];
                    // Bonus templates are offset by 100. For example, Prefab_BonusTemplates[2] has
                    // TemplateLayoutIndex 102.
                    for (int i = 0; i < 4; i++)
                    {
                        refs.Prefab_BonusTemplates[i] = Template(m, 100 + i);
                    }
                    // The cube prefab holds a back reference to the game, its own Animator, and
                    // six faces. Each face has four quarter images.
                    refs.Prefab_Cube = Kit.Go<Cube>("Cube", c =>
                    {
                        c.RefGame = m;
                        c.Animator = c.gameObject.AddComponent<Animator>();
                        c.FaceTop = Face(c.transform, "FaceTop");
                        c.FaceFront = Face(c.transform, "FaceFront");
                        c.FaceRight = Face(c.transform, "FaceRight");
                        c.FaceLeft = Face(c.transform, "FaceLeft");
                        c.FaceBack = Face(c.transform, "FaceBack");
                        c.FaceBot = Face(c.transform, "FaceBot");
                    });
                    // A bare TextMeshProUGUI prefab, used for bonus popups.
                    m.Prefab_BonusPopupText = Kit.Go<TextMeshProUGUI>("BonusPopupText");
                    // The seven cube colours are set one by one on ColorValues rather than as an
                    // array.
                    m.ColorValues.ColorRed = new Color(0.9f, 0.1f, 0.1f);
                    m.ColorValues.ColorGreen = new Color(0.1f, 0.8f, 0.2f);
                    m.ColorValues.ColorBlue = new Color(0.1f, 0.3f, 0.9f);
                    m.ColorValues.ColorYellow = new Color(1f, 0.9f, 0.1f);
                    m.ColorValues.ColorOrange = new Color(1f, 0.5f, 0f);
                    m.ColorValues.ColorTeal = new Color(0f, 0.6f, 0.6f);
                    m.ColorValues.ColorPurple = new Color(0.5f, 0.1f, 0.6f);
                }));
        }

        private static GameObject Template(GameManager m, int layoutIndex)
        {
            // Each template is named CubeTemplate plus its layout index, for example
            // CubeTemplate101, and holds a back reference to the game.
            return Kit.Go<CubeTemplate>("CubeTemplate" + layoutIndex, t =>
            {
                t.RefGame = m;
                t.TemplateLayoutIndex = layoutIndex;
                t.VisualizeTriggerName = "visualize";
                t.Animator = t.gameObject.AddComponent<Animator>();
                // The setter is bound to the template's own Animator and to the state named
                // visualize, the same name as the template's trigger. This lets a normalized time
                // be applied to that one state.
                AnimNormalizedTimeSetter setter = t.gameObject.AddComponent<AnimNormalizedTimeSetter>();
                setter.Animator = t.Animator;
                setter.StateName = "visualize";
                t.FaceTop = Face(t.transform, "FaceTop");
                t.FaceFront = Face(t.transform, "FaceFront");
                t.FaceLeft = Face(t.transform, "FaceLeft");
                t.FaceRight = Face(t.transform, "FaceRight");
                t.FaceBot = Face(t.transform, "FaceBot");
                t.FaceBack = Face(t.transform, "FaceBack");
            });
        }

        // A face: its four quarters, clockwise.
        private static CubeFace Face(Transform parent, string name)
        {
            // The quarters are named Image_Quarter0 to Image_Quarter3 and stored at the matching
            // array index.
            return Kit.Child<CubeFace>(parent, name, f =>
            {
                f.Image_Quarters = new Image[4];
                for (int i = 0; i < 4; i++)
                {
                    f.Image_Quarters[i] = Kit.Child<Image>(f.transform, "Image_Quarter" + i);
                }
            });
        }
    }
}
