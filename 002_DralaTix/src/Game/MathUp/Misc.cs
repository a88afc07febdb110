/*
 * Serializable groups of inspector references for the MathUp game manager: the box prefab, the
 * start-screen controls, and the in-game texts, time bar, box folder and keypad.
 */
using UnityEngine;
using TMPro;
using System;
using DralaTix.Prefab;
using DralaTix.Prefab.bar;

namespace DralaTix.Game.MathUp
{
    [Serializable]
    public class Prefabs
    {
        public GameObject Box;
    }

    [Serializable]
    public class NonAction
    {
        public GameMisc.ShowHide ShowHide_StartPanel;
        public ReadyGo ReadyGo;
        public SliderText SliderText;
    }

    [Serializable]
    public class Misc
    {
        public TextMeshProUGUI Text_Score;
        public TextMeshProUGUI Text_Level;
        public TextMeshProUGUI Text_Lives;
        public TimeBar TimeBar;
        /// <summary>
        /// Parent of the spawned boxes; its size bounds both their horizontal position and their
        /// climb.
        /// </summary>
        public RectTransform Folder_Boxes;
        public Keypad KeyPad;
    }

}
