// SpinBoard: the game UI folder the boards fly into, the start button, and the board prefab (its button grid over its view grid).
using BrainPacket.Mid;
using DralaTix.GameMisc;
using DralaTix.Game.SpinBoard;
using DralaTix.Game.SpinBoard.board;
using DralaTix.Prefab;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    [GameScene(GameEnum.SpinBoard)]
    public static class SpinBoardScene
    {
        public static void Build()
        {
            GameSceneBase.CreateHeadManager<HeadManager>(GameEnum.SpinBoard, BaseHeadManager._ScreenOrientation.Portrait,
                h => h.GameMGR = Kit.Child<GameManager>(h.transform, "GameManager", m =>
                {
                    m.MiscObjects.ReadyGo = GameSceneBase.ReadyGo(m.transform);
                    // The level slider forwards each value change to the SliderText via
                    // OnSliderChange.
                    m.NonAction.SliderLevel = Kit.Child<SliderText>(m.transform, "SliderLevel", t => t.Slider = Kit.Child<Slider>(t.transform, "Slider",
                        s => s.onValueChanged.AddListener(t.OnSliderChange)));
                    Kit.Child<Button>(m.transform, "Button_Start", b => b.onClick.AddListener(m.Click_StartGame));
                    // The board prefab carries its own item prefabs, so each board instance can
                    // make its button and view items from them.
                    m.Prefab_Board = Kit.Go<Board>("Board", b =>
                    {
                        b.Prefab_ItemButton = Kit.Go<Item_Button>("Item_Button");
                        b.Prefab_ItemView = Kit.Go<Item_View>("Item_View", v =>
                        {
                            // Each view item is given an AnimTime of 0.3 s.
                            v.AnimTime = 0.3f;
                            // The Image_View child's RectTransform is stored; the cast throws if
                            // that child carries a plain Transform.
                            v.RectT_ImageView = (RectTransform)Kit.Child<Image>(v.transform, "Image_View").transform;
                        });
                        b.Folder_Buttons = Grid(b.transform, "Folder_Buttons");
                        b.FolderView = Kit.Stretch(Kit.Child<RectTransform>(b.transform, "FolderView"));
                        // Folder_ViewItems is nested in FolderView and both are stretched, so the
                        // view grid covers the board. Folder_Buttons, by contrast, is a direct
                        // child of the board.
                        b.Folder_ViewItems = Grid(b.FolderView, "Folder_ViewItems");
                    });
                }));
        }

        private static RectTransform Grid(Transform parent, string name)
        {
            // Each grid folder is a stretched GridLayoutGroup with a GridLayoutGroupFitter added
            // beside it. Its RectTransform is returned for the board's folder fields.
            return Kit.Stretch(Kit.Child<GridLayoutGroup>(parent, name, g => g.gameObject.AddComponent<GridLayoutGroupFitter>()).transform);
        }
    }
}
