/*
 * Serializable group of scene references for the LogicStep game's HUD and play area, so the owner
 * can expose them as one inspector field.
 */
using System;
using DralaTix.Prefab;
using DralaTix.Prefab.bar;
using TMPro;
using UnityEngine;

namespace DralaTix.Game.LogicStep
{
    [Serializable]
    public class MiscObjects
    {
        public TextMeshProUGUI Text_Score;

        public TextMeshProUGUI Text_GamesLeft;

        public TextMeshProUGUI Text_Level;

        public TimeBar TimeBar;

        public RectTransform LadderArea;

        public Keypad Keypad;

        public RectTransform RectT_InvContinueImage;

        public LevelUpNote LevelUpNote;

        public ReadyGo ReadyGo;
    }
}
