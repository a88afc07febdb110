/*
 * Prefab references that GameManager instantiates: one Item per question and one ResultPopup per
 * answer.
 */
using System;
using MyLib;
using UnityEngine;
using UnityEngine.UI;
using MyLib.Extends;

namespace DralaTix.Game.EvenAndVowel
{
    [Serializable]
    public class Prefabs
    {
        public GameObject Item;
        public GameObject ResultPopup;
    }
}
