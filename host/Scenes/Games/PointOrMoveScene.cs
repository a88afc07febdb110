// PointOrMove: arrows stream over the screen; the player swipes (or presses an arrow key) where they move or where they point.
// The GameManager is disabled in the scene until the countdown ends (it spawns arrows each Update).
using BrainPacket.Mid;
using DralaTix.Game.PointOrMove;
using DralaTix.Prefab;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    [GameScene(GameEnum.PointOrMove)]
    public static class PointOrMoveScene
    {
        public static void Build()
        {
            GameSceneBase.CreateHeadManager<HeadManager>(GameEnum.PointOrMove, wire: h =>
                h.GameMGR = Kit.Child<GameManager>(h.transform, "GameManager", m =>
                {
                    m.enabled = false;
                    m.ArrowMoveSpeed = 1.5f;
                    m.ScreenTangentPercentSize = 0.05f;
                    m.SpawnDelay = 0.4f;
                    m.Color_Move = new Color(0.2f, 0.6f, 1f);
                    m.Color_Point = new Color(1f, 0.6f, 0.2f);
                    m.Prefab_Arrow = Kit.Go<Arrow>("Arrow");
                    m.NonActionsObject.ArrowObjectParent = Kit.Stretch(Kit.Child<RectTransform>(m.transform, "ArrowObjectParent").transform);
                    m.MiscObjects.Prefab_ResultPopup = GameSceneBase.ResultPopup();
                    m.MiscObjects.TimeBar = GameSceneBase.TimeBar(m.transform, 60f, m.OnGameDone);
                    m.MiscObjects.CountdownTimer = GameSceneBase.ReadyGo(m.transform);
                    m.MiscObjects.BonusUI = GameSceneBase.BonusUI(m.transform);
                    m.MiscObjects.Swiper = Kit.Child<Swiper>(m.transform, "Swiper", s => s.OnSwipe.AddListener(m.OnSwipe));
                    Kit.Child<Button>(m.transform, "Button_Start", b =>
                    {
                        b.onClick.AddListener(m.Click_StartGame);
                        b.onClick.AddListener(() => b.gameObject.SetActive(false));
                    });
                }));
        }
    }
}
