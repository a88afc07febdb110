/*
 * Serializable holder classes that group score and level text, the time bar, the ready prompt,
 * prefab references and UI rects, so Unity shows them as nested Inspector fields; they contain no
 * logic.
 */
using UnityEngine;
using System;
using TMPro;
using DralaTix.Prefab;
using DralaTix.Prefab.bar;
namespace DralaTix.Game.DonutPacker
{
    [Serializable]
        public class MiscObjects
        {
            public TextMeshProUGUI Text_Score;
            public TextMeshProUGUI Text_Level;
        public TimeBar TimeBar;
            public ReadyGo ReadyGo;
            public GameObject Prefab_ResultPopup;
            /// <summary>
            /// Suitcase prefab arrays, kept as separate easy, medium and hard lists.
            /// </summary>
            public GameObject[] Prefab_EasySuitcases;
            public GameObject[] Prefab_MediumSuitcases;
            public GameObject[] Prefab_HardSuitcases;
            public GameObject Prefab_SquareWrapper;

            public RectTransform SuitcaseGameUI;
            public RectTransform SuitcaseArea;
        }
    /// <summary>
    /// A second serializable group that holds only the level slider.
    /// </summary>
    [Serializable]
    public class NonAction
        {
            public SliderText SliderLevel;
    }
}
