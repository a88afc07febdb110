// UniqueSearch's scene: the GameManager with its start panel (level slider, Button_Start → Click_Start), ReadyGo, a 60 s TimeBar
// (time up → OnTotalGameDone), Button_Continue (hidden until an answer; → Click_Continue), the 5x5 grid's 25 cells, the colours,
// shapes (four start rotations each) and textures the rounds are made of, and the Item (Button → Click) and ResultPopup prefabs.
using BrainPacket.Mid;
using DralaTix.GameMisc;
using DralaTix.Prefab;
using UnityEngine;
using UnityEngine.UI;
using U = DralaTix.Game.UniqueSearch;

namespace Host
{
    [GameScene(GameEnum.UniqueSearch)]
    public static class UniqueSearchScene
    {
        public static void Build()
        {
            GameSceneBase.CreateHeadManager<U.HeadManager>(GameEnum.UniqueSearch, BaseHeadManager._ScreenOrientation.Portrait,
                h => h.GameMGR = Kit.Child<U.GameManager>(h.transform, "GameManager", m =>
                {
                    // These are the six colours, five shapes and four textures that round items
                    // are made from; any change to their counts changes how many combinations
                    // exist.
                    m.Colors = new[] { Color.red, Color.green, Color.blue, Color.yellow, new Color(1f, 0f, 1f), Color.cyan };
                    m.Shapes = new[] { Shape("Square"), Shape("Triangle"), Shape("Star"), Shape("Arrow"), Shape("Heart") };
                    m.Textures = new[] { Sprite("Plain"), Sprite("Stripes"), Sprite("Dots"), Sprite("Checks") };
                    m.Prefabs.Item = Kit.Go<U.Item>("Item", i =>
                    {
                        // Kit.Go gives the prefab no parent, so Own could not find the GameManager
                        // above it. The Item's GameMGR is therefore set here.
                        i.GameMGR = m;
                        // The Button is added on the item's root, so a tap anywhere on it calls
                        // Click.
                        i.gameObject.AddComponent<Button>().onClick.AddListener(i.Click);
                    });
                    m.Prefabs.ResultPopup = GameSceneBase.ResultPopup();
                    m.MiscObjects.ItemsGrid = Kit.Child<RectTransform>(m.transform, "ItemsGrid", g =>
                    {
                        // Cell0 to Cell24 are made as children of ItemsGrid, one slot for each of
                        // the 5 × 5 positions.
                        for (int k = 0; k < 25; k++)
                        {
                            Kit.Child<RectTransform>(g.transform, "Cell" + k);
                        }
                    });
                    // Each game lasts 60 s; time running out calls OnTotalGameDone.
                    m.MiscObjects.TimeBar = GameSceneBase.TimeBar(m.transform, 60f, m.OnTotalGameDone);
                    m.MiscObjects.Button_Continue = Kit.Child<Button>(m.transform, "Button_Continue", b => b.onClick.AddListener(m.Click_Continue));
                    // The continue button is built with its listener wired, then deactivated, so
                    // it starts hidden.
                    m.MiscObjects.Button_Continue.gameObject.SetActive(false);
                    m.NonAction.StartPanel = Kit.Child<ShowHide>(m.transform, "StartPanel", s =>
                    {
                        m.NonAction.SliderLevel = Kit.Child<SliderText>(s.transform, "SliderLevel", l =>
                        {
                            // minValue 1 keeps the level at 1 or above. Here the listener is added
                            // after the Slider has been stored in l.Slider.
                            l.Slider = Kit.Child<Slider>(l.transform, "Slider", sl => sl.minValue = 1f);
                            l.Slider.onValueChanged.AddListener(l.OnSliderChange);
                        });
                        Kit.Child<Button>(s.transform, "Button_Start", b => b.onClick.AddListener(m.Click_Start));
                    });
                    m.NonAction.ReadyGo = GameSceneBase.ReadyGo(m.transform);
                }));
        }

        private static U.Shape Shape(string name)
        {
            // Every shape gets the four quarter-turn start rotations and scale 1, and its sprite
            // carries the shape's name.
            return new U.Shape { Sprite = Sprite(name), StaticRotations = new[] { 0, 90, 180, 270 }, Scale = 1f };
        }

        private static Sprite Sprite(string name)
        {
            // The type is written as UnityEngine.Sprite because inside this class the name Sprite
            // refers to the method, which hides the type's static Create.
            Sprite s = UnityEngine.Sprite.Create(new Texture2D(1, 1), new Rect(0f, 0f, 1f, 1f), new Vector2(0.5f, 0.5f));
            s.name = name;
            return s;
        }
    }
}
