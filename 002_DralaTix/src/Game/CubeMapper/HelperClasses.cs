/*
 * Serializable containers that group the CubeMapper scene's inspector references. MiscObjects
 * holds score and lives texts, mode and answer buttons, the start panel, the time bar, ReadyGo and
 * the result popup prefab. ActionObjectRefs holds the drag, popup, visualize and cube template
 * objects. _ColorValues holds one Color named after each of the seven CubeMapper ColorEnum
 * members. None of them has any behaviour.
 */
using System;
using DralaTix.GameMisc;
using DralaTix.Prefab;
using DralaTix.Prefab.bar;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace DralaTix.Game.CubeMapper
{
    [Serializable]
    public class MiscObjects
    {
        public TextMeshProUGUI Text_Score;
        public TextMeshProUGUI Text_Lives;
        public Button Button_HardMode;
        public Button Button_Yes;
        public Button Button_No;
        public ShowHide ShowHide_StartPanel;
        public TimeBar TimeBar;
        public ReadyGo ReadyGo;
        public GameObject Prefab_ResultPopup;
    }

    [Serializable]
    public class ActionObjectRefs
    {
        public GameObject DragEventObject;
        public RectTransform RectTTemplate_ResultPopup;
        public Slider Slider_Visualize;
        public Button Button_ContinueFromVisualize;
        public ShowHide ShowHide_Visualize;
        public GameObject[] Prefab_BonusTemplates;
        public GameObject[] Prefab_CubeTemplates;
        public GameObject Prefab_Cube;
        public Transform Template_CubeTemplate;
        public Transform Template_TargetCube;
    }

    [Serializable]
    public class _ColorValues
    {
        public Color ColorRed;
        public Color ColorGreen;
        public Color ColorBlue;
        public Color ColorYellow;
        public Color ColorOrange;
        public Color ColorTeal;
        public Color ColorPurple;
    }
}
