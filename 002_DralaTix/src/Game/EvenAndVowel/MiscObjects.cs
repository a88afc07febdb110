/*
 * Scene references for the Even and Vowel game, grouped as one serializable block that GameManager
 * reads for its buttons, timer, score text and spawn folders.
 */
using DralaTix.GameMisc;
using DralaTix.Prefab;
using DralaTix.Prefab.bar;
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace DralaTix.Game.EvenAndVowel
{
    [Serializable]
    public class MiscObjects
    {
        public ShowHide ShowHide_TopTextHelp;
        public ShowHide ShowHide_BotTextHelp;
        public Button Button_No;
        public Button Button_Yes;
        /// <summary>
        /// Replaced by a new ComboBonus in GameManager.StartGame.
        /// </summary>
        public ComboBonus ComboBonus;

        public BonusUI BonusUI;
        public ReadyGo ReadyGo;

        public RectTransform Folder_ResultPopup;
        public RectTransform Folder_ItemTop;
        public RectTransform Folder_ItemBot;

        public TimeBar TimeBar;

        public TextMeshProUGUI Text_Score;
    }
}
