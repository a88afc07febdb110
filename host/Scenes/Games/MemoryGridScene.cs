// MemoryGrid's scene: the tile grid (GridBestFit making Cell copies), the tile-count fader, the level slider and the start button.
using BrainPacket.Mid;
using DralaTix.Game.MemoryGrid;
using DralaTix.GameMisc;
using DralaTix.Prefab;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// Build creates a GameManager under the portrait HeadManager, then the level slider, the Table
    /// with its grid and background, the tile-count fader and the start button.
    /// </summary>
    [GameScene(GameEnum.MemoryGrid)]
    public static class MemoryGridScene
    {
        public static void Build()
        {
            GameSceneBase.CreateHeadManager<HeadManager>(GameEnum.MemoryGrid, BaseHeadManager._ScreenOrientation.Portrait,
                h => h.GameMGR = Kit.Child<GameManager>(h.transform, "GameManager", m =>
                {
                    m.MiscObjects.SliderText = Kit.Child<SliderText>(m.transform, "SliderText",
                        s => s.Slider = Kit.Child<Slider>(s.transform, "Slider", sl => sl.onValueChanged.AddListener(s.OnSliderChange)));
                    m.Table = Kit.Child<Table>(m.transform, "Table", t =>
                    {
                        // The grid is created and assigned to t.GridBestFit before the background
                        // is made. This order matters, because the background's OGrid reads that
                        // field.
                        t.GridBestFit = Kit.Child<GridBestFit>(t.transform, "GridBestFit", g =>
                        {
                            g.RectT = (RectTransform)g.transform;
                            // The GridLayoutGroup is found with GetComponent, not added, so it is
                            // null if the object has none.
                            g.GridLayoutGroup = g.GetComponent<GridLayoutGroup>();
                            g.Prefab_CellObj = Kit.Go<Cell>("Cell", c =>
                            {
                                // Each Cell copy links back to the manager, and its Animator gets
                                // the Size_Hide clip (0.2 s) with the OnHideDone event.
                                c.GameMGR = m;
                                c.Animator = c.gameObject.AddComponent<Animator>();
                                StandIn.AddClip(c.Animator, "size_hide", "Size_Hide", 0.2f, "OnHideDone");
                            });
                        });
                        t.GridBestFitBG = Kit.Child<GridBestFitBG>(t.transform, "GridBestFitBG", b => b.OGrid = t.GridBestFit);
                    });
                    m.Fader_TextTileCountBeforeAction = Kit.Child<ShowHide>(m.transform, "Fader_TextTileCountBeforeAction",
                        f => f.gameObject.AddComponent<TMPro.TextMeshProUGUI>());
                    // The start button's click goes to Click_Start on the manager.
                    Kit.Child<Button>(m.transform, "Button_Start", b => b.onClick.AddListener(m.Click_Start));
                }));
        }
    }
}
