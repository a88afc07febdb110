// MemoryGridFlag's scene: the table with its tile grid (GridBestFit making Tile copies, each a button), the player and flag
// prefabs, the tile-count fader, the level slider and the start button.
using BrainPacket.Mid;
using DralaTix.Game.MemoryGridFlag;
using DralaTix.GameMisc;
using DralaTix.Prefab;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// Build creates a GameManager under the portrait HeadManager and fills in its slider, its
    /// table and tile grid, the player and flag prefabs, the tile-count fader and the start button.
    /// </summary>
    [GameScene(GameEnum.MemoryGridFlag)]
    public static class MemoryGridFlagScene
    {
        public static void Build()
        {
            GameSceneBase.CreateHeadManager<HeadManager>(GameEnum.MemoryGridFlag, BaseHeadManager._ScreenOrientation.Portrait,
                h => h.GameMGR = Kit.Child<GameManager>(h.transform, "GameManager", m =>
                {
                    m.MiscObjects.SliderText = Kit.Child<SliderText>(m.transform, "SliderText",
                        s => s.Slider = Kit.Child<Slider>(s.transform, "Slider", sl => sl.onValueChanged.AddListener(s.OnSliderChange)));
                    m.MiscObjects.Table = Kit.Child<RectTransform>(m.transform, "Table");
                    // GridBestFit is made under the Table. RectT is its own transform, and its
                    // GridLayoutGroup is fetched with GetComponent, not added, so the value is
                    // null if the object has none.
                    m.MiscObjects.GridBestFit = Kit.Child<GridBestFit>(m.MiscObjects.Table, "GridBestFit", g =>
                    {
                        g.RectT = (RectTransform)g.transform;
                        g.GridLayoutGroup = g.GetComponent<GridLayoutGroup>();
                        // Each Tile copy is a button whose click goes to the tile's Click. Its
                        // Animator gets the Size_Hide clip (0.2 s) with the OnHideDone event.
                        g.Prefab_CellObj = Kit.Go<Tile>("Tile", t =>
                        {
                            t.Button = t.gameObject.AddComponent<Button>();
                            t.Button.onClick.AddListener(t.Click);
                            t.Animator = t.gameObject.AddComponent<Animator>();
                            StandIn.AddClip(t.Animator, "size_hide", "Size_Hide", 0.2f, "OnHideDone");
                        });
                    });
                    // The player prefab links back to the manager and is given a Speed of 5.
                    m.Prefab_Player = Kit.Go<Player>("Player", p =>
                    {
                        p.GameMGR = m;
                        p.Speed = 5f;
                    });
                    // its Animator, off until Highlight, plays the highlight once and turns itself off
                    m.Pref_Flag = Kit.Go<Flag>("Flag", f =>
                    {
                        f.Animator = f.gameObject.AddComponent<Animator>();
                        f.Animator.enabled = false;
                        // The Highlight clip is registered with no trigger name, lasts 0.5 s, and
                        // has the HighlightDone event.
                        StandIn.AddClip(f.Animator, null, "Highlight", 0.5f, "HighlightDone");
                    });
                    // The fader is a ShowHide with a TextMeshProUGUI on the same object.
                    m.Fader_TextTileCountBeforeAction = Kit.Child<ShowHide>(m.transform, "Fader_TextTileCountBeforeAction",
                        f => f.gameObject.AddComponent<TMPro.TextMeshProUGUI>());
                    // The start button's click goes to Click_Start on the manager.
                    Kit.Child<Button>(m.transform, "Button_Start", b => b.onClick.AddListener(m.Click_Start));
                }));
        }
    }
}
