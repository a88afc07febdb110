/*
 * Level intro panel: fills in the level number, mirror count and target count, then shows the
 * panel through ShowHide. Hide only hides the panel again.
 */
using DralaTix.Core;
using DralaTix.GameMisc;

using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace DralaTix.Game.Moonlight {
    public class MessageBoxLevel : MonoBehaviour {

        public ShowHide ShowHide;

        public TextMeshProUGUI Text_Level;
        public TextMeshProUGUI Text_Mirrors;
        public TextMeshProUGUI Text_Targets;

        public void Show(int level, int mirrors, int targets) {

            // Picks the Chinese or English prefix from CoreManager.Inst.IsChineseVersion.
            Text_Level.text = (CoreManager.Inst.IsChineseVersion ? "級別 " : "Level ") + level;
            Text_Mirrors.text = mirrors.ToString();
            Text_Targets.text = targets.ToString();

            ShowHide.Show();
        }

        public void Hide() {
            ShowHide.Hide();
        }
    }
}
