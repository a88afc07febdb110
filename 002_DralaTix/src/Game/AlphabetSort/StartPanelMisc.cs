/*
 * Serializable group of the level 2 and 3 buttons and their lock images.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DralaTix.Game.AlphabetSort {
    [Serializable]
    public class StartPanelMisc {
        public Button Button_Level2;
        public Button Button_Level3;
        public Image Image_Lock2;
        public Image Image_Lock3;
    }
}
