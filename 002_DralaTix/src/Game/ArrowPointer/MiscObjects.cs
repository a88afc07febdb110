/*
 * Serializable group of the arrow game's HUD references (score text, time bar, swiper, countdown,
 * result popup prefab, bonus UI), embedded as one field.
 */
using System;
using DralaTix.Prefab;
using TMPro;
using UnityEngine;
using DralaTix.Prefab.bar;

namespace DralaTix.Game.ArrowPointer
{
    [Serializable]
    public class MiscObjects
    {
        public TextMeshProUGUI Text_Score;

        public TimeBar Timebar;
        public Swiper Swiper;
        
        public ReadyGo CountdownTimer;

        public GameObject Prefab_ResultPopup;
        
        
        public BonusUI BonusUI;
    }
}
