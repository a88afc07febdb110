// CoinTrade's scene: the HeadManager with its GameManager, the start panel (Start button), the Level slider, the countdown,
// the Map's four hands (coins fly in from above or below), the answer panel with the buttons 0..9, and the Coin prefab.
using BrainPacket.Mid;
using DralaTix.GameMisc;
using DralaTix.Misc;
using DralaTix.Prefab;
using UnityEngine;
using UnityEngine.UI;
using CT = DralaTix.Game.CoinTrade;

namespace Host
{
    /// <summary>
    /// RegisterAll finds this attribute and registers Build under the name "CoinTrade".
    /// </summary>
    [GameScene(GameEnum.CoinTrade)]
    public static class CoinTradeScene
    {
        public static void Build()
        {
            GameSceneBase.CreateHeadManager<CT.HeadManager>(GameEnum.CoinTrade, BaseHeadManager._ScreenOrientation.Portrait,
                h => h.GameMGR = Kit.Child<CT.GameManager>(h.transform, "GameManager", m =>
                {
                    Kit.Stretch(m.transform);
                    // The head manager's own transform, which CreateHeadManager makes the root
                    // Canvas.
                    m.MiscObjects.CanvasRectT = (RectTransform)h.transform;
                    m.MiscObjects.ReadyGo = GameSceneBase.ReadyGo(m.transform);
                    m.MiscObjects.SliderText = Kit.Child<SliderText>(m.transform, "SliderText", s => s.Slider = Kit.Child<Slider>(s.transform, "Slider", sl =>
                    {
                        sl.minValue = 1f;
                        // Every slider change is forwarded to SliderText.OnSliderChange.
                        sl.onValueChanged.AddListener(s.OnSliderChange);
                    }));
                    m.MiscObjects.AnswerButtons = Kit.Child<ShowHide>(m.transform, "AnswerButtons", p =>
                    {
                        for (int i = 0; i < 10; i++)
                        {
                            // A fresh copy per pass, so button 3 passes 3; if the lambda captured
                            // the shared i, every button would pass 10.
                            int number = i;
                            Kit.Child<Button>(p.transform, "Button_" + number, b => b.onClick.AddListener(() => m.Click_Answer(number)));
                        }
                    });
                    // The answer buttons start hidden.
                    m.MiscObjects.AnswerButtons.gameObject.SetActive(false);
                    m.Map = Kit.Child<CT.Map>(m.transform, "Map", map =>
                    {
                        map.Hands = new CT.Hand[4];
                        for (int i = 0; i < map.Hands.Length; i++)
                        {
                            // Copied for the same reason as number: the lambda below must see this
                            // pass's value.
                            int index = i;
                            map.Hands[i] = Kit.Child<CT.Hand>(map.transform, "Hand" + i, hand =>
                            {
                                hand.RectT = (RectTransform)hand.transform;
                                // Hands step 240 units from left to right and alternate above and
                                // below the centre: 0 → (-360, 300), 1 → (-120, -300), 2 → (120,
                                // 300), 3 → (360, -300).
                                hand.RectT.anchoredPosition = new Vector2(-360f + 240f * index, index % 2 == 0 ? 300f : -300f);
                                // Even hands sit above and spawn coins from Up; odd hands sit
                                // below and spawn them from Down.
                                hand.CoinSpawnDirection = index % 2 == 0 ? Direction.Up : Direction.Down;
                            });
                        }
                    });
                    // Each coin keeps a reference to this GameManager and flies by moving its own
                    // centre-anchored 80 by 80 RectTransform.
                    m.Prefabs.Coin = Kit.Go<CT.Coin>("Coin", c =>
                    {
                        c.GameMGR = m;
                        c.RectTFly = c.gameObject.AddComponent<RectTFly>();
                        c.RectTFly.RectT = (RectTransform)c.transform;
                        c.RectTFly.RectT.anchorMin = c.RectTFly.RectT.anchorMax = new Vector2(0.5f, 0.5f);
                        c.RectTFly.RectT.sizeDelta = new Vector2(80f, 80f);
                    });
                    // The start panel isn't stored; its Start button hides it first and then calls
                    // Click_StartGame.
                    Kit.Child<ShowHide>(m.transform, "StartPanel", p =>
                        Kit.Child<Button>(p.transform, "Button_Start", b =>
                        {
                            b.onClick.AddListener(p.Hide);
                            b.onClick.AddListener(m.Click_StartGame);
                        }));
                }));
        }
    }
}
