// ColorBox's scene: the button grid and the view grid (GridLayoutGroupFitter), the ButtonBox and ViewBox prefabs, the three
// colours, the level slider and the start button.
using BrainPacket.Mid;
using DralaTix.Game.ColorBox;
using DralaTix.GameMisc;
using DralaTix.Prefab;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// Build is the only entry point: it creates the portrait HeadManager and, inside its setup
    /// callback, a child GameManager named ColorBoxManager whose slider, grids, prefabs, colours
    /// and start button are all filled in here.
    /// </summary>
    [GameScene(GameEnum.ColorBox)]
    public static class ColorBoxScene
    {
        public static void Build()
        {
            GameSceneBase.CreateHeadManager<HeadManager>(GameEnum.ColorBox, BaseHeadManager._ScreenOrientation.Portrait,
                h => h.GameMGR = Kit.Child<GameManager>(h.transform, "ColorBoxManager", m =>
                {
                    // The Slider is made as a child of the SliderText, and its onValueChanged goes
                    // to that SliderText's OnSliderChange, so the level text follows the slider.
                    m.MiscObjects.SliderText_Level = Kit.Child<SliderText>(m.transform, "SliderText_Level",
                        s => s.Slider = Kit.Child<Slider>(s.transform, "Slider", sl => sl.onValueChanged.AddListener(s.OnSliderChange)));
                    // Both grids come from the same helper, so each one is a GridLayoutGroupFitter
                    // with a GridLayoutGroup on the same object.
                    m.MiscObjects.ViewGrid = Grid(m.transform, "ViewGrid");
                    m.MiscObjects.ButtonGrid = Grid(m.transform, "ButtonGrid");
                    // ButtonBox is a prefab, not a child of the manager. It has an Image for its
                    // colour, a ShowHide, and a Button whose click goes to the box's own Click.
                    m.Prefabs.ButtonBox = Kit.Go<ButtonBox>("ButtonBox", b =>
                    {
                        b.Image = b.gameObject.AddComponent<Image>();
                        b.ShowHide = ShowHide(b.gameObject);
                        b.gameObject.AddComponent<Button>().onClick.AddListener(b.Click);
                    });
                    // ViewBox is set up like ButtonBox but has no Button, so view boxes show a
                    // colour and cannot be clicked.
                    m.Prefabs.ViewBox = Kit.Go<ViewBox>("ViewBox", v =>
                    {
                        v.Image = v.gameObject.AddComponent<Image>();
                        v.ShowHide = ShowHide(v.gameObject);
                    });
                    // ColorEnum values 0, 1 and 2 are paired with a red, a green and a blue tint.
                    // The enum value is a cast index, so each entry's number fixes which colour it
                    // names.
                    m.ColorData = new[]
                    {
                        new ColorData { ColorE = (ColorEnum)0, Color = new Color(0.9f, 0.25f, 0.25f) },
                        new ColorData { ColorE = (ColorEnum)1, Color = new Color(0.3f, 0.8f, 0.35f) },
                        new ColorData { ColorE = (ColorEnum)2, Color = new Color(0.25f, 0.45f, 0.95f) },
                    };
                    // The start button is wired but not stored. Its click calls Click_StartGame on
                    // the manager.
                    Kit.Child<Button>(m.transform, "Button_Start", b => b.onClick.AddListener(m.Click_StartGame));
                }));
        }

        /// <summary>
        /// Creates the named child with a GridLayoutGroupFitter, adds a GridLayoutGroup beside it,
        /// and returns the fitter.
        /// </summary>
        private static GridLayoutGroupFitter Grid(Transform parent, string name)
        {
            return Kit.Child<GridLayoutGroupFitter>(parent, name, f => f.gameObject.AddComponent<GridLayoutGroup>());
        }

        /// <summary>
        /// The ShowHide and the Animator go on the same object, and the ShowHide is given that
        /// Animator. Both box prefabs use this helper.
        /// </summary>
        private static ShowHide ShowHide(GameObject go)
        {
            ShowHide s = go.AddComponent<ShowHide>();
            s.Animator = go.AddComponent<Animator>();
            return s;
        }
    }
}
