// Moonlight's scene: the HeadManager with its GameManager, the start panel (Start button), the level message box, the
// Level slider, the PlayRect the boards fly into, and the MoonTable prefab: its grid of cells (edge cells are the
// buttons the player picks), the moon, the light, the target mark, the mirror prefab; an AspectRatioFitter and a RectTFly beside it.
using BrainPacket.Mid;
using DralaTix.GameMisc;
using DralaTix.Prefab;
using UnityEngine;
using UnityEngine.UI;
using ML = DralaTix.Game.Moonlight;

namespace Host
{
    [GameScene(GameEnum.Moonlight)]
    public static class MoonlightScene
    {
        public static void Build()
        {
            GameSceneBase.CreateHeadManager<ML.HeadManager>(GameEnum.Moonlight, BaseHeadManager._ScreenOrientation.Portrait,
                h => h.GameMGR = Kit.Child<ML.GameManager>(h.transform, "GameManager", m =>
                {
                    Kit.Stretch(m.transform);
                    m.PlayRect = Kit.Stretch(Kit.Child<RectTransform>(m.transform, "PlayRect"));
                    m.Prefab_MoonTable = Kit.Go<ML.MoonTable>("MoonTable", t =>
                    {
                        t.gameObject.AddComponent<AspectRatioFitter>().aspectMode = AspectRatioFitter.AspectMode.FitInParent;
                        RectTFly fly = t.gameObject.AddComponent<RectTFly>();
                        fly.RectT = (RectTransform)t.transform;
                        fly.FlyTime = 0.4f;
                        t.GridLayoutGroupFitter = Kit.Child<GridLayoutGroupFitter>(t.transform, "Grid", g =>
                        {
                            Kit.Stretch(g.transform);
                            g.gameObject.AddComponent<GridLayoutGroup>().constraint = GridLayoutGroup.Constraint.FixedColumnCount;
                        });
                        t.Prefab_Cell = Kit.Go<Button>("Cell");
                        t.Prefab_Mirror = Kit.Go<Image>("Mirror");
                    });
                    m.NonAction.SliderText = Kit.Child<SliderText>(m.transform, "SliderText", s => s.Slider = Kit.Child<Slider>(s.transform, "Slider", sl =>
                    {
                        sl.minValue = 1f;
                        sl.onValueChanged.AddListener(s.OnSliderChange);
                    }));
                    m.NonAction.StartPanel = Kit.Child<ML.StartPanel>(m.transform, "StartPanel", p =>
                        Kit.Child<Button>(p.transform, "Button_Start", b => b.onClick.AddListener(m.Click_StartGame)));
                }));
        }
    }
}
