using System.Collections.Generic;
using DralaTix.Prefab;
using UnityEngine;
using DralaTix.Game.LogicStep.ladder;

namespace DralaTix.Game.LogicStep
{
    public class Debugger : MonoBehaviour
    {
        public GameManager GameMGR;

        public Ladder Ladder;

        public int TypeCount;

        public Keypad Keypad;

        private void Update()
        {
            bool keyDown = Input.GetKeyDown(KeyCode.Return);
            if (keyDown)
            {
                this.GameMGR.Click_StartGame();
            }
            bool keyDown2 = Input.GetKeyDown(KeyCode.Alpha1);
            if (keyDown2)
            {
                this.GameMGR.Level = 1;
            }
            bool keyDown3 = Input.GetKeyDown(KeyCode.Alpha2);
            if (keyDown3)
            {
                this.GameMGR.Level = 2;
            }
            bool keyDown4 = Input.GetKeyDown(KeyCode.Alpha3);
            if (keyDown4)
            {
                this.GameMGR.Level = 3;
            }
            bool keyDown5 = Input.GetKeyDown(KeyCode.Alpha4);
            if (keyDown5)
            {
                this.GameMGR.Level = 4;
            }
            bool keyDown6 = Input.GetKeyDown(KeyCode.Alpha5);
            if (keyDown6)
            {
                this.GameMGR.Level = 5;
            }
            bool keyDown7 = Input.GetKeyDown(KeyCode.Alpha6);
            if (keyDown7)
            {
                this.GameMGR.Level = 6;
            }
            bool keyDown8 = Input.GetKeyDown(KeyCode.P);
            if (keyDown8)
            {
                MyDebug.Log(this.Keypad.GetNumber);
            }
            bool keyDown9 = Input.GetKeyDown(KeyCode.Space);
            if (keyDown9)
            {
                List<int> list = new List<int>();
                for (int i = 0; i < 10; i++)
                {
                    list.Add(i);
                }
                this.Ladder.Construct(this.GameMGR, delegate () {
                    MyDebug.Log("ItemSpawned Done");
                }, delegate () {
                    MyDebug.Log("AnswerItemSpawned Done");
                }, list, 3);
            }
            bool keyDown10 = Input.GetKeyDown(KeyCode.Q);
            if (keyDown10)
            {
                List<DifferItemInfo> list2 = new List<DifferItemInfo>();
                for (int j = 0; j < 20; j++)
                {
                    list2.Add(new DifferItemInfo(MathOperator.Addition, 23));
                }
                this.Ladder.SpawnDifferItems(list2);
            }
            bool keyDown11 = Input.GetKeyDown(KeyCode.W);
            if (keyDown11)
            {
                this.GameMGR.SpawnDifferItems();
            }
        }
    }
}
