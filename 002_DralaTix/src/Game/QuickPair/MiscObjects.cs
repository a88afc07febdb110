/*
 * Inspector-serialized groups for QuickPair: the item prefab dealt into Folder_GameItems, the
 * start panel and countdown, and the time bar and score text that GameManager drives.
 */
using DralaTix.Core;
using DralaTix.GameMisc;
using DralaTix.Prefab;
using DralaTix.Prefab.bar;
using System;
using TMPro;
using UnityEngine;
namespace DralaTix.Game.QuickPair
{
    [Serializable]
    public class Prefabs
    {
        public GameObject ResultPopup;
        public GameObject Item;
    }

    [Serializable]
    public class NonAction
    {
        public ShowHide StartPanel;
        public ReadyGo ReadyGo;
    }

    [Serializable]
    public class MiscObjects
    {
        public TimeBar TimeBar;
        public TextMeshProUGUI Text_Score;
        public RectTransform Folder_GameItems;
    }
}
