// DonutPacker: the start button, the difficulty slider, and one suitcase (every difficulty): a flap bag of six spots folding
// onto the main bag of six spots, the spots sharing indices 0..5.
using BrainPacket.Mid;
using DralaTix.GameMisc;
using DralaTix.Game.DonutPacker;
using DralaTix.Prefab;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    [GameScene(GameEnum.DonutPacker)]
    public static class DonutPackerScene
    {
        public static void Build()
        {
            GameSceneBase.CreateHeadManager<HeadManager>(GameEnum.DonutPacker, BaseHeadManager._ScreenOrientation.Portrait,
                h => h.GameMGR = Kit.Child<GameManager>(h.transform, "GameManager", m =>
                {
                    m.MiscObjects.TimeBar = GameSceneBase.TimeBar(m.transform, 60f, m.OnGameDone);
                    m.MiscObjects.ReadyGo = GameSceneBase.ReadyGo(m.transform);
                    m.MiscObjects.Prefab_ResultPopup = GameSceneBase.ResultPopup();
                    GameObject suitcase = Suitcase();
                    m.MiscObjects.Prefab_EasySuitcases = new[] { suitcase };
                    m.MiscObjects.Prefab_MediumSuitcases = new[] { suitcase };
                    m.MiscObjects.Prefab_HardSuitcases = new[] { suitcase };
                    m.NonAction.SliderLevel = Kit.Child<SliderText>(m.transform, "SliderLevel", t =>
                    {
                        t.Slider = Kit.Child<Slider>(t.transform, "Slider", s => s.onValueChanged.AddListener(t.OnSliderChange));
                        SliderTextDifficulty d = t.gameObject.AddComponent<SliderTextDifficulty>();
                        d.SliderText = t;
                        t.OnValueChange.AddListener(d.OnSliderTextChanged);
                    });
                    Kit.Child<Button>(m.transform, "Button_Start", b => b.onClick.AddListener(m.Click_StartGame));
                }));
        }

        private static GameObject Suitcase()
        {
            return Kit.Go<Suitcase>("Suitcase", s =>
            {
                s.Animator = s.GetComponent<Animator>();
                // closing folds each bag but the main one onto its child bag, then the suitcase is packed
                StandIn.AddClip(s.Animator, "close", "Close", 0.2f, "Anim_OnBagClose", 0);
                StandIn.AddClip(s.Animator, "close", "Close", 0.4f, "Anim_OnPackedDone");
                // flipped and turned by 0 or 180 degrees at the start, not by 90: the suitcase is stretched over its area
                s.gameObject.AddComponent<SuitcaseStartRotator>();
                RectTFly fly = s.gameObject.AddComponent<RectTFly>();
                fly.RectT = (RectTransform)s.transform;
                fly.FlyTime = 0.3f;
                s.Prefab_Item = Kit.Go<Animator>("Item");
                s.Prefab_Player = Kit.Go<Player>("Player", p =>
                {
                    p.gameObject.AddComponent<Animator>();
                    p.gameObject.AddComponent<Button>().onClick.AddListener(p.Click_Player);
                });
                // the last bag folds onto nothing: its ChildBag is set to itself only so that the fill leaves it, then emptied
                s.MainBag = Kit.Child<Bag>(s.transform, "MainBag", b => Spots(b, b));
                s.MainBag.ChildBag = null;
                s.Bags = new[] { Kit.Child<Bag>(s.transform, "Bag_Flap", b => Spots(b, s.MainBag)), s.MainBag };
            });
        }

        private static void Spots(Bag bag, Bag childBag)
        {
            bag.ChildBag = childBag;
            bag.MinItemCount = 1;
            bag.MaxItemCount = 3;
            bag.Spots = new Spot[6];
            for (int i = 0; i < 6; i++)
            {
                int index = i;
                bag.Spots[i] = Kit.Child<Spot>(bag.transform, "Spot" + i, sp =>
                {
                    sp.SpotIndex = index;
                    sp.gameObject.AddComponent<Image>();
                    Kit.Child<SpotButton>(sp.transform, "SpotButton");
                });
            }
        }
    }
}
