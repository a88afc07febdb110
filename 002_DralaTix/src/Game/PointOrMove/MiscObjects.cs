/*
 * Serializable group of scene references for the Point or Move game: score text, time bar,
 * countdown, result popup prefab, swiper, focus panel and bonus display.
 */
using DralaTix.GameMisc;
using DralaTix.Prefab;
using DralaTix.Prefab.bar;
using System;
using UnityEngine;
using TMPro;

namespace DralaTix.Game.PointOrMove
{
    [Serializable]
    public class MiscObjects
    {
        public TextMeshProUGUI Text_Score;
        public TimeBar TimeBar;
        public ReadyGo CountdownTimer;
        public GameObject Prefab_ResultPopup;
        public Swiper Swiper;
        public FocusPanel FocusPanel;
        public BonusUI BonusUI;
    }
}
