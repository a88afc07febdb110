/*
 * Runs a timed MathUp round. Click_StartGame resets level, score and lives, fills the time bar
 * and, after the ready countdown, starts the timer and the spawn loop. The loop spawns rising
 * boxes in a fixed operator cycle, with operands scaled to the level and spawns speeding up over
 * time. A typed answer clears every box whose Result matches it, while a box reaching the top
 * clears all boxes and costs a life. The round ends when lives reach 0, or when spawning has
 * stopped and no box remains. Coro_OnGameDone then submits the score and raises the level unless
 * all lives were lost.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DralaTix.Misc;
using DralaTix.GameMisc;
using DralaTix.Core;

namespace DralaTix.Game.MathUp
{
    public class GameManager : MonoBehaviour
    {
        /// <summary>
        /// Spawning counts as active while the time bar component is enabled; OnBoxLeak,
        /// OnResultApply and the spawn loop all read this.
        /// </summary>
        bool IsSpawning => Misc.TimeBar.enabled;

        public HeadManager HeadMGR;
        public Prefabs Prefabs;
        public NonAction NonAction;
        public Misc Misc;

        IntSecure score;
        IntSecure lives;
        IntSecure level;
        public IntSecure MaxLevelReached;

        public int Level 
        {
            get => (int)level;
            set
            {
                // Keeps levels within 1..100.
                value = Mathf.Clamp(value, 1, maxPossibleLevel);
                level = value;
                if ((int)MaxLevelReached < (int)level) MaxLevelReached = level;
                Misc.Text_Level.text = value.ToString();
            }
        }
        readonly int maxPossibleLevel = 100;

        public int Score
        {
            get => score;
            set
            {
                score = value;
                Misc.Text_Score.text = value.ToString();
            }
        }
        public int Lives
        {
            get => lives;
            set
            {
                lives = value;
                Misc.Text_Lives.text = value.ToString();
            }
        }

        /// <summary>
        /// Points per solved box; level 3 gives 150.
        /// </summary>
        int IncreaseScoreValue => Level * 50;

        /// <summary>
        /// Must run before Click_StartGame, since it creates the boxes list that spawning,
        /// answering and leaks all use.
        /// </summary>
        public void StartGame()
        {
            NonAction.SliderText.Construct((int)HeadMGR.OrgScore.LastLevelPlayed, (int)HeadMGR.OrgScore.MaxLevelReached);
            boxes = new List<Box>();
        }

        //called when CLICK!
        public void Click_StartGame()
        {
            Level = NonAction.SliderText.CurValue;
            Score = 0;
            Lives = 3;

            Misc.TimeBar.TweenToFull(0.4f);
            // Timer and spawning begin only when the countdown's callback fires.
            NonAction.ReadyGo.StartCountdown(
                ()=> 
                {
                    Misc.TimeBar.StartTimer();
                    StartCoroutine(Coro_StartSpawning());
                }
                );
        }

        #region boxes

        MathOperator curMathOP;
        List<Box> boxes;
        float spawnInterval; 
        void SpawnBox(int num1, int num2, MathOperator mathOP, float moveTimeToTop)
        {
            Box box = Prefabs.Box.InstantiateUI<Box>(Misc.Folder_Boxes);
            // The x range keeps the box at least half a box width from both edges of the folder.
            float anchorPosXMin = box.RectT.rect.width / 2; 
            float anchorPosXMax = Misc.Folder_Boxes.rect.width - box.RectT.rect.width / 2;
            float xPos = UnityEngine.Random.Range(anchorPosXMin, anchorPosXMax);
            box.RectT.anchoredPosition = new Vector2(xPos, 0);

            // Passing folder height minus box height as parentHeight sets how far the box climbs
            // before it leaks.
            box.Construct(num1, num2, mathOP, pumpTime: 0.4f, moveTimeToTop: moveTimeToTop,
                parentHeight: Misc.Folder_Boxes.rect.height - box.RectT.rect.height, onBoxLeak: OnBoxLeak);

            // Index 0 places the new box first among its siblings, so older boxes draw over it.
            box.RectT.SetSiblingIndex(0);

            boxes.Add(box);

            SoundManager.Inst.PlaySound(SoundManager.Inst.Prefabs_Other.Blob);
        }

        /// <summary>
        /// Leak callback from Box: any one box reaching the top fails every box on screen and costs
        /// a single life.
        /// </summary>
        public void OnBoxLeak()
        {
            foreach (var box in boxes) box.FailAnimate();
            boxes.Clear();
            Lives--;
            SoundManager.Inst.PlaySound(SoundManager.Inst.Prefabs_Core.Fail);
            // With lives left, the round still ends if spawning is over, since the board has just
            // been emptied.
            if (Lives <= 0) OnGameDone();
            else if (!IsSpawning) OnGameDone();
        }

        /// <summary>
        /// Receives the player's keypad entry; the keypad is cleared first, whether or not the
        /// value matches.
        /// </summary>
        public void OnResultApply(int value)
        {
            Misc.KeyPad.Clear();
            bool foundResult = false;

            // The backward loop keeps the remaining indices valid while the current box is
            // removed. Every matching box is removed and scored separately, so two boxes with
            // result 12 at level 3 give 300.
            for(int i = boxes.Count - 1; i >= 0; i--)
            {
                var box = boxes[i];
                if (box.Result == value)
                {
                    foundResult = true;
                    boxes.Remove(box);
                    box.SuccessAnimate();
                    Score += IncreaseScoreValue;
                    SoundManager.Inst.PlaySound(SoundManager.Inst.Prefabs_Core.Good);
                }
            }

            // A wrong answer only plays the fail sound; no life or score is lost.
            if (!foundResult)
            {
                SoundManager.Inst.PlaySound(SoundManager.Inst.Prefabs_Core.Fail);
                return;
            }

            // Solving the last box after spawning has ended finishes the round.
            if(!IsSpawning && boxes.Count == 0) OnGameDone();
        }

        #endregion


        /// <summary>
        /// Spawns one box immediately, then one per interval, and stops once IsSpawning is false
        /// after a wait.
        /// </summary>
        IEnumerator Coro_StartSpawning()
        {
            int num1 = 0;
            int num2 = 0;
            spawnInterval = 3;

            float orgSpawnInterval = spawnInterval;
            float timeStart = Time.time;

            while (true)
            {
                // Makes up to 10 tries to find operands whose result differs from every box on
                // screen; if all ten collide, the last pair is spawned anyway.
                for(int i = 0; i < 10; i++)
                {
                    SetCalculation(Level, curMathOP, out num1, out num2);
                    int result = GetResult(num1, num2, curMathOP);
                    bool doAtLeastOneBoxHaveSameResult = false;
                    foreach (var box in boxes)
                    {
                        if(box.Result == result)
                        {
                            doAtLeastOneBoxHaveSameResult = true;
                            break;
                        }
                    }
                    if (!doAtLeastOneBoxHaveSameResult) break;
                }

                // Every box takes 10 seconds to climb.
                SpawnBox(num1, num2, curMathOP, 10);
                // Advances to the next operator value and wraps to Addition when that value is not
                // a defined enum member.
                if (!Enum.IsDefined(typeof(MathOperator), ++curMathOP)) curMathOP = MathOperator.Addition; 

                float timeGone = Time.time - timeStart;
                // The interval shrinks by 5% for every 4.6 seconds of play; after 46 s it is 3 *
                // 0.95^10, about 1.8 s.
                spawnInterval = orgSpawnInterval * Mathf.Pow(0.95f, timeGone / 4.6f);

                yield return new WaitForSeconds(spawnInterval);
                if (!IsSpawning) break;
            }
        }

        IEnumerator Coro_OnGameDone()
        {
            yield return new WaitForSeconds(1f);

            // Zero lives ends without a level change. Otherwise the level rises by one, and when
            // the player was at their best level, a localized level-up message shows the new
            // MaxLevelReached.
            if (Lives == 0)
            {
                HeadMGR.SubmitGameScore();
                HeadMGR.GotoGameOver();
            }
            else if (Level == MaxLevelReached)
            {
                // The Level setter raises MaxLevelReached before the message reads it.
                Level++;
                HeadMGR.SubmitGameScore();
                HeadMGR.GotoGameOver(CoreManager.Inst.IsChineseVersion ? $"上级{MaxLevelReached}" : $"Level Up: {MaxLevelReached}");
            }
            else
            {
                Level++;
                HeadMGR.SubmitGameScore();
                HeadMGR.GotoGameOver();
            }
        }

        #region level algo    

        void SetCalculation(int level, MathOperator mathOperator, out int num1, out int num2)
        {
            switch (mathOperator)
            {
                case MathOperator.Addition:
                    SetCalculation_Addition(level, out num1, out num2); break;
                case MathOperator.Subtraction:
                    SetCalculation_Subtraction(level, out num1, out num2); break;
                case MathOperator.Division:
                    SetCalculation_Division(level, out num1, out num2); break;
                case MathOperator.Multiplication:
                    SetCalculation_Multiplication(level, out num1, out num2); break;
                default:
                    throw new ArgumentException("No other operator");
            }
        }

        /// <summary>
        /// Picks two addends in low2..max-1 whose sum lies in lowResult..highResult. At level 2,
        /// low is 8, low2 4 and max 12, giving a sum range of 11..18 with both addends in 4..11;
        /// any operand that is a multiple of 10 is rejected.
        /// </summary>
        void SetCalculation_Addition(int level, out int num1, out int num2)
        {
            int low = 2 + level * 3; //2, 5, 8, 11, 14, 17, 20
            int low2 = low - (int)(low * 0.6f);
            int max = low + (low - low2);
            int lowResult = (int)(low * 1.4f);
            int highResult = (int)(low * 2.3f);

            while (true)
            {
                num1 = UnityEngine.Random.Range(low2, max);
                num2 = UnityEngine.Random.Range(low2, max);
                if (num1 % 10 == 0 || num2 % 10 == 0) continue;
                if ((num1 + num2) > highResult) continue;
                if ((num1 + num2) < lowResult) continue;
                break;
            }
        }

        void SetCalculation_Subtraction(int level, out int num1, out int num2)
        {
            // Shifts the level up by one before scaling.
            level++;
            // At level 1, shifted to 2, low is 8, low2 6 and max 10, so num1 is 6..9; num2 is
            // drawn from roughly 30% to 80% of num1, which keeps the difference positive.
            int low = (int)(3 + level * 2.5f);
            int low2 = (int)(low - low * 0.15f);
            int max = low + (low - low2);

            while (true)
            {
                num1 = UnityEngine.Random.Range(low2, max);
                num2 = UnityEngine.Random.Range((int)(num1 - num1 * 0.7f), (int)(num1 - num1 * 0.2f));
                // Redraws while any of these holds: an operand of 1, both operands multiples of 5,
                // either operand a multiple of 10, or a difference that is a multiple of 10.
                if (num1 == 1 || num2 == 1) continue;
                if (num1 % 5 == 0 && num2 % 5 == 0) continue;
                if (num1 % 10 == 0 || num2 % 10 == 0) continue;
                if ((num1 - num2) % 10 == 0) continue;
                break;
            } 
        }

        /// <summary>
        /// Larger first factors get smaller second factors. At level 2, num1 is 3..6: num1 3 gives
        /// t 0 and num2 5..7, while num1 6 gives t 0.75 and num2 2..3.
        /// </summary>
        void SetCalculation_Multiplication(int level, out int num1, out int num2)
        {
            int num1Max = 3 + level * 2;
            int num1Min = (int)(num1Max * 0.5f);

            while (true)
            {
                num1 = UnityEngine.Random.Range(num1Min, num1Max);
                float t = (float)(num1 - num1Min) / (num1Max - num1Min);       
                int num2Min = (int)(2 + num1Min * (1 - t));
                int num2Max = (int)(num2Min * 1.5f);
                num2 = UnityEngine.Random.Range(num2Min, num2Max + 1);
                if (num1 % 10 == 0 || num2 % 10 == 0) continue;
                break;
            }

            // Half the time the factors swap, so the larger one is not always shown first.
            if (UnityEngine.Random.Range(0, 2) == 0) MyMath.SwitchValues(ref num1, ref num2);
        }

        /// <summary>
        /// Makes num1 a multiple of num2 so the quotient is exact. At level 2, num1 9 gives t 0.5
        /// and num2 5; the smallest multiple of 5 not below 9 is 10, which is then kept or moved to
        /// 5 or 15 at random.
        /// </summary>
        void SetCalculation_Division(int level, out int num1, out int num2)
        {
            int low = 2 + 2 * level;//2, 4, 6, 8, 10, 12, 14
            int high = low * 2;//4, 8, 12, 16, 20, 24, 28

            num1 = UnityEngine.Random.Range(low, high + 1);
            float t = (float)(num1 - low) / (high - low);

            num2 = (int)(9 - 7 * t);

            // Repeats the step when num1 ends up equal to num2 or zero, which a downward shift can
            // produce, as 10 moved down to 5 does above.
            do
            {
                int b = num2;
                while (b < num1) b += num2;
                switch (UnityEngine.Random.Range(0, 3))
                {
                    case 0:
                        break;
                    case 1:
                        b -= num2; break;
                    case 2:
                        b += num2; break;
                }

                num1 = b;
            } while (num2 == num1 || num2 == 0 || num1 == 0);
        }

        /// <summary>
        /// Same computation as Box.Result, used to test a candidate against the boxes on screen
        /// before spawning.
        /// </summary>
        int GetResult(int num1, int num2, MathOperator mathOP)
        {
            switch (mathOP)
            {
                case MathOperator.Addition: return num1 + num2;
                case MathOperator.Subtraction: return num1 - num2;
                case MathOperator.Division: return num1 / num2;
                case MathOperator.Multiplication: return num1 * num2;
                default: throw new ArgumentException("no other operator");
            }
        }

        #endregion

        void OnGameDone()
        {
            StartCoroutine(Coro_OnGameDone());
        }

        public void OnTimeUp()
        {
            // When time runs out with boxes still rising, the round continues until they are
            // solved or one leaks.
            if (boxes.Count == 0) OnGameDone();
        }

        void Update()
        {
            if (Input.GetKeyDown(KeyCode.Space))
            {
                // Space spawns a fixed 2 + 2 box that climbs in 5 seconds, outside the spawn loop
                // and its pacing.
                SpawnBox(2, 2, MathOperator.Addition, moveTimeToTop: 5);
            }
        }
    }

    
}
