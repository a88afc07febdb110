/*
 * Keyboard shortcuts, checked every frame in Update, for exercising the LogicStep game in a
 * running scene.
 */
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
            // Return starts a game through Click_StartGame.
            if (Input.GetKeyDown(KeyCode.Return))
            {
                this.GameMGR.Click_StartGame();
            }
            // Number keys 1 to 6 set GameMGR.Level directly, without going through any level
            // selection.
            if (Input.GetKeyDown(KeyCode.Alpha1))
            {
                this.GameMGR.Level = 1;
            }
            if (Input.GetKeyDown(KeyCode.Alpha2))
            {
                this.GameMGR.Level = 2;
            }
            if (Input.GetKeyDown(KeyCode.Alpha3))
            {
                this.GameMGR.Level = 3;
            }
            if (Input.GetKeyDown(KeyCode.Alpha4))
            {
                this.GameMGR.Level = 4;
            }
            if (Input.GetKeyDown(KeyCode.Alpha5))
            {
                this.GameMGR.Level = 5;
            }
            if (Input.GetKeyDown(KeyCode.Alpha6))
            {
                this.GameMGR.Level = 6;
            }
            if (Input.GetKeyDown(KeyCode.P))
            {
                // P logs the keypad's current number.
                MyDebug.Log(this.Keypad.GetNumber);
            }
            if (Input.GetKeyDown(KeyCode.Space))
            {
                // Space builds the ladder with the numbers 0 to 9 and the argument 3, logging when
                // each of the two spawn callbacks fires.
                List<int> itemNumbers = new List<int>();
                for (int i = 0; i < 10; i++)
                {
                    itemNumbers.Add(i);
                }
                this.Ladder.Construct(this.GameMGR, delegate () {
                    MyDebug.Log("ItemSpawned Done");
                }, delegate () {
                    MyDebug.Log("AnswerItemSpawned Done");
                }, itemNumbers, 3);
            }
            if (Input.GetKeyDown(KeyCode.Q))
            {
                // Q spawns 20 identical differ items, each an addition with 23, directly on the
                // ladder; W instead asks GameMGR to spawn them.
                List<DifferItemInfo> differItemInfos = new List<DifferItemInfo>();
                for (int j = 0; j < 20; j++)
                {
                    differItemInfos.Add(new DifferItemInfo(MathOperator.Addition, 23));
                }
                this.Ladder.SpawnDifferItems(differItemInfos);
            }
            if (Input.GetKeyDown(KeyCode.W))
            {
                this.GameMGR.SpawnDifferItems();
            }
        }
    }
}
