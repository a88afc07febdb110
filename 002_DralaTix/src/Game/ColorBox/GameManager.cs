/*
 * Runs a color-memory game made of a chain of rounds. StartGame builds the color lookup and the
 * level slider from stored stats, and Click_StartGame starts the first round. Each round deals a
 * shuffled set of colored buttons, shows them briefly, turns them white and then lays out a row of
 * view boxes that gives the order to recall. Click_BoxButton checks each press against the next
 * view box. A wrong press or a completed row ends the round, moves the level up or down and starts
 * the next round until the GamesBack counter is used up, after which the score is submitted.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using DralaTix.Misc;
using DralaTix.GameMisc;
using DralaTix.Core;
using DralaTix.Prefab;

namespace DralaTix.Game.ColorBox
{
    /// <summary>
    /// Inspector-assigned UI references; the three text fields are rewritten by the Score, Level
    /// and GamesBack setters.
    /// </summary>
    [Serializable]
    public class MiscObjects
    {
        public TextMeshProUGUI Text_Score;
        public TextMeshProUGUI Text_Level;
        public TextMeshProUGUI Text_GamesBack;

        public GridLayoutGroupFitter ViewGrid;
        public GridLayoutGroupFitter ButtonGrid;

        public SliderText SliderText_Level;

        public AudioSource Audio_Blob;
        public AudioSource Audio_Swoosh;
    }

    [Serializable]
    public class NonAction
    {
        public ShowHide StartBox;
    }

    [Serializable]
    public class Prefabs
    {
        public GameObject ButtonBox;
        public GameObject ViewBox;
    }

    public class GameManager : MonoBehaviour
    {
        public HeadManager HeadMGR;
        public MiscObjects MiscObjects;
        public NonAction NonAction;
        public Prefabs Prefabs;
      
        /// <summary>
        /// Editor list of color entries that StartGame copies into ColorDic, so each ColorE may
        /// appear only once or Dictionary.Add throws.
        /// </summary>
        public ColorData[] ColorData;
        public Dictionary<ColorEnum, Color> ColorDic;

        IntSecure score;
        IntSecure level;
        IntSecure gamesBack;
        /// <summary>
        /// Best level so far, seeded from stored stats in StartGame and raised by the Level setter
        /// whenever a higher level is set.
        /// </summary>
        public IntSecure MaxLevelReached;

        public int Score
        {
            get => score;
            set
            {
                score = value;
                MiscObjects.Text_Score.text = value.ToString();
            }
        }

        public int Level
        {
            get => level;
            set
            {
                // Levels stay within 1..23, so a loss at level 1 or a win at level 23 leaves the
                // level unchanged.
                value = Mathf.Clamp(value, 1, maxPossibleLevel);
                level = value;

                if ((int)level > MaxLevelReached) MaxLevelReached = level;
                MiscObjects.Text_Level.text = level.ToString();
            }
        }
        readonly int maxPossibleLevel = 23;

        public int GamesBack
        {
            get => gamesBack;
            set
            {
                gamesBack = value;
                MiscObjects.Text_GamesBack.text = value.ToString();
            }
        }

        public List<ColorEnum> ColorsInThisLevel;

        /// <summary>
        /// Must run before Click_StartGame, because every round looks colors up in ColorDic.
        /// </summary>
        public void StartGame()
        {
            MaxLevelReached = HeadMGR.OrgScore.MaxLevelReached;
            MiscObjects.SliderText_Level.Construct(HeadMGR.OrgScore.LastLevelPlayed, HeadMGR.OrgScore.MaxLevelReached);

            ColorDic = new Dictionary<ColorEnum, Color>();
            foreach(var c in ColorData) ColorDic.Add(c.ColorE, c.Color);      
        }

        public void Click_StartGame()
        {
            // Counts the rounds still to follow; starting at 10 and decrementing after each round
            // gives 11 rounds before OnTotalGameDone.
            GamesBack = 10;
            StartCoroutine(Coro_Click_StartGame());
        }

        IEnumerator Coro_Click_StartGame()
        {
            // The starting level comes from the slider and is bounded by the setter's clamp.
            Level = MiscObjects.SliderText_Level.CurValue;
            yield return new WaitForSeconds(0.5f);
            StartCoroutine(Coro_StartLevel());
        }

        void OnTotalGameDone()
        {
            HeadMGR.SubmitGameScore();
            HeadMGR.GotoGameOver();
        }   

        #region boxes

        List<ButtonBox> buttonBoxes;
        List<ViewBox> viewBoxes;       
       
        void DestroyCollection()
        {
            foreach (var b in buttonBoxes) b.HideAndDestroy();
            foreach (var b in viewBoxes) b.HideAndDestroy();
            buttonBoxes.Clear();
            viewBoxes.Clear();
        }

        public List<ColorEnum> ColorsAnswer;

        bool canClick;
        int curViewBoxIndexToAnswer;

        void Update()
        {
            // Space starts a game only while buttonBoxes is still null, which holds until
            // Coro_StartLevel first runs in this scene.
            if (Input.GetKeyDown(KeyCode.Space) && GamesBack == 0 && buttonBoxes == null)
            {
                Click_StartGame();
            }
        }

        /// <summary>
        /// Builds one round: picks colors, spawns the button boxes, shows their colors for 2
        /// seconds, blanks them and then spawns the view boxes one by one; clicks are accepted only
        /// after the last view box appears.
        /// </summary>
        IEnumerator Coro_StartLevel()
        {
            buttonBoxes = new List<ButtonBox>();
            viewBoxes = new List<ViewBox>();
            ColorsAnswer = new List<ColorEnum>();
            ColorsInThisLevel = new List<ColorEnum>();

            canClick = false;
            curViewBoxIndexToAnswer = 0;

            // Two more boxes than the level, so level 1 gives 3 boxes and level 23 gives 25.
            int boxCount = 2 + Level;
            int colorCount = 3;

            ColorsInThisLevel = new List<ColorEnum>();
            List<ColorEnum> colorsBackToAdd = new List<ColorEnum>();
            List<ColorEnum> buttonColorsBackToAdd = new List<ColorEnum>();

            for (int i = 0; i < colorCount; i++)
            {
                ColorsInThisLevel.Add((ColorEnum)i);
            }

            // Every color gets boxCount / 3 copies, and the remainder is handed out as one extra
            // each to distinct random colors. At level 3, boxCount is 5, minEachCount 1 and the
            // remainder 2, so one color appears once and two appear twice.
            int minEachCount = boxCount / colorCount;
            int minEachCountBack = boxCount - minEachCount * colorCount;
         
            for(int colorEnumIndex = 0; colorEnumIndex < colorCount; colorEnumIndex++)
            {
                ColorEnum colorE = (ColorEnum)colorEnumIndex;
                for (int i = 0; i < minEachCount; i++)
                {
                    colorsBackToAdd.Add(colorE);
                    buttonColorsBackToAdd.Add(colorE);
                }
            }

             
            // Drawing the extras from this list without replacement keeps the remainder, at most
            // 2, on different colors.
            List<ColorEnum> colorEnumsBack = new List<ColorEnum>();
            for (int i = 0; i < colorCount; i++) colorEnumsBack.Add((ColorEnum)i);
            for (int i = 0; i < minEachCountBack; i++)
            {
                colorsBackToAdd.Add(colorEnumsBack.GetAndRemoveRandomItemFromList());
                // The button pool receives the same extra color, so the buttons and the answer
                // hold exactly the same multiset of colors.
                buttonColorsBackToAdd.Add(colorsBackToAdd[colorsBackToAdd.Count - 1]);
            }
           
            // The answer order is a random draw that empties colorsBackToAdd.
            for (int i = 0; i < boxCount; i++) ColorsAnswer.Add(colorsBackToAdd.GetAndRemoveRandomItemFromList());

            for(int i = 0; i < boxCount; i++)
            {
                var buttonBox = Prefabs.ButtonBox.InstantiateUI<ButtonBox>(MiscObjects.ButtonGrid.GetComponent<RectTransform>());
                // Buttons take their colors in a separate random order, so the button layout does
                // not give away the answer sequence.
                ColorEnum colorE = buttonColorsBackToAdd.GetAndRemoveRandomItemFromList();
                buttonBox.Construct(colorE, ColorDic[colorE], Click_BoxButton);

                buttonBoxes.Add(buttonBox);
            }

            SoundManager.Inst.PlaySound(SoundManager.Inst.Prefabs_Other.Swoosh);
            MiscObjects.ButtonGrid.UpdateCellSize();
            yield return new WaitForSeconds(2f);

            foreach (var b in buttonBoxes)
            {
                b.ChangeToWhite();
            }
            yield return new WaitForSeconds(0.2f);
            
            // The view row is limited to 24 boxes; this cap is applied after the button boxes were
            // spawned.
            if (boxCount > 24) boxCount = 24;
            for (int i = 0; i < boxCount; i++)
            {
                var viewBox = Prefabs.ViewBox.InstantiateUI<ViewBox>(MiscObjects.ViewGrid.GetComponent<RectTransform>());
                viewBox.Construct(ColorsAnswer[i], ColorDic[ColorsAnswer[i]]);
                viewBoxes.Add(viewBox);
                SoundManager.Inst.PlaySound(SoundManager.Inst.Prefabs_Other.Blob);
                yield return new WaitForSeconds(0.05f);
                MiscObjects.ViewGrid.UpdateCellSize();
            }         

            // Clicks are ignored until here, so a press during the reveal or the view-box
            // animation has no effect.
            canClick = true;
        }

        /// <summary>
        /// Ends the current round. A win adds a bonus, while a loss reveals every button color for
        /// a second. Then all boxes are removed and either the next round or the final result
        /// follows.
        /// </summary>
        IEnumerator Coro_OnGameDone(bool win)
        {
            canClick = false;

            if (win)
            {
                // The bonus is the per-box score times half the button count (integer division);
                // at level 4 with 6 boxes it adds 200 * 3 = 600.
                Score += GetScoreFromLevel((int)level) * (buttonBoxes.Count/2);
            }
            else
            {
                foreach (var bBox in buttonBoxes)
                {
                    bBox.ChangeToColor(ColorDic[bBox.ColorE]);
                }
            }
            yield return new WaitForSeconds(1f);

            // Empties both lists so the next Coro_StartLevel works on fresh ones.
            DestroyCollection();

            if (GamesBack > 0)
            {
                if (win) Level++;
                else Level--;
                GamesBack--;
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(Coro_StartLevel());
                yield break;
            }
            else OnTotalGameDone();
        }

        /// <summary>
        /// Callback handed to every ButtonBox; each accepted press reveals that button and consumes
        /// the next view box in order.
        /// </summary>
        public void Click_BoxButton(ButtonBox buttonBox)
        {
            if (!canClick) return;
            // A button already showing its color cannot be pressed twice, so each button answers
            // at most one position.
            if (buttonBox.IsShowingColor) return;

            buttonBox.ChangeToColor(ColorDic[buttonBox.ColorE]);

            // The post-increment compares against the current position and advances even when the
            // press is wrong; the coroutine started below clears canClick before its first yield.
            var viewBoxToCompete = viewBoxes[curViewBoxIndexToAnswer++];
            if(viewBoxToCompete.ColorE != buttonBox.ColorE)
            {
                SoundManager.Inst.PlaySound(SoundManager.Inst.Prefabs_Core.Fail);
                StartCoroutine(Coro_OnGameDone(false));
            }
            else
            {
                viewBoxToCompete.Hide();
                // Every correct press scores level * 50 on top of the round-end bonus.
                Score += GetScoreFromLevel((int)level);
                if(curViewBoxIndexToAnswer >= viewBoxes.Count)
                {
                    SoundManager.Inst.PlaySound(SoundManager.Inst.Prefabs_Core.Bonus);
                    StartCoroutine(Coro_OnGameDone(true));
                }
                else
                {
                    SoundManager.Inst.PlaySound(SoundManager.Inst.Prefabs_Core.Good);
                }
            }
        }

        #endregion

        public void SetAndSpawnBoxButtons()
        {          
        }
    
        /// <summary>
        /// Per-box score; level 5 gives 250.
        /// </summary>
        int GetScoreFromLevel(int level) => level * 50;
    }
}
