/*
 * Runs one alphabet-sorting game: a letter is shown and the player picks which gap among four
 * sorted letters it belongs in. StartGame locks level buttons according to the saved maximum
 * level, and SelectLevelButtonClick seeds the score and bars before calling StartLevel.
 * Click_Ready counts down and starts the timer, and from then on ProcessNewChar and ButtonClick
 * alternate for each letter. Rounds (mixLevel) step through the letter ranges given by
 * GetCharacterRange; Coro_OnGameDone either starts the next round or ends the game, and
 * Coro_OnTotalGameDone reports the result through HeadMGR.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using DralaTix.Core;
using DralaTix.GameMisc;
using DralaTix.Misc;
using UnityEngine;

namespace DralaTix.Game.AlphabetSort
{
    public class GameManager : MonoBehaviour
    {
        public HeadManager HeadMGR;

        public MiscRef MiscRef;

        public StartPanelMisc StartPanelMisc;

        public HelpLetters HelpLetters;

        public ActionButtons ActionButtons;

        public CurChar CurChar;

        /// <summary>
        /// Maps 'A'..'Z' to 0..25. It is filled once by the static constructor and used for every
        /// index comparison here and in HelpLetters; any other char, including lowercase, makes the
        /// indexer throw.
        /// </summary>
        public static Dictionary<char, int> CharIndexDictionary;

        public const float OrgPlayTimeMaster = 50f;

        public const float OrgPlayTimeNonMaster = 30f;

        /// <summary>
        /// Strike bar size on non-master levels, and also a factor in the starting score handed out
        /// for levels 2 and 3.
        /// </summary>
        public const int OrgStrikesBack = 12;

        public IntSecure Level;

        private bool isInAction;

        /// <summary>
        /// The letter being sorted, as a char. It is distinct from the CurChar field, which is the
        /// UI object that shows it and is null between rounds.
        /// </summary>
        private char curChar = '-';

        /// <summary>
        /// The four distractor letters, sorted ascending, that label the buttons; SetNewRandomChars
        /// rebuilds it.
        /// </summary>
        private string fourChars;

        public ComboBonus ComboBonus;

        private IntSecure score;

        /// <summary>
        /// Round within the chosen level, counted from 0; it selects the letter range in
        /// GetCharacterRange.
        /// </summary>
        private IntSecure mixLevel;

        /// <summary>
        /// Seconds the buttons have been live without help showing; it is reset when the buttons
        /// finish their show animation.
        /// </summary>
        private float showTimeGone;

        public const string Letters = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";

        public readonly int ScoreIncrement = 50;

        static GameManager()
        {
            GameManager.CharIndexDictionary = new Dictionary<char, int>();
            for (int i = 0; i < Letters.Length; i++)
            {
                GameManager.CharIndexDictionary.Add(Letters[i], i);
            }
        }

        /// <summary>
        /// Round length is 50 s on the master level (3) and 30 s otherwise.
        /// </summary>
        public float OrgPlayTime
        {
            get
            {
                if (this.IsMasterLevel)
                {
                    return GameManager.OrgPlayTimeMaster;
                }
                return GameManager.OrgPlayTimeNonMaster;
            }
        }

        public bool IsMasterLevel
        {
            get
            {
                return this.Level == 3;
            }
        }

        /// <summary>
        /// Master-level points per correct answer: 50 plus whatever the combo currently adds.
        /// </summary>
        private int ScoreIncrementMaster
        {
            get
            {
                return this.ScoreIncrement + this.ComboBonus.GetBonusValue();
            }
        }

        public int Score
        {
            get
            {
                return this.score;
            }
            set
            {
                this.score = value;
                this.MiscRef.Text_Score.text = value.ToString();
            }
        }

        /// <summary>
        /// Set to false once any round runs out of time, and reset to true by ResetVarsForNextGame.
        /// HeadManager uses it to decide whether the next level unlocks.
        /// </summary>
        public bool DidWinAll { get; private set; }

        public void Click_Ready()
        {
            base.StartCoroutine(this.Coro_Click_Ready());
        }

        public void OnGameDone()
        {
            base.StartCoroutine(this.Coro_OnGameDone());
        }

        private void OnTotalGameDone()
        {
            base.StartCoroutine(this.Coro_OnTotalGameDone());
        }

        public void StartGame()
        {
            // Locks the level buttons above the saved maximum: 1 leaves only level 1 open, 2 opens
            // levels 1 and 2, and 3 opens all of them. Any other value throws.
            switch ((int)this.HeadMGR.OrgScore.MaxLevelReached)
            {
                case 1:
                    this.StartPanelMisc.Button_Level2.enabled = false;
                    this.StartPanelMisc.Button_Level3.enabled = false;
                    this.StartPanelMisc.Image_Lock2.enabled = true;
                    this.StartPanelMisc.Image_Lock3.enabled = true;
                    return;
                case 2:
                    this.StartPanelMisc.Button_Level3.enabled = false;
                    this.StartPanelMisc.Image_Lock3.enabled = true;
                    return;
                case 3:
                    return;
                default:
                    throw new ArgumentException("No other levels");
            }
        }

        public void SelectLevelButtonClick(int level)
        {
            // Resets first so that mixLevel is 0 and DidWinAll is true before the new level's
            // settings are applied.
            this.ResetVarsForNextGame();
            this.Level = level;
            if (level == 2)
            {
                // Level 2 starts with a banked score of 50 * 12 * 4 = 2400.
                this.Score = this.ScoreIncrement * GameManager.OrgStrikesBack * 4;
            }
            else if (level == 3)
            {
                // Level 3 banks 2400 plus 50 * 12 * 3 = 1800, so it starts at 4200. It also hides
                // the strike UI and uses a fresh combo counter.
                this.Score = this.ScoreIncrement * GameManager.OrgStrikesBack * 4;
                this.Score += this.ScoreIncrement * GameManager.OrgStrikesBack * 3;
                this.MiscRef.StrikeBar.gameObject.SetActive(false);
                this.MiscRef.StrikeItem.gameObject.SetActive(false);
                this.MiscRef.BonusUI.gameObject.SetActive(true);
                this.ComboBonus = new ComboBonus(10);
            }
            this.MiscRef.TimeBar.SetMaxTime(this.OrgPlayTime);
            this.MiscRef.TimeBar.TweenToFull(0.5f);
            if (!this.IsMasterLevel)
            {
                this.MiscRef.StrikeBar.MaxValue = GameManager.OrgStrikesBack;
                this.MiscRef.StrikeBar.TweenToFull(0.5f);
            }
            this.StartLevel(0);
        }

        private void StartLevel(int mixLevel)
        {
            // mixLevel must be set before GetCharacterRange below, because that method reads it.
            this.mixLevel = mixLevel;
            this.MiscRef.TimeBar.SetMaxTime(this.OrgPlayTime);
            this.MiscRef.TimeBar.TweenToFull(0.5f);
            this.MiscRef.StrikeBar.MaxValue = GameManager.OrgStrikesBack;
            this.MiscRef.StrikeBar.TweenToFull(0.5f);
            string characterRange = this.GetCharacterRange();
            char startLetter = characterRange[0];
            char endLetter = characterRange[1];
            // Shows the round's letter range highlighted, with no focused letter, while the player
            // gets ready.
            this.HelpLetters.UpdateTextColorsFormatting(startLetter, endLetter, null);
            this.HelpLetters.Show();
            this.MiscRef.Button_Ready.Show();
            this.MiscRef.Button_Ready.enabled = true;
        }

        private IEnumerator Coro_Click_Ready()
        {
            this.MiscRef.Button_Ready.Hide();
            this.MiscRef.Button_Ready.enabled = false;
            SoundManager.Inst.PlaySound(SoundManager.Inst.Prefabs_Click.Click);
            yield return new WaitForSeconds(0.2f);
            // Play begins only after the countdown finishes: the timer starts, isInAction is set
            // so Update starts running, and the first letter is dealt.
            this.MiscRef.CountdownTimer.StartCountdown(delegate ()
            {
                this.MiscRef.TimeBar.StartTimer();
                this.isInAction = true;
                this.ProcessNewChar();
                this.HelpLetters.Hide();
            });
            yield break;
        }

        private void Update()
        {
            if (!this.isInAction)
            {
                return;
            }
            // Buttons[0].enabled serves as the flag that the buttons are live. Once they have been
            // live for more than 3 s with help hidden, the help strip reappears with the current
            // letter focused.
            if (this.ActionButtons.Buttons[0].enabled && !this.HelpLetters.gameObject.activeSelf)
            {
                this.showTimeGone += Time.deltaTime;
                if (this.showTimeGone > 3f)
                {
                    this.HelpLetters.UpdateTextColorsFormatting(this.GetCharacterRange() + this.curChar.ToString());
                    this.HelpLetters.Show();
                }
            }
        }

        public void OnScreenSizeChanged()
        {
            if (Application.isPlaying)
            {
                // A non-null CurChar UI object means a letter is on screen, so the focus letter is
                // included; otherwise only the range is shown. Outside play mode the full alphabet
                // is used.
                if (this.CurChar != null)
                {
                    this.HelpLetters.UpdateTextColorsFormatting(this.GetCharacterRange() + this.curChar);
                    return;
                }
                this.HelpLetters.UpdateTextColorsFormatting(this.GetCharacterRange());
                return;
            }
            else
            {
                this.HelpLetters.UpdateTextColorsFormatting("AZ");
            }
        }

        private IEnumerator Coro_OnGameDone()
        {
            this.isInAction = false;
            this.MiscRef.TimeBar.StopTimer();
            this.ActionButtons.SetIsEnabled(false);
            this.ActionButtons.Hide();
            this.CurChar.Fadeout();
            this.CurChar = null;
            // Running out of time in any round means not every round was won.
            if (this.MiscRef.TimeBar.CurTime <= 0f)
            {
                this.DidWinAll = false;
            }
            // Level 1 has four rounds (mixLevel 0 to 3) with a result banner between them. Level 2
            // has three rounds and goes straight on to the next, and level 3 has a single round.
            if (this.Level == 1)
            {
                this.mixLevel++;
                if (this.mixLevel > 3)
                {
                    this.OnTotalGameDone();
                }
                else
                {
                    if (this.MiscRef.TimeBar.CurTime <= 0f)
                    {
                        this.MiscRef.TextFader_GameOver.Text.text = "Lost\nNo time left";
                        this.DidWinAll = false;
                    }
                    else
                    {
                        this.MiscRef.TextFader_GameOver.Text.text = "Good job!";
                    }
                    this.MiscRef.TextFader_GameOver.Show();
                    yield return new WaitForSeconds(1.5f);
                    this.MiscRef.TextFader_GameOver.Hide();
                    this.MiscRef.TimeBar.TweenToFull(0.5f);
                    if (!this.IsMasterLevel)
                    {
                        this.MiscRef.StrikeBar.TweenToFull(0.5f);
                    }
                    this.StartLevel(this.mixLevel);
                }
            }
            else if (this.Level == 2)
            {
                this.mixLevel++;
                if (this.mixLevel > 2)
                {
                    this.OnTotalGameDone();
                }
                else
                {
                    this.MiscRef.TimeBar.TweenToFull(0.5f);
                    if (!this.IsMasterLevel)
                    {
                        this.MiscRef.StrikeBar.TweenToFull(0.5f);
                    }
                    this.StartLevel(this.mixLevel);
                }
            }
            else
            {
                this.MiscRef.TextFader_GameOver.Text.text = "Game Over\n";
                this.MiscRef.TextFader_GameOver.Show();
                yield return new WaitForSeconds(1.5f);
                this.MiscRef.TextFader_GameOver.Hide();
                this.OnTotalGameDone();
            }
            yield break;
        }

        private IEnumerator Coro_OnTotalGameDone()
        {
            this.HeadMGR.Button_Pause.enabled = false;
            this.HideAll();
            // Messages appear only while the saved maximum is below 3. A full win on the highest
            // unlocked level announces the unlock, a win on a lower level shows nothing, and any
            // lost round shows the requirement.
            if (this.HeadMGR.OrgScore.MaxLevelReached < 3)
            {
                if (this.DidWinAll)
                {
                    if (this.Level == (int)this.HeadMGR.OrgScore.MaxLevelReached)
                    {
                        this.MiscRef.TextFader_GameOver.Text.text = "Game Over\nYou unlocked next level!";
                        this.MiscRef.TextFader_GameOver.Show();
                        yield return new WaitForSeconds(2f);
                        this.MiscRef.TextFader_GameOver.Hide();
                    }
                }
                else
                {
                    this.MiscRef.TextFader_GameOver.Text.text = "Game Over\nYou must win all mixed characters to unlock next level";
                    this.MiscRef.TextFader_GameOver.Show();
                    yield return new WaitForSeconds(2f);
                    this.MiscRef.TextFader_GameOver.Hide();
                }
            }
            // The score is submitted before leaving for the game-over screen; HeadManager reads
            // Level, DidWinAll and Score at that moment.
            this.HeadMGR.SubmitGameScore();
            this.HeadMGR.GotoGameOver();
            yield break;
        }

        /// <summary>
        /// Returns the first and last letter (inclusive) of the current round's range as a two-char
        /// string. Level 1 splits the alphabet into four ranges that do not overlap, level 2 uses
        /// three overlapping ranges of 12 to 14 letters, and any other level uses A to Z. An
        /// out-of-range mixLevel throws.
        /// </summary>
        public string GetCharacterRange()
        {
            string result;
            if (this.Level == 1)
            {
                switch ((int)this.mixLevel)
                {
                    case 0:
                        return "AG";
                    case 1:
                        return "HN";
                    case 2:
                        return "OU";
                    case 3:
                        return "VZ";
                    default:
                        throw new ArgumentException("No other mixlevel");
                }
            }
            else
            {
                if (this.Level == 2)
                {
                    switch ((int)this.mixLevel)
                    {
                        case 0:
                            result = "AN";
                            break;
                        case 1:
                            result = "HU";
                            break;
                        case 2:
                            result = "OZ";
                            break;
                        default:
                            throw new ArgumentException("No other mixlevel");
                    }
                }
                else
                {
                    result = "AZ";
                }
            }
            return result;
        }

        /// <summary>
        /// Finds which of the five gaps around the four sorted letters holds the current letter: 0
        /// before the first, 4 after the last, otherwise the gap between two neighbours. For
        /// fourChars "BDFH" (1, 3, 5, 7) and letter E (4), the loop matches at j = 1 and returns 2.
        /// The current letter is removed from the pool before the four are drawn, so it never
        /// equals any of them.
        /// </summary>
        private int GetCorrectIndex()
        {
            int charIndex = GameManager.CharIndexDictionary[this.curChar];
            List<int> fourCharIndices = new List<int>();
            for (int i = 0; i < this.fourChars.Length; i++)
            {
                fourCharIndices.Add(GameManager.CharIndexDictionary[this.fourChars[i]]);
            }
            int result;
            if (charIndex < fourCharIndices[0])
            {
                result = 0;
            }
            else
            {
                if (charIndex > fourCharIndices[fourCharIndices.Count - 1])
                {
                    result = fourCharIndices.Count;
                }
                else
                {
                    for (int j = 0; j < fourCharIndices.Count; j++)
                    {
                        if (charIndex > fourCharIndices[j] && charIndex < fourCharIndices[j + 1])
                        {
                            return j + 1;
                        }
                    }
                    throw new ArgumentException("Should found one");
                }
            }
            return result;
        }

        /// <summary>
        /// Collects the letters between the range ends inclusive ("HN" gives H to N, seven
        /// letters), draws the current letter and removes it, then draws four distinct letters from
        /// what remains and sorts them into fourChars. The smallest range, V to Z, has exactly five
        /// letters, which is just enough for one plus four.
        /// </summary>
        public void SetNewRandomChars()
        {
            List<char> fourCharList = new List<char>();
            string characterRange = this.GetCharacterRange();
            List<char> rangeLetters = new List<char>();
            for (int i = 0; i < GameManager.Letters.Length; i++)
            {
                if (GameManager.CharIndexDictionary[GameManager.Letters[i]] >= GameManager.CharIndexDictionary[characterRange[0]] && GameManager.CharIndexDictionary[GameManager.Letters[i]] <= GameManager.CharIndexDictionary[characterRange[1]])
                {
                    rangeLetters.Add(GameManager.Letters[i]);
                }
            }
            if (this.IsMasterLevel)
            {
                // Random.Range with int bounds excludes the upper bound, so on the master level
                // the letter comes from index 1 to Count - 2 and is never the first or last letter
                // of the range.
                this.curChar = rangeLetters[UnityEngine.Random.Range(1, rangeLetters.Count - 1)];
            }
            else
            {
                this.curChar = rangeLetters[UnityEngine.Random.Range(0, rangeLetters.Count)];
            }
            rangeLetters.Remove(this.curChar);
            for (int j = 0; j < 4; j++)
            {
                int index = UnityEngine.Random.Range(0, rangeLetters.Count);
                fourCharList.Add(rangeLetters[index]);
                rangeLetters.RemoveAt(index);
            }
            // GetCorrectIndex relies on this ascending sort; uppercase char order matches
            // alphabetical order.
            fourCharList.Sort();
            StringBuilder stringBuilder = new StringBuilder();
            for (int k = 0; k < fourCharList.Count; k++)
            {
                stringBuilder.Append(fourCharList[k]);
            }
            this.fourChars = stringBuilder.ToString();
        }

        private void HideAll()
        {
            this.ActionButtons.Hide();
            this.HelpLetters.Hide();
            if (this.CurChar != null)
            {
                this.CurChar.Fadeout();
            }
        }

        private void ResetVarsForNextGame()
        {
            this.mixLevel = 0;
            this.isInAction = false;
            // Every new game starts by assuming all rounds will be won.
            this.DidWinAll = true;
        }

        private void ProcessNewChar()
        {
            this.ActionButtons.SetIsEnabled(false);
            this.HelpLetters.Hide();
            // Captured before CurChar is replaced. The first letter of a round has no previous UI
            // object to fade out and no buttons to hide first.
            bool isFirstChar = this.CurChar == null;
            // New letters are chosen before the UI is built, because the text and the button
            // labels read curChar and fourChars.
            this.SetNewRandomChars();
            if (this.CurChar != null)
            {
                this.CurChar.Fadeout();
            }
            this.CurChar = GameObjectExt.InstantiateUI<CurChar>(this.MiscRef.Prefab_CurChar, this.MiscRef.Template_CurChar);
            this.CurChar.RectT.offsetMin = new Vector2(0f, 0f);
            this.CurChar.RectT.offsetMax = new Vector2(0f, 0f);
            this.CurChar.RectT.localPosition = new Vector3(0f, 0f);
            this.CurChar.Text.text = this.curChar.ToString();
            if (isFirstChar)
            {
                this.ActionButtons.SetChars(this.fourChars);
                // The buttons are enabled, and the help timer reset, only once the show animation
                // reports done, so clicks cannot land during the transition.
                this.ActionButtons.Show(delegate ()
                {
                    this.showTimeGone = 0f;
                    this.ActionButtons.SetIsEnabled(true);
                });
            }
            else
            {
                // Later letters hide the buttons first and relabel them only after the hide
                // finishes, so the old labels never change while visible.
                this.ActionButtons.Hide(delegate ()
                {
                    this.ActionButtons.SetChars(this.fourChars);
                    this.ActionButtons.Show(delegate ()
                    {
                        this.showTimeGone = 0f;
                        this.ActionButtons.SetIsEnabled(true);
                    });
                });
            }
        }

        /// <summary>
        /// index is the gap the player chose, from 0 to 4, and is compared with GetCorrectIndex. On
        /// a miss, both the correct button and the chosen button blink.
        /// </summary>
        public void ButtonClick(int index)
        {
            int correctIndex = this.GetCorrectIndex();
            if (index == correctIndex)
            {
                if (this.IsMasterLevel)
                {
                    if (this.ComboBonus.IncrementComboCount())
                    {
                        SoundManager.Inst.PlaySound(SoundManager.Inst.Prefabs_Core.Bonus);
                    }
                    else
                    {
                        SoundManager.Inst.PlaySound(SoundManager.Inst.Prefabs_Core.Good);
                    }
                    this.ActionButtons.Blink(index, this.ActionButtons.Color_Correct);
                    this.Score += this.ScoreIncrementMaster;
                    this.ProcessNewChar();
                }
                else
                {
                    SoundManager.Inst.PlaySound(SoundManager.Inst.Prefabs_Core.Good);
                    this.ActionButtons.Blink(index, this.ActionButtons.Color_Correct);
                    this.Score += this.ScoreIncrement;
                    // On non-master levels each correct answer takes one off the strike bar, and
                    // reaching 0 ends the round.
                    this.MiscRef.StrikeBar.CurValue--;
                    if (this.MiscRef.StrikeBar.CurValue <= 0f)
                    {
                        this.OnGameDone();
                    }
                    else
                    {
                        this.ProcessNewChar();
                    }
                }
            }
            else
            {
                SoundManager.Inst.PlaySound(SoundManager.Inst.Prefabs_Core.Fail);
                this.ActionButtons.Blink(correctIndex, this.ActionButtons.Color_Correct);
                this.ActionButtons.Blink(index, this.ActionButtons.Color_InCorrect);
                if (this.IsMasterLevel)
                {
                    this.ComboBonus.ResetComboCount();
                    this.ProcessNewChar();
                }
                else
                {
                    this.Score -= this.ScoreIncrement;
                    // A miss normally costs 50 points and adds one to the strike bar. When
                    // CurValue + 1 would exceed 12, the 50 is added back, so a miss with a full
                    // bar leaves the score unchanged.
                    if (this.MiscRef.StrikeBar.CurValue + 1f > GameManager.OrgStrikesBack)
                    {
                        this.Score += this.ScoreIncrement;
                    }
                    this.MiscRef.StrikeBar.CurValue++;
                    this.ProcessNewChar();
                }
            }
            // On the master level the combo display is refreshed after every click, hit or miss.
            if (this.IsMasterLevel)
            {
                this.MiscRef.BonusUI.UpdateComboCount(this.ComboBonus);
            }
        }
    }
}
