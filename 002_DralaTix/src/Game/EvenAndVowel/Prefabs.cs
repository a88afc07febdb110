using System;
using MyLib;
using UnityEngine;
using UnityEngine.UI;
using MyLib.Extends;
using MyLib.Extends.UnityEngineExtends;
using MyLib.Extends.UnityExtend;
using MyLib.StateMachine;
using MyLib.Game.HeadMGR;

namespace DralaTix.Game.EvenAndVowel
{
    [Serializable]
    public class Prefabs
    {
        public GameObject Item;
        public GameObject ResultPopup;
    }
}
