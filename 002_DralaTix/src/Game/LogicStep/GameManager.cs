/*
 * Runs one session of the ladder puzzle from start to game over. StartGame loads stored progress,
 * and the start button takes the level from a slider. After a countdown, Coro_CreateLevel
 * generates a number sequence and builds a Ladder; once the Ladder's items are in, its
 * OnSpawnItemsDone callback turns on the keypad and the timer. Each keypad entry is checked
 * against the next hidden item, and answering every hidden item calls OnLadderDone, which reveals
 * the operators and adds score. The continue click then moves the level up or down from a win/loss
 * tally and either builds the next ladder or submits the session.
 */
namespace DralaTix.Game.LogicStep {
    using DralaTix.GameMisc;
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.UI;

    using DralaTix.Misc;

    public class GameManager : MonoBehaviour
    {
        public HeadManager HeadMGR;
        public Prefabs Prefabs;
        public MiscObjects MiscObjects;
        public NonAction NonAction;
        public MathOperatorSprites MathOperatorSprites;
        public List<Color> DifferColors;

        // --------------------------------------------------

        private List<DralaTix.Game.LogicStep.ladder.DifferItemInfo> differItemInfos;
        /// <summary>
        /// Runs from 0 up to Ladder.ItemDifferTypeCount; reaching that count ends the ladder, and
        /// ShowAllAnswers reveals only the items from this index on.
        /// </summary>
        private IntSecure curAnswerIndex; // index of the items to be taken for the answer
        /// <summary>
        /// Net win/loss tally: a win adds 1 and a loss subtracts 1, +3 raises the level, -3 lowers
        /// it, and every Level assignment resets it to 0.
        /// </summary>
        private IntSecure levelController;
        /// <summary>
        /// Set in Coro_OnLadderDone and read by the continue click to decide which way the tally
        /// moves.
        /// </summary>
        private bool wonLastGame;

        private IntSecure level;
        private IntSecure score;
        private IntSecure gamesLeft;
        /// <summary>
        /// Loaded from the stored best level, raised by the Level setter and submitted by
        /// HeadManager.
        /// </summary>
        public IntSecure MaxLevelReached;

        /// <summary>
        /// Upper clamp for Level, and the only level that earns the time bonus in GetCorrectScore.
        /// </summary>
        public readonly int MaxPossibleLevel = 6;

        public Ladder Ladder { get; private set; }
        /// <summary>
        /// Maps the answer index to a position in Ladder.Items, where the hidden items follow all
        /// the shown ones; at level 1 the ladder has 5 numbers with 1 hidden, so index 0 maps to 5
        /// - 1 + 0 = 4.
        /// </summary>
        private int curAnswerItemIndex { get { return Ladder.ItemNumbers.Count - Ladder.ItemDifferTypeCount + curAnswerIndex; } }

        public int Level
        {
            get { return level; }
            set
            {
                // Every assignment is clamped to 1..6, so Level++ at 6 or Level-- at 1 leaves the
                // level where it is.
                value = Mathf.Clamp(value, 1, MaxPossibleLevel);
                level = value;

                if (level > MaxLevelReached)
                    MaxLevelReached = level;

                MiscObjects.Text_Level.text = value.ToString();
                // The tally resets on every assignment, even when the level stays the same, as
                // when Click_StartGame sets it from the slider.
                levelController = 0;
            }
        }

        public int Score
        {
            get { return score; }
            set
            {
                score = value;
                MiscObjects.Text_Score.text = value.ToString();
            }
        }

        public int GamesLeft
        {
            get { return gamesLeft; }
            set
            {
                gamesLeft = value;
                MiscObjects.Text_GamesLeft.text = value.ToString();
            }
        }

        public void OnLadderDone(bool won)
        {
            StartCoroutine(Coro_OnLadderDone(won));
        }

        public void OnKeypadEnter(int number)
        {
            StartCoroutine(Coro_OnKeypadEnter(number));
        }

        // --------------------------------------------------

        public void Click_InvContinueImage()
        {
            StartCoroutine(Coro_Click_InvContinueImage());
        }

        public void Click_StartGame()
        {
            StartCoroutine(Coro_Click_StartGame());
        }

        // --------------------------------------------------

        public void StartGame()
        {
            // Resets session state. With GamesLeft at 6 the session plays seven ladders, because
            // the count is checked and decremented only at each ladder's continue click, and the
            // game ends once it is already 0.
            curAnswerIndex = 0;
            levelController = 0;
            MaxLevelReached = HeadMGR.OrgScore.MaxLevelReached;

            NonAction.SliderText.Construct(HeadMGR.OrgScore.LastLevelPlayed, HeadMGR.OrgScore.MaxLevelReached);
            GamesLeft = 6;
        }

        private System.Collections.IEnumerator Coro_Click_StartGame()
        {
            // The slider value passes through the clamping setter, which also updates
            // MaxLevelReached and the level text.
            Level = NonAction.SliderText.CurValue;

            // Fills the time bar and waits the same 0.15 s before the countdown begins.
            MiscObjects.TimeBar.TweenToFull(0.15f);
            yield return new WaitForSeconds(0.15f);

            MiscObjects.ReadyGo.StartCountdown(() =>
            {
                StartCoroutine(Coro_CreateLevel(Level));
            });
        }

        private void OnTotalGameDone()
        {
            HeadMGR.SubmitGameScore();
            HeadMGR.GotoGameOver();
        }

        private System.Collections.IEnumerator Coro_CreateLevel(int level)
        {
            // Levels come in pairs: levels 1-2 use one differ type and 4 shown numbers, 3-4 use
            // two and 7, and 5-6 use three and 10. This must match Ladder.ItemCount = differ count
            // * 3 + 1.
            int itemCount = Mathf.CeilToInt((float)level / 2) * 3 + 1;
            int differCount = Mathf.CeilToInt((float)level / 2);
            curAnswerIndex = 0;

            List<DifferItemType> differItemTypes;
            List<int> resultNumbers;
            bool foundNumbers = false;

            // Draws operators, then tries up to 15 start numbers. If none gives a last number in
            // -30..50 and a non-repeating sequence, new operators are drawn and the search
            // repeats, with no limit on the number of rounds.
            do
            {
                // Even levels add a modifier that makes one addition step change by a fixed amount
                // each time it is used.
                differItemTypes = GenerateRandDifferItemTypes(differCount, (level % 2 == 0) ? true : false);
                resultNumbers = new List<int>();

                for (int n = 0; n < 15; n++)
                {
                    // Start numbers are 0..19. A lone multiplier starting at 0 would give only
                    // zeros, which the repetition check rejects, so 0 is excluded in that case.
                    int startNumber = UnityEngine.Random.Range((differCount == 1 && differItemTypes[0].Operator == MathOperator.Multiply) ? 1 : 0, 20);
                    // Asks for the shown numbers plus one hidden number per differ type, and
                    // refills differItemInfos with one entry for each gap between them.
                    GetResultNumbers(startNumber, itemCount + differItemTypes.Count, differItemTypes, out resultNumbers, out differItemInfos);

                    // Only the last number is range-checked; earlier numbers are not bounded here.
                    if (resultNumbers[resultNumbers.Count - 1] >= -30 && resultNumbers[resultNumbers.Count - 1] <= 50 && !IsResultNumbersRepetitive(resultNumbers, differCount))
                    {
                        foundNumbers = true;
                        break;
                    }
                }
            }
            while (!foundNumbers);

            // When a multiplier is present, half the ladders are flipped to read as divisions,
            // which stay whole numbers because each one undoes a multiplication.
            if (differItemTypes.Exists(differType => differType.Operator == MathOperator.Multiply) && UnityEngine.Random.Range(0, 2) == 0)
                ReverseItems(resultNumbers, ref differItemInfos);


            Ladder = Prefabs.Ladder.InstantiateUI<Ladder>(MiscObjects.LadderArea);
            // OnSpawnItemsDone runs once every item has been spawned; the empty callback is what
            // runs after the operator items appear.
            Ladder.Construct(this, OnSpawnItemsDone, () => { }, resultNumbers, differCount);

            yield return null;
        }

        /// <summary>
        /// Reveals the operator in each gap and fills in every hidden number not yet answered.
        /// </summary>
        public void SpawnDifferItems()
        {
            Ladder.SpawnDifferItems(differItemInfos);
            ShowAllAnswers();
        }

        private void ShowAllAnswers()
        {
            // Starting at curAnswerIndex keeps correctly answered items green, and the rest are
            // revealed as wrong (red); after a win the index equals the count, so nothing is
            // shown.
            for (int n = curAnswerIndex; n < Ladder.ItemDifferTypeCount; n++)
                Ladder.ShowResult(n, false);
        }

        // ------------------

        private void OnSpawnItemsDone()
        {
            // Hidden items start gray, and turning the current one white marks which number the
            // keypad answers.
            Ladder.Items[curAnswerItemIndex].TurnWhite();

            MiscObjects.Keypad.Activated = true;
            MiscObjects.TimeBar.StartTimer();
        }

        private System.Collections.IEnumerator Coro_OnKeypadEnter(int number)
        {
            // Clears the keypad entry before the check, for both outcomes.
            MiscObjects.Keypad.Clear();

            if (Ladder.IsAnswerCorrect(curAnswerIndex, number))
            {
                // Reveals the answered item in green; the increment that follows moves
                // curAnswerItemIndex to the next hidden item.
                Ladder.ShowResult(curAnswerIndex, true);
                curAnswerIndex++;

                if (curAnswerIndex >= Ladder.ItemDifferTypeCount) // level done
                {
                    DralaTix.Core.SoundManager.Inst.PlaySound(DralaTix.Core.SoundManager.Inst.Prefabs_Core.Bonus);
                    OnLadderDone(true);
                }
                else // correct item
                {
                    DralaTix.Core.SoundManager.Inst.PlaySound(DralaTix.Core.SoundManager.Inst.Prefabs_Core.Good);
                    Ladder.Items[curAnswerItemIndex].TurnWhite();
                }
            }
            else // wrong answer
            {
                DralaTix.Core.SoundManager.Inst.PlaySound(DralaTix.Core.SoundManager.Inst.Prefabs_Core.Fail);
                // Each wrong entry costs 10 from the time bar, clamped to 0..50; for example, 8
                // left becomes 0.
                MiscObjects.TimeBar.SetValue(Mathf.Clamp(MiscObjects.TimeBar.CurTime - 10, 0, 50));

                if (MiscObjects.TimeBar.CurTime > 1) // game has not ended
                {
                    // Flashes the current item red for 0.3 s, then returns it to white.
                    Ladder.Items[curAnswerItemIndex].TweenImageColor(new Vector3(0.949f, 0.1686f, 0.1686f));
                    yield return new WaitForSeconds(0.3f);
                    Ladder.Items[curAnswerItemIndex].TurnWhite();
                }
            }
        }

        private System.Collections.IEnumerator Coro_OnLadderDone(bool won)
        {
            // Input stops first, so no entry is processed while the ladder is being revealed.
            MiscObjects.Keypad.Activated = false;

            SpawnDifferItems();

            wonLastGame = won;

            // Score is added only on a win.
            if (won)
                Score += GetCorrectScore(Level);

            MiscObjects.TimeBar.StopTimer();

            yield return new WaitForSeconds(0.5f);
            // After a 0.5 s pause the continue image appears, and clicking it runs
            // Coro_Click_InvContinueImage.
            MiscObjects.RectT_InvContinueImage.gameObject.SetActive(true);
        }

        private System.Collections.IEnumerator Coro_Click_InvContinueImage()
        {
            MiscObjects.RectT_InvContinueImage.gameObject.SetActive(false);
            MiscObjects.TimeBar.TweenToFull(0.25f);

            // Kept to compare with Level after the tally, so a level change can be announced.
            int pastLevel = Level;

            if (wonLastGame)
            {
                levelController++;

                // Three net wins raise the level; at level 6 the tally is held at 3, so a
                // following loss drops it only to 2.
                if (levelController >= 3)
                {
                    levelController = 3;

                    if (Level < MaxPossibleLevel)
                    {
                        Level++;
                        levelController = 0;
                    }
                }
            }
            else
            {
                levelController--;

                // Three net losses lower the level; at level 1 the tally just resets to 0.
                if (levelController <= -3)
                {
                    levelController = 0;

                    if (Level > 1)
                        Level--;
                }
            }

            // The continue click that finds GamesLeft already at 0 ends the session instead of
            // building a ladder.
            if (GamesLeft > 0)
            {
                GamesLeft--;
                // The old ladder slides out and destroys itself, and the next Coro_CreateLevel
                // assigns a new one to Ladder.
                Ladder.MoveOutAndDestroy();

                DralaTix.Core.SoundManager.Inst.PlaySound(DralaTix.Core.SoundManager.Inst.Prefabs_Other.Swoosh);

                if (pastLevel != Level)
                {
                    // Shows the new level with an up or down flag for 1 s before the next ladder
                    // is built.
                    MiscObjects.LevelUpNote.Show(Level, (Level > pastLevel) ? true : false);

                    yield return new WaitForSeconds(1);
                    MiscObjects.LevelUpNote.Hide();
                    StartCoroutine(Coro_CreateLevel(Level));
                }
                else
                {
                    yield return new WaitForSeconds(0.5f);
                    StartCoroutine(Coro_CreateLevel(Level));
                }
            }
            else
            {
                OnTotalGameDone();
            }
        }

        // ------------------------------------

        // Generates differ items
        private List<DifferItemType> GenerateRandDifferItemTypes(int differCount, bool includeModifier)
        {
            // Builds one differ type per differ item from a pool of two additions and, in most
            // cases, one multiplication.
            List<DifferItemType> differItemTypes = new List<DifferItemType>();
            List<MathOperator> usedMathOperators = new List<MathOperator>();

            // make addition appear more often
            usedMathOperators.Add(MathOperator.Addition);
            usedMathOperators.Add(MathOperator.Addition);
            // Multiplication is left out only when a modifier is needed and there is a single
            // differ item, because the modifier must go on a non-multiplication item and the
            // selection loop below could otherwise find none.
            if ((differCount > 1 && includeModifier) || !includeModifier)
                usedMathOperators.Add(MathOperator.Multiply);

            for (int n = 0; n < differCount; n++)
            {
                MathOperator mathOperator = MyMath.GetAndRemoveRandomItemFromList(usedMathOperators);
                int number = 0;

                switch (mathOperator)
                {
                    case MathOperator.Addition:
                        // Addition steps are ±2..6, since the int overload of Random.Range
                        // excludes its upper bound.
                        number = UnityEngine.Random.Range(0, 2) == 0 ? 
                            UnityEngine.Random.Range(2, 7) : 
                            -UnityEngine.Random.Range(2, 7);
                        break;
                    case MathOperator.Multiply:
                        // Multipliers are 2 or 3.
                        number = UnityEngine.Random.Range(2, 4);
                        break;
                    default:
                        throw new System.ArgumentException("No other operators");
                }

                differItemTypes.Add(new DifferItemType(mathOperator, number));
            }

            if (includeModifier)
            {
                // include a modifier in a random differ item that is not a multiplication
                int differTypeIndex;

                // Picks random indexes until one is not a multiplication.
                do { differTypeIndex = UnityEngine.Random.Range(0, differItemTypes.Count); }
                while (differItemTypes[differTypeIndex].Operator == MathOperator.Multiply);

                // The modifier is ±2..4.
                int modifierValue = UnityEngine.Random.Range(0, 2) == 0 ? UnityEngine.Random.Range(2, 5) : -UnityEngine.Random.Range(2, 5);
                differItemTypes[differTypeIndex].SetModifierData(modifierValue);
            }

            return differItemTypes;
        }

        // Gets result using differitems
        private void GetResultNumbers(int startNumber, int totalItemCount, List<DifferItemType> differItemTypes, out List<int> resultNumbers, out List<DralaTix.Game.LogicStep.ladder.DifferItemInfo> differItemInfos)
        {
            // Each step uses the differ type at n mod count, so the operators repeat in a cycle,
            // and after each use the modifier is added to that type's number. For example, level 2
            // with +3 and modifier +2 starting from 5 takes steps 3, 5, 7, 9, giving 5, 8, 13, 20,
            // 29, and differItemInfos records 3, 5, 7, 9.
            differItemInfos = new List<DralaTix.Game.LogicStep.ladder.DifferItemInfo>();
            resultNumbers = new List<int>();
            resultNumbers.Add(startNumber);

            // generate results using the differitems specified; repetitive if multiple differitems
            for (int n = 0; n < totalItemCount - 1; n++)
            {
                int differTypeIndex = n % differItemTypes.Count;
                // DifferItemType is a class, so changing Number changes the caller's list entry.
                DifferItemType differItemType = differItemTypes[differTypeIndex];

                differItemInfos.Add(new DralaTix.Game.LogicStep.ladder.DifferItemInfo(differItemType.Operator, differItemType.Number));

                switch (differItemType.Operator)
                {
                    case MathOperator.Addition:
                        resultNumbers.Add(resultNumbers[n] + differItemType.Number);
                        break;
                    case MathOperator.Multiply:
                        resultNumbers.Add(resultNumbers[n] * differItemType.Number);
                        break;
                }

                // apply modifiers
                differItemType.Number += differItemType.ModifierValue;
            }

            // remove the modifier changes
            for (int n = 0; n < totalItemCount - 1; n++)
            {
                int differTypeIndex = n % differItemTypes.Count;
                DifferItemType differItemType = differItemTypes[differTypeIndex];

                // Subtracts one modifier for each one added above, restoring every Number so the
                // next of the 15 tries starts from the original steps.
                differItemType.Number -= differItemType.ModifierValue;
            }
        }

        // Calculates the score based on time left after user got done
        private int GetCorrectScore(int level)
        {
            // The base gain is 1000 per level, and the time bonus of 50 * level per whole 3 time
            // units left counts only at level 6. For example, level 6 with 31 left gives 6000 +
            // 300 * 10 = 9000, while level 3 always gives 3000.
            const int CORRECTSCORE = 20;

            int scoreGain = 50 * level * CORRECTSCORE;
            int timeBonus = (50 * level) * (int)(MiscObjects.TimeBar.CurTime / 3);
            int totalPoints = scoreGain + ((level == MaxPossibleLevel) ? timeBonus : 0);

            return totalPoints;
        }

        // Reverses the order of the items and the operators of the differ items,
        // e.g. a multiplication by 2 becomes a division by 2.
        private void ReverseItems(List<int> resultNumbers, ref List<DralaTix.Game.LogicStep.ladder.DifferItemInfo> differItemInfos)
        {
            // Numbers are reversed and the gaps are rebuilt from last to first with inverse
            // operators. A reversed addition is stored as an addition of the negated number, so +4
            // becomes +(-4), and ×3 becomes ÷3, so 2, 6 becomes 6, 2. The caller's list is
            // replaced through the ref parameter.
            resultNumbers.Reverse();

            List<DralaTix.Game.LogicStep.ladder.DifferItemInfo> newDifferItemInfos = new List<DralaTix.Game.LogicStep.ladder.DifferItemInfo>();
            for (int n = differItemInfos.Count - 1; n >= 0; n--)
            {
                MathOperator mOperator = differItemInfos[n].GetReversedOperator();
                if (mOperator == MathOperator.None || mOperator == MathOperator.Subtraction)
                    newDifferItemInfos.Add(new DralaTix.Game.LogicStep.ladder.DifferItemInfo(MathOperator.Addition, -differItemInfos[n].Number));
                else
                    newDifferItemInfos.Add(new DralaTix.Game.LogicStep.ladder.DifferItemInfo(mOperator, differItemInfos[n].Number));
            }
            differItemInfos = newDifferItemInfos;
        }

        // Get whether list of result numbers repeats its first items after every differitem count
        private bool IsResultNumbersRepetitive(List<int> resultNumbers, int differTypeCount)
        {
            // Returns true only when every number equals the one at the same position in the first
            // block of differTypeCount numbers, as with 3, 0, 3, 0, 3 for two differ types or all
            // zeros for one.
            for (int n = differTypeCount; n < resultNumbers.Count; n++)
            {
                if (resultNumbers[n] != resultNumbers[n % differTypeCount])
                    return false;
            }
            return true;
        }

        // --------------------------------

        private class DifferItemType
        {
            /// <summary>
            /// Number is changed in place during generation by ModifierValue, which stays 0 unless
            /// SetModifierData is called.
            /// </summary>
            public MathOperator Operator;
            public int Number;
            public int ModifierValue;

            public DifferItemType(MathOperator mOperator, int number)
            {
                this.Operator = mOperator;
                this.Number = number;
                ModifierValue = 0;
            }

            public void SetModifierData(int modifierValue)
            {
                ModifierValue = modifierValue;
            }

            public override string ToString()
            {
                return "MathOperator " + Operator + ", Number " + Number + ", MadVal " + ModifierValue;
            }
        }
    }
}
