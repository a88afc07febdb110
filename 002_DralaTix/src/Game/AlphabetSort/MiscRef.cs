/*
 * Serializable bundle of alphabet-sort scene references (score text, bars, countdown, character
 * template and prefab, game-over fader, ready button, bonus display), so one inspector field holds
 * them.
 */
using DralaTix.GameMisc;
using DralaTix.Prefab;
using DralaTix.Prefab.bar;
using System;
using TMPro;
using UnityEngine;

namespace DralaTix.Game.AlphabetSort {
    [Serializable]
    public class MiscRef {
        public TextMeshProUGUI Text_Score;
        public TimeBar TimeBar;
        public SimpleBar StrikeBar;
        public ReadyGo CountdownTimer;
        public RectTransform Template_CurChar;
        public GameObject Prefab_CurChar;
        public TextFader TextFader_GameOver;
        public ShowHide Button_Ready;
        public BonusUI BonusUI;
        public GameObject StrikeItem;
    }
}
