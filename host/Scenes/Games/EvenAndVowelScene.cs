// EvenAndVowel's scene: the HeadManager with its GameManager, the Start button, the 60 s TimeBar, the Yes/No buttons,
// the top (even?) and bottom (vowel?) item folders with their help texts, and the Item and ResultPopup prefabs.
using BrainPacket.Mid;
using DralaTix.GameMisc;
using UnityEngine.UI;
using EV = DralaTix.Game.EvenAndVowel;

namespace Host
{
    [GameScene(GameEnum.EvenAndVowel)]
    public static class EvenAndVowelScene
    {
        public static void Build()
        {
            GameSceneBase.CreateHeadManager<EV.HeadManager>(GameEnum.EvenAndVowel, BaseHeadManager._ScreenOrientation.Portrait,
                h => h.GameMGR = Kit.Child<EV.GameManager>(h.transform, "GameManager", m =>
                {
                    m.Prefabs.Item = Kit.Go<EV.Item>("Item");
                    m.Prefabs.ResultPopup = GameSceneBase.ResultPopup();
                    m.MiscObjects.TimeBar = GameSceneBase.TimeBar(m.transform, 60f, m.OnTimeDone);
                    m.MiscObjects.ReadyGo = GameSceneBase.ReadyGo(m.transform);
                    m.MiscObjects.BonusUI = GameSceneBase.BonusUI(m.transform);
                    m.MiscObjects.Button_Yes = Kit.Child<Button>(m.transform, "Button_Yes", b => b.onClick.AddListener(() => m.ClickAnswer(true)));
                    m.MiscObjects.Button_No = Kit.Child<Button>(m.transform, "Button_No", b => b.onClick.AddListener(() => m.ClickAnswer(false)));
                    Kit.Child<ShowHide>(m.transform, "StartPanel", p => Kit.Child<Button>(p.transform, "Button_Start", b =>
                    {
                        b.onClick.AddListener(p.Hide);
                        b.onClick.AddListener(m.Click_Start);
                    }));
                }));
        }
    }
}
