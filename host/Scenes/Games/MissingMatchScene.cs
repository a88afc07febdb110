// MissingMatch's scene: two level sets of item prefabs (a wrapper of parts, one of which the missing copy loses; a button),
// the ✓/✗ popup prefab, the start panel with the level slider and the start button, the ReadyGo, the game UI (time bar whose
// time-up ends the game, health bar, texts, two layouts: with and without the health bar) and the items' folder.
using BrainPacket.Mid;
using DralaTix.Game.MissingMatch;
using DralaTix.GameMisc;
using DralaTix.Prefab;
using DralaTix.Prefab.bar;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    [GameScene(GameEnum.MissingMatch)]
    public static class MissingMatchScene
    {
        public static void Build()
        {
            GameSceneBase.CreateHeadManager<HeadManager>(GameEnum.MissingMatch, BaseHeadManager._ScreenOrientation.Portrait,
                h => h.GameMGR = Kit.Child<GameManager>(h.transform, "GameManager", m =>
                {
                    // Runs (health drain, item clicks) from the countdown's Go.
                    m.enabled = false;
                    m.HealthDecreasePerSecond = 3f;
                    m.HealthIncreasePerCorrectAnswer = 10f;
                    m.Prefab_Items = new[]
                    {
                        new ItemPrefabs { Prefab_Items = new[] { Item("Item_Cross", 2), Item("Item_Star", 3) } },
                        new ItemPrefabs { Prefab_Items = new[] { Item("Item_House", 4), Item("Item_Tree", 5) } },
                    };
                    m.Prefabs.ResultPopup = GameSceneBase.ResultPopup();
                    m.NonAction.StartPanel = Kit.Child<ShowHide>(m.transform, "StartPanel", p =>
                    {
                        m.NonAction.SliderLevel = Kit.Child<SliderText>(p.transform, "SliderLevel",
                            s => s.Slider = Kit.Child<Slider>(s.transform, "Slider", sl => sl.onValueChanged.AddListener(s.OnSliderChange)));
                        Kit.Child<Button>(p.transform, "Button_Start", b => b.onClick.AddListener(m.Click_StartGame));
                    });
                    m.NonAction.ReadyGo = GameSceneBase.ReadyGo(m.transform);
                    m.MiscObjects.Folder_Items = Kit.Stretch(Kit.Child<RectTransform>(m.transform, "Folder_Items"));
                    m.MiscObjects.Folder_GameUI = Kit.Child<RectTransform>(m.transform, "Folder_GameUI", ui =>
                    {
                        m.MiscObjects.TimeBar = GameSceneBase.TimeBar(ui, 60f, m.OnGameDone);
                        m.MiscObjects.SimpleBar_HealthBar = Kit.Child<SimpleBar>(ui, "SimpleBar_HealthBar", b => b.Bar = Screens.Bar(b.transform, "Bar"));
                        ui.gameObject.AddComponent<MultiLayout>().Layouts = new System.Collections.Generic.List<MultiLayout.Layout>
                        {
                            new MultiLayout.Layout { Name = "health", Presets = new RectTransform[0] },
                            new MultiLayout.Layout { Name = "score", Presets = new RectTransform[0] },
                        };
                    });
                }));
        }

        private static GameObject Item(string name, int parts)
        {
            return Kit.Go<Item>(name, i =>
            {
                i.RectT_Wrapper = Kit.Stretch(Kit.Child<RectTransform>(i.transform, "Wrapper", w =>
                {
                    for (int p = 0; p < parts; p++)
                    {
                        Kit.Child<Image>(w, "Part" + p);
                    }
                }));
                i.ShowHide = i.gameObject.AddComponent<ShowHide>();
                i.ShowHide.Animator = i.gameObject.AddComponent<Animator>();
                i.gameObject.AddComponent<Button>().onClick.AddListener(i.Click);
            });
        }
    }
}
