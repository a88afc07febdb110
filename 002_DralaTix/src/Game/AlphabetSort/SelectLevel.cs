/*
 * Level-choice panel holding three level buttons; Show and Hide drive the ShowHide components of
 * the panel and its background together.
 */
using DralaTix.GameMisc;
using UnityEngine;
using UnityEngine.UI;

namespace DralaTix.Game.AlphabetSort
{
    public class SelectLevel : MonoBehaviour
    {
        public void Show()
        {
            this.ShowHide_Panel.Show();
            this.ShowHide_BG.Show();
        }

        public void Hide()
        {
            this.ShowHide_Panel.Hide();
            this.ShowHide_BG.Hide();
        }

        public Button Button_Level1;

        public Button Button_Level2;

        public Button Button_Level3;

        public ShowHide ShowHide_BG;

        public ShowHide ShowHide_Panel;
    }
}
