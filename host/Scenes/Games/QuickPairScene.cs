// QuickPair's scene: the GameManager with its start panel (Button_Start → Click_Start), ReadyGo, a 60 s TimeBar (time up → OnTimeDone),
// the score text, the items' folder and the Item prefab (ShowHide on its root, Button → Click).
using BrainPacket.Mid;
using DralaTix.GameMisc;
using UnityEngine;
using UnityEngine.UI;
using Q = DralaTix.Game.QuickPair;

namespace Host
{
    [GameScene(GameEnum.QuickPair)]
    public static class QuickPairScene
    {
        public static void Build()
        {
            GameSceneBase.CreateHeadManager<Q.HeadManager>(GameEnum.QuickPair, BaseHeadManager._ScreenOrientation.Portrait,
                h => h.GameMGR = Kit.Child<Q.GameManager>(h.transform, "GameManager", m =>
                {
                    m.Color_Correct = Color.green;
                    m.Color_InCorrect = Color.red;
                    m.Prefabs.Item = Kit.Go<Q.Item>("Item", i =>
                    {
                        i.ShowHide = i.gameObject.AddComponent<ShowHide>();
                        i.ShowHide.Animator = i.gameObject.AddComponent<Animator>();
                        i.gameObject.AddComponent<Button>().onClick.AddListener(i.Click);
                    });
                    m.NonAction.StartPanel = Kit.Child<ShowHide>(m.transform, "StartPanel",
                        s => Kit.Child<Button>(s.transform, "Button_Start", b => b.onClick.AddListener(m.Click_Start)));
                    m.NonAction.ReadyGo = GameSceneBase.ReadyGo(m.transform);
                    m.MiscObjects.TimeBar = GameSceneBase.TimeBar(m.transform, 60f, m.OnTimeDone);
                }));
        }
    }
}
