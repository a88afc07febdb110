/*
 * Serializable group of scene references; ArrowArea bounds and parents arrow blocks, and
 * ResultPopupTemplate is moved onto each focused arrow.
 */
using System;
using DralaTix.GameMisc;
using DralaTix.Prefab;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace DralaTix.Game.ArrowPointer
{
    [Serializable]
    public class NonActionObjects
    {
        public ShowHide StartPanel_Game1;
        public ShowHide StartPanel_Game2;

        public RectTransform ArrowArea;
        public RectTransform ResultPopupTemplate;

        public MessageBox MessageBox;
    }
}
