// RouteTracker: a 5x5 table of tiles (start at its centre), the turn cards' row, and the start box's button.
using BrainPacket.Mid;
using DralaTix.GameMisc;
using DralaTix.Game.RouteTracker;
using DralaTix.Prefab;
using UnityEngine.UI;

namespace Host
{
    [GameScene(GameEnum.RouteTracker)]
    public static class RouteTrackerScene
    {
        public static void Build()
        {
            // Portrait layout. Kit's Own leaves any field that already holds an object, so when it
            // later runs on referenced children it keeps the references this lambda sets.
            GameSceneBase.CreateHeadManager<HeadManager>(GameEnum.RouteTracker, BaseHeadManager._ScreenOrientation.Portrait,
                h => h.GameMGR = Kit.Child<GameManager>(h.transform, "GameManager", m =>
                {
                    m.TableGrid = Kit.Child<GridBestFit>(m.transform, "TableGrid", g =>
                    {
                        // The cast to RectTransform throws InvalidCastException if TableGrid
                        // carries a plain Transform. RectT and GridLayoutGroup are both taken from
                        // the object TableGrid is on.
                        g.RectT = (UnityEngine.RectTransform)g.transform;
                        g.GridLayoutGroup = g.GetComponent<GridLayoutGroup>();
                        // Kit.Go passes no parent, so Own's walk up the ancestors could not reach
                        // the GameManager. Each Tile's GameMGR is set here instead.
                        g.Prefab_CellObj = Kit.Go<Tile>("Tile", t => t.GameMGR = m);
                        // 5 × 5 gives 25 tiles. Odd counts on both axes are what leave a single
                        // centre tile, at (2, 2) counting from zero.
                        g.CellCountX = 5;
                        g.CellCountY = 5;
                    });
                    m.Prefabs.TurnPoint = Kit.Go<TurnPoint>("TurnPoint");
                    m.Prefabs.ResultPopup = GameSceneBase.ResultPopup();
                    m.MiscObjects.ReadyGo = GameSceneBase.ReadyGo(m.transform);
                    // Each round's clock is 10 s; when it runs out, TimeOut is called.
                    m.MiscObjects.TimeBar = GameSceneBase.TimeBar(m.transform, 10f, m.TimeOut);
                    m.MiscObjects.StartBox = Kit.Child<ShowHide>(m.transform, "StartBox", s =>
                    {
                        // Slider moves reach the SliderText through its OnSliderChange.
                        m.MiscObjects.SliderText = Kit.Child<SliderText>(s.transform, "SliderText", t => t.Slider = Kit.Child<Slider>(t.transform, "Slider",
                            sl => sl.onValueChanged.AddListener(t.OnSliderChange)));
                        Kit.Child<Button>(s.transform, "Button_Start", b => b.onClick.AddListener(m.Click_StartGame));
                    });
                    // Only the button's GameObject is stored, so the manager shows it with
                    // SetActive; it starts hidden.
                    m.MiscObjects.Button_Continue = Kit.Child<Button>(m.transform, "Button_Continue", b => b.onClick.AddListener(m.Click_Continue)).gameObject;
                    m.MiscObjects.Button_Continue.SetActive(false);
                }));
        }
    }
}
