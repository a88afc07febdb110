/*
 * Shows or hides the top and bottom TextFader together, so both helper lines fade as a pair.
 */
using DralaTix.GameMisc;
using UnityEngine;

namespace DralaTix.Game.PointOrMove._Game1 {
    public class HelperTexts : MonoBehaviour {
        public TextFader TextTop;
        public TextFader TextBot;

        public void Show() {
            TextTop.Show();
            TextBot.Show();
        }
        public void Hide() {
            TextTop.Hide();
            TextBot.Hide();
        }
    }
}
