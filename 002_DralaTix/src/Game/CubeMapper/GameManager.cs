/*
 * Runs the round loop of a cube-matching game. Each turn spawns a randomly coloured template cube
 * and a target cube whose colours are either taken from the template's data or deliberately
 * altered, and the player answers yes or no before the turn timer runs out. StartGame sets the
 * bonus pacing, Click_Start picks the mode and time curve, and ClickNoOrYes scores each answer and
 * opens a drag-to-inspect visualization of the template. Click_ContinueFromVisualize then either
 * ends the game once lives reach zero or sends the next cube. After every five correct non-bonus
 * answers, one bonus turn follows with its own template prefabs and 1.5 times the turn time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DralaTix.Core;
using DralaTix.GameMisc;
using DralaTix.Misc;
using DralaTix.Prefab;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace DralaTix.Game.CubeMapper
{
    public class GameManager : MonoBehaviour
    {
        public const int OrgIncrement = 100;

        public HeadManager HeadMGR;
        public MiscObjects MiscObjects;
        public ActionObjectRefs ActionObjectRefs;
        public _ColorValues ColorValues;
        /// <summary>
        /// Degrees of rotation per inch of drag, since OnScreenDrag divides pixel deltas by the
        /// screen dpi before multiplying by this.
        /// </summary>
        public readonly float DragSpeed = 90f;
        public readonly float OrgPlayTime = 60f;

        /// <summary>
        /// Created anew in each Click_Start; its Level rises by one per correct answer, which
        /// shortens every later turn.
        /// </summary>
        private TimeSystem timeSystem;

        private bool isHardMode;

        protected IntSecure score;
        /// <summary>
        /// Points per correct answer: 150 in hard mode, 50 otherwise.
        /// </summary>
        private int ScoreIncrement
        {
            get
            {
                if (isHardMode)
                {
                    return 150;
                }
                return 50;
            }
        }
        public int Score
        {
            get { return score; }
            // The tween is set up before the field is written, because its start value reads the
            // old score; the text then counts from the old number to the new one over half a
            // second.
            set
            {
                LeanTween.value(MiscObjects.Text_Score.gameObject, (_value) =>
                {
                    MiscObjects.Text_Score.text = ((int) _value).ToString();
                }, (int)score, value, 0.5f);
                score = value;
            }
        }

        public Cube TargetCube { get; private set; }
        public CubeTemplate CubeTemplate { get; private set; }
        /// <summary>
        /// Chosen by a coin flip in SendNextCube; Yes is the correct answer exactly when this is
        /// true.
        /// </summary>
        public bool IsSame { get; private set; }
        public IntSecure BadActions;
        public FloatSecure TimeLeft;
        private IntSecure livesBack;
        public int LivesBack
        {
            get { return livesBack; }
            // Writing through the property also refreshes the lives text, while the backing field
            // alone leaves the display unchanged.
            set
            {
                livesBack = value;
                MiscObjects.Text_Lives.text = value.ToString();
            }
        }

        public IntSecure Correct;
        public IntSecure WonBonus;
        public IntSecure LostBonus;
        
        /// <summary>
        /// Correct non-bonus answers needed before a bonus turn; assigned 5 in StartGame.
        /// </summary>
        IntSecure CountToBonus;
        /// <summary>
        /// Counts correct answers since the last bonus turn or game start; a wrong answer does not
        /// reset it.
        /// </summary>
        IntSecure curCountToBonus;
        /// <summary>
        /// True for exactly one turn; while set, a wrong answer costs no life and is counted in
        /// LostBonus instead.
        /// </summary>
        bool isBonusTurn;
        /// <summary>
        /// Turn-time factor for bonus turns, e.g. an easy start of 30 s at Level 0 becomes 45 s.
        /// </summary>
        FloatSecure bonusExtraTimeMultiply;
        public GameObject Prefab_BonusPopupText;
        public RectTransform Template_BonusTurn;

        /// <summary>
        /// CountToBonus and bonusExtraTimeMultiply are assigned only here. The hard-mode button is
        /// unlocked only when the stored HardModeUnlocked value equals 1.
        /// </summary>
        public void StartGame()
        {
            CountToBonus = 5;
            bonusExtraTimeMultiply = 1.5f;
            if (HeadMGR.OrgScore.HardModeUnlocked == 1)
            {
                MiscObjects.Button_HardMode.interactable = true;
                // The lock icon is found by child name, so a child named differently makes Find
                // return null and the gameObject access throw.
                MiscObjects.Button_HardMode.transform.Find("Image_Lock").gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// First disables the answer buttons and this component, then clears the cubes and hides
        /// the drag area, and submits the score. It waits half a second before switching to the
        /// game-over screen.
        /// </summary>
        private IEnumerator Coro_OnGameDone()
        {
            MiscObjects.Button_Yes.enabled = false;
            MiscObjects.Button_No.enabled = false;
            enabled = false;

            HideDestroyCubes();
            ActionObjectRefs.DragEventObject.SetActive(false);
            HeadMGR.SubmitGameScore();

            yield return new WaitForSeconds(0.5f);
            HeadMGR.GotoGameOver();
        }

        /// <summary>
        /// Hard mode starts at 60 s per turn and easy mode at 30 s, and each shrinks by 5% per
        /// level. Lives reset to 5. The answer buttons are enabled, and the first cube sent, only
        /// inside ReadyGo's countdown callback.
        /// </summary>
        public void Click_Start(bool isHardMode)
        {
            this.isHardMode = isHardMode;
            if (this.isHardMode)
            {
                timeSystem = new TimeSystem(60, 0.95f);
            }
            else
            {
                timeSystem = new TimeSystem(30, 0.95f);
            }
            
            LivesBack = 5;
            curCountToBonus = 0;
            MiscObjects.ShowHide_StartPanel.Hide();

            TimeLeft = timeSystem.TimeAmount;
            MiscObjects.TimeBar.SetMaxTime(timeSystem.TimeAmount);
            MiscObjects.TimeBar.TweenToFull(0.3f);
            MiscObjects.ReadyGo.StartCountdown(() =>
            {
                MiscObjects.Button_No.enabled = true;
                MiscObjects.Button_Yes.enabled = true;
                SendNextCube();
            });
        }

        public void Click_No()
        {
            ClickNoOrYes(false);
        }

        public void Click_Yes()
        {
            ClickNoOrYes(true);
        }

        /// <summary>
        /// An answer is correct when Yes meets a matching target or No meets a differing one. A
        /// correct answer raises the time level, adds ScoreIncrement and counts toward a bonus.
        /// Example in easy mode: five correct answers give Level 5 and a count of 5. The next turn
        /// is then a bonus turn of 30×0.95^5 ≈ 23.2 s, times 1.5 ≈ 34.8 s.
        /// </summary>
        void ClickNoOrYes(bool yesClicked)
        {
            bool isCorrect;

            if (yesClicked)
            {
                if (IsSame) isCorrect = true;
                else isCorrect = false;
            }
            else
            {
                if (!IsSame) isCorrect = true;
                else isCorrect = false;
            }

            if (isCorrect)
            {
                SoundManager.Inst.PlaySound(SoundManager.Inst.Prefabs_Core.Bonus);
                Correct++;
                timeSystem.Level++;
                Score += ScoreIncrement;
                curCountToBonus++;
                
                this.MiscObjects.Prefab_ResultPopup.InstantiateUI<ResultPopup>(ActionObjectRefs.RectTTemplate_ResultPopup)
                    .Construct(true, 0.2f);

                if(isBonusTurn)
                {
                    WonBonus++;
                }
            }
            else
            {
                SoundManager.Inst.PlaySound(SoundManager.Inst.Prefabs_Core.Fail);
                if(!isBonusTurn)
                {
                    BadActions++;
                    LivesBack--;
                }
                else
                {
                    LostBonus++;
                }
                
                this.MiscObjects.Prefab_ResultPopup.InstantiateUI<ResultPopup>(ActionObjectRefs.RectTTemplate_ResultPopup)
                    .Construct(false, 0.2f);
            }

            //END Turn, next
            if (isBonusTurn)
            {
                // A bonus turn always lasts one answer, right or wrong, and restarts the bonus
                // count from zero.
                isBonusTurn = false;
                curCountToBonus = 0;
            }
            else
            {
                // Checked after this answer's increment, so the fifth qualifying correct answer
                // flags the very next turn.
                if (curCountToBonus >= CountToBonus)
                {
                    curCountToBonus = 0;
                    isBonusTurn = true;

                }
            }

            MiscObjects.TimeBar.StopTimer();
            StartCoroutine(Coro_Visualize());
        }
        /// <summary>
        /// StopAllCoroutines cancels any pending Coro_Visualize steps, so a quick continue is not
        /// followed by the slider being re-enabled. Lives are checked only here, so the game ends
        /// when the player leaves the review of the turn that took the last life.
        /// </summary>
        public void Click_ContinueFromVisualize()
        {
            StopAllCoroutines();

            ActionObjectRefs.Slider_Visualize.enabled = false;
            ActionObjectRefs.Button_ContinueFromVisualize.enabled = false;
            ActionObjectRefs.ShowHide_Visualize.Hide();
            CubeTemplate.Animator.speed = 1;
            ActionObjectRefs.DragEventObject.SetActive(false);

            MiscObjects.Button_No.enabled = true;
            MiscObjects.Button_Yes.enabled = true;

            if (livesBack <= 0)
            {
                StartCoroutine(Coro_OnGameDone());
            }
            else
            {
                HideDestroyCubes();
                SendNextCube();
            }
        }
        /// <summary>
        /// Pixel deltas become inches through Screen.dpi, falling back to 100 when the platform
        /// reports 0. Example: 200 px to the right at 400 dpi is 0.5 in, giving a −45° turn about
        /// the world Y axis; vertical drag turns about X.
        /// </summary>
        public void OnScreenDrag(Vector2 delta)
        {
            delta.x /= Screen.dpi == 0 ? 100 : Screen.dpi;
            delta.y /= Screen.dpi == 0 ? 100 : Screen.dpi;
            CubeTemplate.VisualizeTransform.Rotate(delta.y * DragSpeed, -delta.x * DragSpeed, 0, Space.World);
        }

        /// <summary>
        /// Passes the wrong answer on purpose, so running out of time is scored exactly like a
        /// mistaken click.
        /// </summary>
        public void OnTimeOut()
        {
            ClickNoOrYes(!IsSame);
        }

        /// <summary>
        /// Spawns a template (a bonus or regular prefab, picked uniformly) and a target cube, and
        /// places both under their scene anchors. It then flips a coin for IsSame and colours both
        /// cubes. The integer Random.Range excludes its upper bound, so every array index drawn is
        /// valid.
        /// </summary>
        private void SendNextCube()
        {
            if (isBonusTurn)
            {
                CubeTemplate = Instantiate(ActionObjectRefs.Prefab_BonusTemplates[Random.Range(0, ActionObjectRefs.Prefab_BonusTemplates.Length)])
                    .GetComponent<CubeTemplate>();
                // Bonus turns get the current turn time multiplied by bonusExtraTimeMultiply.
                MiscObjects.TimeBar.SetMaxTime(timeSystem.TimeAmount * bonusExtraTimeMultiply);

                Prefab_BonusPopupText.InstantiateUI<TextMeshProUGUI>(Template_BonusTurn).text = "Bonus Turn!";


            }
            else
            {
                CubeTemplate = Instantiate(ActionObjectRefs.Prefab_CubeTemplates[Random.Range(0, ActionObjectRefs.Prefab_CubeTemplates.Length)])
                   .GetComponent<CubeTemplate>();
                MiscObjects.TimeBar.SetMaxTime(timeSystem.TimeAmount);
            }


            MiscObjects.TimeBar.TweenToFull(0.1f);
            MiscObjects.TimeBar.StartTimer();

            TargetCube = Instantiate(ActionObjectRefs.Prefab_Cube).GetComponent<Cube>();

            //set position
            Vector3 cTL, cTS, tTL, tTS;
            // Local position and scale are saved before SetParent and restored afterwards. This
            // keeps each prefab's authored offset and size relative to its new anchor rather than
            // its previous world placement.
            cTL = CubeTemplate.transform.localPosition;
            cTS = CubeTemplate.transform.localScale;
            tTL = TargetCube.transform.localPosition;
            tTS = TargetCube.transform.localScale;
            CubeTemplate.transform.SetParent(ActionObjectRefs.Template_CubeTemplate);
            TargetCube.transform.SetParent(ActionObjectRefs.Template_TargetCube);
            CubeTemplate.transform.localPosition = cTL;
            CubeTemplate.transform.localScale = cTS;
            TargetCube.transform.localPosition = tTL;
            TargetCube.transform.localScale = tTS;


            //set colors
            if (UnityEngine.Random.Range(0, 2) == 0)
            {
                IsSame = true;
            }
            else
            {
                IsSame = false;
            }

            SoundManager.Inst.PlaySound(SoundManager.Inst.Prefabs_Other.Swoosh);
        // Reached again when more than ten attempts fail to build a valid target. The template is
        // then recoloured from scratch and a new face is drawn.
        Back:
            //set template
            ConstructCubeTemplateWithRandomColors();


            
            //set target
            CubeData cubeData;
            FacePosition cubeFacePosition;
            do
            {
                // Redraws until the value is not Back, so the chosen face position is never Back.
                cubeFacePosition = (FacePosition)Random.Range(0, Enum.GetValues(typeof(FacePosition)).Length);
            } while (cubeFacePosition == FacePosition.Back);
            if (IsSame)
            {
                int failCount = 0;
            // GetCubeData gets a random second argument of 1, 2 or 3. The data is rejected when
            // any two of front, top and right share their first colour. After more than ten
            // rejections the whole template is regenerated.
            Back1:
                cubeData = CubeTemplate.GetCubeData(cubeFacePosition, Random.Range(1, 4));

                //backface occlusion
                if (cubeData.FaceFront.Color0 == cubeData.FaceTop.Color0 ||
                    cubeData.FaceFront.Color0 == cubeData.FaceRight.Color0 ||
                    cubeData.FaceRight.Color0 == cubeData.FaceTop.Color0)
                {
                    failCount++;
                    if (failCount > 10)
                    {
                        goto Back;
                    }
                    goto Back1;
                }
                
                
                TargetCube.Construct(this, cubeData.FaceTop, cubeData.FaceFront, cubeData.FaceRight, cubeData.FaceLeft,
                    cubeData.FaceBack, cubeData.FaceBot);
            }
            else
            {
                // Starts from the template's data and alters it. Hard mode uses
                // RotateRandomFacingPlayerColor; easy mode uses SwitchRandomFacingPlayerColor with
                // the template's top colour. The result is rejected when easy mode finds it too
                // easy, or when it still matches the template. Each retry starts again from
                // cubeData.
                cubeData = CubeTemplate.GetCubeData(cubeFacePosition, Random.Range(1, 4));
                CubeData newCubeData = cubeData;
                int failCount = 0;
            Back2:
                //let go faceBack
                newCubeData = cubeData;
                //create new color
                if (isHardMode)
                {
                    newCubeData.RotateRandomFacingPlayerColor();
                }
                else
                {
                    newCubeData.SwitchRandomFacingPlayerColor(CubeTemplate.FaceTop.FaceColor.Color0);
                }
                bool fail = false;

                if (!isHardMode)
                {
                    if (CubeTemplate.IsColorPositionTooEasy(newCubeData))
                    {
                        fail = true;
                    }
                }

                if (!fail)
                {
                    if (CubeTemplate.IsTargetCubeSame(newCubeData))
                    {
                        fail = true;
                    }
                }

                if (fail)
                {
                    failCount++;
                    if (failCount > 10)
                    {
                        goto Back;
                    }
                    goto Back2;
                }
                    
                
                TargetCube.Construct(this, newCubeData.FaceTop, newCubeData.FaceFront, newCubeData.FaceRight, newCubeData.FaceLeft,
                    newCubeData.FaceBack, newCubeData.FaceBot);
            }
        }

        /// <summary>
        /// Paints the six template faces. Hard mode gives each face four separately drawn colours
        /// and caps every colour at 8 uses across the 24 slots. Easy mode gives each face one solid
        /// colour and lets at most one colour appear on two faces, every other colour at most once.
        /// </summary>
        private void ConstructCubeTemplateWithRandomColors()
        {
            Dictionary<ColorEnum, int> countDic;

            //All colors must appear atleast once in every template
            countDic = new Dictionary<ColorEnum, int>();
            // Seeds a zero count for each ColorEnum value by casting 0 to n−1, which requires the
            // enum values to run consecutively from 0.
            for (int i = 0; i < Enum.GetValues(typeof(ColorEnum)).Length; i++)
            {
                countDic.Add((ColorEnum)i, 0);
            }

            //default
            FaceColor cTFace, tTFace, tRFace, cLFace, tLFace, tBFace;
            cTFace = new FaceColor();
            tTFace = new FaceColor();
            tRFace = new FaceColor();
            cLFace = new FaceColor();
            tLFace = new FaceColor();
            tBFace = new FaceColor();


            if (isHardMode)
            {
                List<ColorEnum> cacheColors = new List<ColorEnum>();
                for (int colorIndex = 0; colorIndex < 6; colorIndex++)
                {
                    for (int i = 0; i < 4; i++)
                    {
                    Back:
                        //get color, increment dic, add to cacheColors
                        ColorEnum newColor = (ColorEnum)Random.Range(0, Enum.GetValues(typeof(ColorEnum)).Length);

                        //limit number of allows per color to 8 - 4 to guarantee templates are different
                        if (countDic[newColor] >= 8) goto Back;
                        // Reached only after a colour below its cap is drawn; with seven colours
                        // at 8 uses each, the 24 slots can always be filled.
                        countDic[newColor]++;

                        cacheColors.Add(newColor);
                        //end
                    }
                    // The four colours just drawn form one face; the cache is cleared after the
                    // switch so the next face reads indices 0 to 3 again.
                    FaceColor newFColor = new FaceColor(cacheColors[0], cacheColors[1],
                        cacheColors[2], cacheColors[3]);

                    switch (colorIndex)
                    {
                        case 0:
                            cTFace = newFColor;
                            break;
                        case 1:
                            tBFace = newFColor;
                            break;
                        case 2:
                            tLFace = newFColor;
                            break;
                        case 3:
                            tRFace = newFColor;
                            break;
                        case 4:
                            cLFace = newFColor;
                            break;
                        case 5:
                            tTFace = newFColor;
                            break;
                        default:
                            throw new ArgumentException("No other colorIndex");
                    }


                    //clear cache
                    cacheColors.Clear();
                }
            }

            else
            {
                bool colorMax2 = false;
                for (int colorIndex = 0; colorIndex < 6; colorIndex++)
                {
                Back:
                    ColorEnum newColor = (ColorEnum)Random.Range(0, Enum.GetValues(typeof(ColorEnum)).Length);

                    //A color so that only 1 face per face will have a second color
                    if (colorMax2 && countDic[newColor] >= 1) goto Back;
                    if (countDic[newColor] >= 2) goto Back;

                    //increment dic
                    countDic[newColor]++;
                    if (countDic[newColor] >= 2) colorMax2 = true;

                    FaceColor newFColor = new FaceColor(newColor, newColor, newColor, newColor);

                    switch (colorIndex)
                    {
                        case 0:
                            cTFace = newFColor;
                            break;
                        case 1:
                            tBFace = newFColor;
                            break;
                        case 2:
                            tLFace = newFColor;
                            break;
                        case 3:
                            tRFace = newFColor;
                            break;
                        case 4:
                            cLFace = newFColor;
                            break;
                        case 5:
                            tTFace = newFColor;
                            break;
                        default:
                            throw new ArgumentException("No other colorIndex");
                    }

                   //end
                }
            }

            // The faces are passed in the order cTFace, tBFace, tRFace, tTFace, tLFace, cLFace,
            // which differs from the order in which they were filled.
            CubeTemplate.Construct(this, cTFace, tBFace, tRFace, tTFace, tLFace, cLFace);
        }

        /// <summary>
        /// Triggers the despawn animation on both cubes, then drops both references, which read
        /// null until SendNextCube assigns new cubes.
        /// </summary>
        void HideDestroyCubes()
        {
            CubeTemplate.HideDestroy();
            TargetCube.HideDestroy();
            CubeTemplate = null;
            TargetCube = null;
        }

        /// <summary>
        /// Locks the answer buttons and enables dragging while the template is visualized. The
        /// continue button unlocks after 0.35 s and the slider after another 0.65 s, when it is
        /// also set to 1.
        /// </summary>
        private IEnumerator Coro_Visualize()
        {
            ActionObjectRefs.ShowHide_Visualize.Show();
            CubeTemplate.Visualize();

            ActionObjectRefs.Button_ContinueFromVisualize.enabled = false;
            ActionObjectRefs.DragEventObject.SetActive(true);

            MiscObjects.Button_No.enabled = false;
            MiscObjects.Button_Yes.enabled = false;

            yield return new WaitForSeconds(0.35f);
            ActionObjectRefs.Button_ContinueFromVisualize.enabled = true;

            yield return new WaitForSeconds(0.65f);
            ActionObjectRefs.Slider_Visualize.enabled = true;
            ActionObjectRefs.Slider_Visualize.value = 1;
        }

        /// <summary>
        /// Scrubs the template's animation, so the template prefab must carry an
        /// AnimNormalizedTimeSetter.
        /// </summary>
        public void SetVisualizeNormalizedTime(float normTime)
        {
            AnimNormalizedTimeSetter script = CubeTemplate.GetComponent<AnimNormalizedTimeSetter>();
            script.SetNormalizedTime(normTime);
        }

        /// <summary>
        /// Maps each ColorEnum to its tint in ColorValues; any value not listed throws
        /// ArgumentException.
        /// </summary>
        public Color GetColorFromEnum(ColorEnum colorEnum)
        {
            switch (colorEnum)
            {
                case ColorEnum.Red:
                    return ColorValues.ColorRed;
                case ColorEnum.Green:
                    return ColorValues.ColorGreen;
                case ColorEnum.Blue:
                    return ColorValues.ColorBlue;
                case ColorEnum.Yellow:
                    return ColorValues.ColorYellow;
                case ColorEnum.Orange:
                    return ColorValues.ColorOrange;
                case ColorEnum.Teal:
                    return ColorValues.ColorTeal;
                case ColorEnum.Purple:
                    return ColorValues.ColorPurple;
                default:
                    throw new ArgumentException("No other colors");
            }
        }
    }
}
