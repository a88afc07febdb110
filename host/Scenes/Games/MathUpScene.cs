// MathUp's scene: the HeadManager with its GameManager, the start panel (Level slider, Start button), the 60 s TimeBar,
// the keypad whose Apply enters a result, and the Box prefab rising in Folder_Boxes.
using BrainPacket.Mid;
using DralaTix.GameMisc;
using DralaTix.Prefab;
using UnityEngine;
using UnityEngine.UI;
using MU = DralaTix.Game.MathUp;

namespace Host
{
    /// <summary>
    /// Build creates a GameManager under the portrait HeadManager, stretched over its parent, then
    /// the Box prefab, the box folder, the timer, the keypad, the ReadyGo, the level slider and the
    /// start panel.
    /// </summary>
    [GameScene(GameEnum.MathUp)]
    public static class MathUpScene
    {
        public static void Build()
        {
            GameSceneBase.CreateHeadManager<MU.HeadManager>(GameEnum.MathUp, BaseHeadManager._ScreenOrientation.Portrait,
                h => h.GameMGR = Kit.Child<MU.GameManager>(h.transform, "GameManager", m =>
                {
                    Kit.Stretch(m.transform);
                    m.Prefabs.Box = Kit.Go<MU.Box>("Box", b =>
                    {
                        RectTransform rt = (RectTransform)b.transform;
                        // Both anchors sit at the parent's bottom-left corner, so a box's
                        // anchoredPosition is measured from that corner. Each box is 160 by 160.
                        rt.anchorMin = rt.anchorMax = Vector2.zero;
                        rt.sizeDelta = new Vector2(160f, 160f);
                        b.RotateSpeed = 360f;
                    });
                    m.Misc.Folder_Boxes = Kit.Stretch(Kit.Child<RectTransform>(m.transform, "Folder_Boxes"));
                    // When the 60 s bar ends, it calls OnTimeUp.
                    m.Misc.TimeBar = GameSceneBase.TimeBar(m.transform, 60f, m.OnTimeUp);
                    // The keypad's Apply event goes to OnResultApply.
                    m.Misc.KeyPad = GameSceneBase.Keypad(m.transform, k => k.OnApply.AddListener(m.OnResultApply));
                    m.NonAction.ReadyGo = GameSceneBase.ReadyGo(m.transform);
                    m.NonAction.SliderText = Kit.Child<SliderText>(m.transform, "SliderText", s => s.Slider = Kit.Child<Slider>(s.transform, "Slider", sl =>
                    {
                        // A minimum of 1 keeps the level slider from reaching 0.
                        sl.minValue = 1f;
                        sl.onValueChanged.AddListener(s.OnSliderChange);
                    }));
                    m.NonAction.ShowHide_StartPanel = Kit.Child<ShowHide>(m.transform, "StartPanel", p =>
                        Kit.Child<Button>(p.transform, "Button_Start", b =>
                        {
                            // The panel hides first, then Click_StartGame runs, in the order the
                            // listeners were added.
                            b.onClick.AddListener(p.Hide);
                            b.onClick.AddListener(m.Click_StartGame);
                        }));
                }));
        }
    }
}
