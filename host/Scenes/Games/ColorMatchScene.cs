// ColorMatch's scene (code folder ColorMadness; its HeadManager is also its game manager): the nine colours, the two start
// boxes (one per round) with their Start buttons, the 45 s TimeBar, the Yes/No buttons and the card prefab.
using BrainPacket.Mid;
using DralaTix.GameMisc;
using UnityEngine;
using UnityEngine.UI;
using CM = DralaTix.Game.ColorMadness;

namespace Host
{
    /// <summary>
    /// Unlike the scenes that build a separate GameManager, here the HeadManager itself receives
    /// the colours, the card prefab and every piece of UI.
    /// </summary>
    [GameScene(GameEnum.ColorMatch)]
    public static class ColorMatchScene
    {
        public static void Build()
        {
            GameSceneBase.CreateHeadManager<CM.HeadManager>(GameEnum.ColorMatch, BaseHeadManager._ScreenOrientation.Portrait, h =>
            {
                // There are nine colours, in this order: white, black, blue, purple, red, orange,
                // yellow, green and teal.
                Color[] colors = { Color.white, new Color(0f, 0f, 0f), new Color(0.2f, 0.4f, 1f), new Color(0.6f, 0.2f, 0.8f), new Color(1f, 0f, 0f),
                    new Color(1f, 0.55f, 0f), new Color(1f, 0.92f, 0.016f), new Color(0f, 1f, 0f), new Color(0f, 0.5f, 0.5f) };
                for (int i = 0; i < colors.Length; i++)
                {
                    // Entry i pairs ColorEnum value i with colors[i], so the array order decides
                    // which enum value means which colour. For example, (ColorEnum)4 gets pure red
                    // and (ColorEnum)8 gets teal.
                    h.ColorData.Add(new CM.ColorData { ColorEnum = (CM.ColorEnum)i, Color = colors[i] });
                }
                h.Prefab_ColorObj = Kit.Go<CM.ColorObject>("ColorObject", c =>
                {
                    c.Animator = c.gameObject.AddComponent<Animator>();
                    // The card's Animator gets the FadeOut clip (0.2 s) under the fadeout trigger,
                    // with the FadeOutDone event.
                    StandIn.AddClip(c.Animator, "fadeout", "FadeOut", 0.2f, "FadeOutDone");
                });
                h.MiscObjects.Prefab_ResultPopup = GameSceneBase.ResultPopup();
                // When the 45 s bar runs out, it calls OnGameDone on the HeadManager.
                h.MiscObjects.TimeBar = GameSceneBase.TimeBar(h.transform, 45f, h.OnGameDone);
                h.MiscObjects.CountdownTimer = GameSceneBase.ReadyGo(h.transform);
                h.MiscObjects.BonusUI = GameSceneBase.BonusUI(h.transform);
                // Yes and No share Click_YesOrNo; the bool argument is true for Yes and false for
                // No.
                h.MiscObjects.Button_Yes = Kit.Child<Button>(h.transform, "Button_Yes", b => b.onClick.AddListener(() => h.Click_YesOrNo(true)));
                h.MiscObjects.Button_No = Kit.Child<Button>(h.transform, "Button_No", b => b.onClick.AddListener(() => h.Click_YesOrNo(false)));
                h.NonAction.ShowHide_BoxStartBoxes = new ShowHide[2];
                for (int i = 0; i < 2; i++)
                {
                    // StartBox1 and StartBox2 each get their own Start button, and both buttons
                    // call the same Click_StartGame.
                    h.NonAction.ShowHide_BoxStartBoxes[i] = Kit.Child<ShowHide>(h.transform, "StartBox" + (i + 1), s =>
                        Kit.Child<Button>(s.transform, "Button_Start", b => b.onClick.AddListener(h.Click_StartGame)));
                }
                // Only StartBox1 is active when the scene is built. StartBox2 is made but left
                // inactive.
                h.NonAction.ShowHide_BoxStartBoxes[1].gameObject.SetActive(false);
            });
        }
    }
}
