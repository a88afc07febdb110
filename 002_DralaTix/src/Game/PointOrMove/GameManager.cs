/*
 * Runs a swipe round: arrows are spawned with a move direction and a point direction, and the
 * player must swipe the direction of whichever one is in focus. Click_StartGame fills the time bar
 * and runs a countdown. The countdown callback enables the component, creates the arrow set, picks
 * differing directions and spawns a first batch. Update then spawns an arrow every SpawnDelay and
 * reads arrow keys, while OnSwipe feeds touch swipes into the same Swipe method, which scores, may
 * change focus or directions and restyles every arrow. StartGame must run before any swipe,
 * because Swipe uses the restrictor and combo counter it creates.
 */
using DralaTix.Core;
using DralaTix.Game.PointOrMove._Game1;
using DralaTix.GameMisc;
using DralaTix.GameStats;
using DralaTix.Misc;
using DralaTix.Prefab;
using DralaTix.Prefab.bar;
using BrainPacket.Mid;
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

namespace DralaTix.Game.PointOrMove {
    public class GameManager : MonoBehaviour {
        public HeadManager HeadMGR;
        public MiscObjects MiscObjects;
        public NonActionObjects NonActionsObject;

        private ComboBonus bonusScore;
        private SpeedActionRestrictor speedActionRestrictor;

        /// <summary>
        /// Working copies of the tuning values, filled once in Awake from the plain floats below;
        /// all runtime reads use these, so editing the floats after Awake changes nothing.
        /// </summary>
        public FloatSecure Secure_ArrowMoveSpeed;
        public FloatSecure Secure_ScreenTangentPercentSize;
        public FloatSecure Secure_SpawnDelay;
        public float ArrowMoveSpeed;
        public float ScreenTangentPercentSize;
        public float SpawnDelay;

        public GameObject Prefab_Arrow;
        public Color Color_Point;
        public Color Color_Move;

        /// <summary>
        /// Random picks use Range(0, directionCount), whose integer upper bound is exclusive: with
        /// Up, Down, Left and Right that gives 0 to 3, which matches Direction only if its members
        /// run from 0 without gaps.
        /// </summary>
        private int directionCount = Enum.GetNames(typeof(Direction)).Length;
        private int score;
        private Direction curMoveDir;
        private Direction curPointDir;
        private Focus curFocus;

        private HashSet<Arrow> arrows;
        private float timeSinceSpawn;



        /// <summary>
        /// The setter shows the bare number, so each change in Swipe appears at once;
        /// TweenScoreToZero writes the label with a "Score: " prefix instead.
        /// </summary>
        public int Score {
            get {
                return score;
            }
            set {
                score = value;
                MiscObjects.Text_Score.text = value.ToString();
            }
        }
        public int GoodActions {
            get;
            private set;
        }
        public int BadActions {
            get;
            private set;
        }


        /// <summary>
        /// Awake runs before any Update, so the copies exist before the spawn timer or SpawnArrow
        /// reads them.
        /// </summary>
        private void Awake() {
            Secure_ArrowMoveSpeed = ArrowMoveSpeed;
            Secure_ScreenTangentPercentSize = ScreenTangentPercentSize;
            Secure_SpawnDelay = SpawnDelay;

            MiscObjects.Swiper.gameObject.SetActive(true);
        }

        /// <summary>
        /// Ignored while the component is disabled, as after OnGameDone; MoveDirection.None is
        /// dropped without counting as a wrong swipe.
        /// </summary>
        public void OnSwipe(MoveDirection moveDirection) {
            if (!enabled) return;
            switch (moveDirection) {
                case MoveDirection.Down:
                    Swipe(Direction.Down);
                    break;
                case MoveDirection.Left:
                    Swipe(Direction.Left);
                    break;
                case MoveDirection.Right:
                    Swipe(Direction.Right);
                    break;
                case MoveDirection.Up:
                    Swipe(Direction.Up);
                    break;
                case MoveDirection.None:
                    break;
                default:
                    throw new ArgumentException("No other directions");
            }
        }
        public void StartGame() {
            speedActionRestrictor = new SpeedActionRestrictor();
            bonusScore = new ComboBonus(9);
        }

        /// <summary>
        /// Runs only while enabled; it needs arrows, which is created in the same countdown
        /// callback that enables the component.
        /// </summary>
        private void Update() {
            timeSinceSpawn += Time.deltaTime;
            // The timer resets to 0 rather than subtracting the delay, so overshoot is lost: with
            // a 1.0 s delay and 0.3 s frames, a spawn happens at 1.2 s and the next count starts
            // from 0, not 0.2.
            if (timeSinceSpawn >= Secure_SpawnDelay) {
                SetArrowPosition(SpawnArrow());
                timeSinceSpawn = 0;
            }

            // Only one key is handled per frame, checked in the order Up, Down, Left, Right.
            if (Input.GetKeyDown(KeyCode.UpArrow)) Swipe(Direction.Up);
            else if (Input.GetKeyDown(KeyCode.DownArrow)) Swipe(Direction.Down);
            else if (Input.GetKeyDown(KeyCode.LeftArrow)) Swipe(Direction.Left);
            else if (Input.GetKeyDown(KeyCode.RightArrow)) Swipe(Direction.Right);
        }


        public void OnGameDone() {
            if (arrows != null) {
                foreach (var arrow in arrows) {
                    // Each arrow travels as the completion parameter and is destroyed once its 0.5
                    // s shrink ends.
                    LeanTween.scale(arrow.gameObject, new Vector3(0, 0, 0), 0.5f).setEase(LeanTweenType.easeInBack).setOnCompleteParam(arrow).setOnComplete((obj) => {
                        var ar = (Arrow)obj;
                        Destroy(ar.gameObject);
                    });
                }
                // Emptied at once, so shrinking arrows are no longer restyled by Swipe.
                arrows.Clear();
            }

            // Disabling stops spawning and key input and makes OnSwipe return early;
            // SubmitGameScore reads Score, so it comes after play has stopped.
            HeadMGR.Button_Pause.enabled = false;
            enabled = false;
            MiscObjects.TimeBar.StopTimer();
            HeadMGR.SubmitGameScore();
            HeadMGR.GotoGameOver();
        }
        #region Internal Methods.

        public void Click_StartGame() {
            StartCoroutine(Coro_Click_StartGame());
        }
        /// <summary>
        /// The 0.5 s wait matches the fill tween, so the bar is full before the countdown begins.
        /// </summary>
        private IEnumerator Coro_Click_StartGame() {
            MiscObjects.TimeBar.TweenToFull(0.5f);
            yield return new WaitForSeconds(0.5f);

            MiscObjects.CountdownTimer.StartCountdown(() => {
                enabled = true;
                MiscObjects.TimeBar.StartTimer();
                arrows = new HashSet<Arrow>();

                // The directions start out different, the same state Swipe keeps after any turn
                // without a focus flip.
                curMoveDir = (Direction)UnityEngine.Random.Range(0, directionCount);
                do {
                    curPointDir = (Direction)UnityEngine.Random.Range(0, directionCount);
                } while (curPointDir == curMoveDir);
                // Range(0, 2) yields only 0 or 1, so focus is a coin flip.
                curFocus = UnityEngine.Random.Range(0, 2) == 0 ? Focus.Moving : Focus.Pointing;
                MiscObjects.FocusPanel.ChangeFocus(curFocus);

                SpawnStartArrows();
            });
        }

        public void TweenScoreToZero(int fromScore, float time) {
            LeanTween.value(gameObject, (float value) => {
                MiscObjects.Text_Score.text = "Score: " + (int)value;
            }, fromScore, 0, time);
        }

        /// <summary>
        /// Places a new arrow just beyond the edge opposite curMoveDir, at a random spot along that
        /// edge; this assumes anchoredPosition runs from 0 to ScreenSize from the bottom-left.
        /// </summary>
        private void SetArrowPosition(Arrow arrow) {
            switch (curMoveDir) {
                case Direction.Up:
                    // Example: a 1080-wide screen and a 100 by 100 arrow give x between 50 and
                    // 1030 and y = -50, so the arrow sits wholly below the screen yet fully inside
                    // it horizontally.
                    arrow.RectT.anchoredPosition = new Vector2(
                    UnityEngine.Random.Range(arrow.RectT.rect.width / 2, HeadMGR.ScreenSize.x - arrow.RectT.rect.width / 2),
                    0 - (arrow.RectT.rect.height / 2));
                    break;
                case Direction.Down:
                    arrow.RectT.anchoredPosition = new Vector2(
                    UnityEngine.Random.Range(arrow.RectT.rect.width / 2, HeadMGR.ScreenSize.x - arrow.RectT.rect.width / 2),
                    HeadMGR.ScreenSize.y + (arrow.RectT.rect.height / 2));
                    break;
                case Direction.Left:
                    arrow.RectT.anchoredPosition = new Vector2(
                        HeadMGR.ScreenSize.x + (arrow.RectT.rect.width/2), 
                        UnityEngine.Random.Range(arrow.RectT.rect.height / 2, HeadMGR.ScreenSize.y - arrow.RectT.rect.height / 2));
                    break;
                case Direction.Right:
                    arrow.RectT.anchoredPosition = new Vector2(
                        -(arrow.RectT.rect.width/2), 
                        UnityEngine.Random.Range(arrow.RectT.rect.height / 2, HeadMGR.ScreenSize.y - arrow.RectT.rect.height / 2));
                    break;
                default:
                    throw new ArgumentException("No other Directions");
            }
        }
        private Arrow SpawnArrow() {
            Arrow arrow = Instantiate(Prefab_Arrow).GetComponent<Arrow>();
            arrows.Add(arrow);

            arrow.RectT.SetParent(NonActionsObject.ArrowObjectParent);
            // Index 0 makes it the first child, so it draws beneath arrows already present.
            arrow.RectT.SetSiblingIndex(0);
            // SetParent keeps world scale by default, so local scale is reset to 1 afterwards.
            arrow.RectT.localScale = new Vector3(1, 1, 1);
            arrow.Construct(this, curFocus == Focus.Moving ? Color_Move : Color_Point, curMoveDir, curPointDir, Secure_ArrowMoveSpeed, Secure_ScreenTangentPercentSize);

            return arrow;
        }

        /// <summary>
        /// Unlike timed spawns, these 15 arrows appear at random points inside the screen and grow
        /// from zero size with an overshooting ease.
        /// </summary>
        private void SpawnStartArrows() {
            for (int i = 0; i < 15; i++) {
                var arrow = SpawnArrow();
                arrow.RectT.anchoredPosition3D = new Vector3(
                    UnityEngine.Random.Range(0f, HeadMGR.ScreenSize.x),
                    UnityEngine.Random.Range(0f, HeadMGR.ScreenSize.y),
                    0);
                arrow.RectT.localScale = new Vector3(0, 0, 0);
                LeanTween.scale(arrow.gameObject, new Vector3(1, 1, 1), 0.5f).setEase(LeanTweenType.easeOutBack);
            }
        }

        /// <summary>
        /// Removing before destroying keeps Swipe and OnGameDone from looping over this arrow.
        /// </summary>
        public void DespawnArrow(Arrow arrow) {
            arrows.Remove(arrow);
            Destroy(arrow.RectT.gameObject);
        }
        /// <summary>
        /// Rerolls until the value differs, so the direction changes; with four directions each
        /// draw succeeds with chance 3/4.
        /// </summary>
        private void SetNewRandomDirection(ref Direction direction) {
            Direction newDirection;
            do {
                newDirection = (Direction)UnityEngine.Random.Range(0, directionCount);
            } while (newDirection == direction);
            direction = newDirection;
        }
        public void Swipe(Direction direction) {
            // A refused action is dropped entirely: no scoring, popup or direction change.
            if (!speedActionRestrictor.DoAction()) return;
            // Example: focus Pointing, move Up, point Left, so only a Left swipe is correct.
            var correctAnswer = (((curFocus == Focus.Moving) && (curMoveDir == direction)) || ((curFocus == Focus.Pointing) && (curPointDir == direction)));

            ResultPopup resultPopup = GameObjectExt.InstantiateUI<ResultPopup>(MiscObjects.Prefab_ResultPopup, NonActionsObject.ResultPopupTemplate);
            if (correctAnswer) {
                GoodActions++;
                bool isBonus = bonusScore.IncrementComboCount();
                // Earns 50 plus the bonus value read after the combo was raised; a wrong swipe
                // changes no score and resets the combo.
                Score += 50 + bonusScore.GetBonusValue();

                if (isBonus) {
                    SoundManager.Inst.PlaySound(SoundManager.Inst.Prefabs_Core.Bonus);
                    resultPopup.ConstructBonus((int)bonusScore.CurBonusCount, 0.3f);
                }
                else {
                    SoundManager.Inst.PlaySound(SoundManager.Inst.Prefabs_Core.Good);
                    resultPopup.Construct(true, 0.3f);
                }
            }
            else {
                SoundManager.Inst.PlaySound(SoundManager.Inst.Prefabs_Core.Fail);
                resultPopup.Construct(false, 0.3f);
                bonusScore.ResetComboCount();
                BadActions++;
            }

            MiscObjects.BonusUI.UpdateComboCount((int)bonusScore.CurBonusCount, (int)bonusScore.CurComboCount);
            // Range(1, 11) yields 1 to 10, so values 1 to 4 give a 40% chance of flipping focus.
            int randomNumber = UnityEngine.Random.Range(1, 11);
            if (randomNumber <= 4) {
                // On a flip, the old focus's direction is rerolled half the time and then copied
                // into the other, so both directions are equal right after a flip.
                if (curFocus == Focus.Moving) {
                    curFocus = Focus.Pointing;
                    if (UnityEngine.Random.Range(0, 2) == 0) {
                        Direction newDirection;
                        do {
                            newDirection = (Direction)UnityEngine.Random.Range(0, directionCount);
                        } while (newDirection == curMoveDir);
                        curMoveDir = newDirection;
                    }
                    curPointDir = curMoveDir;
                } else {
                    curFocus = Focus.Moving;
                    if (UnityEngine.Random.Range(0, 2) == 0) {
                        Direction newDirection;
                        do {
                            newDirection = (Direction)UnityEngine.Random.Range(0, directionCount);
                        } while (newDirection == curPointDir);
                        curPointDir = newDirection;
                    }
                    curMoveDir = curPointDir;
                }
                MiscObjects.FocusPanel.ChangeFocus(curFocus);
            } else if (curMoveDir == curPointDir) {
                if (curFocus == Focus.Moving) {
                    SetNewRandomDirection(ref curMoveDir);
                    if (UnityEngine.Random.Range(0, 2) == 0) {
                        Direction newDirection;
                        do {
                            newDirection = (Direction)UnityEngine.Random.Range(0, directionCount);
                        } while ((newDirection == curMoveDir) || (newDirection == curPointDir));
                        curPointDir = newDirection;
                    }
                } else {
                    SetNewRandomDirection(ref curPointDir);
                    if (UnityEngine.Random.Range(0, 2) == 0) {
                        Direction newDirection;
                        do {
                            newDirection = (Direction)UnityEngine.Random.Range(0, directionCount);
                        } while ((newDirection == curMoveDir) || (newDirection == curPointDir));
                        curMoveDir = newDirection;
                    }
                }
            } else if (curFocus == Focus.Moving) {
                if (UnityEngine.Random.Range(0, 2) == 0) {
                    if (UnityEngine.Random.Range(0, 2) == 0) {
                        SetNewRandomDirection(ref curMoveDir);
                        Direction newDirection;
                        do {
                            newDirection = (Direction)UnityEngine.Random.Range(0, directionCount);
                        } while ((newDirection == curPointDir) || (newDirection == curMoveDir));
                        curPointDir = newDirection;
                    } else {
                        Direction newDirection;
                        do {
                            newDirection = (Direction)UnityEngine.Random.Range(0, directionCount);
                        } while ((newDirection == curMoveDir) || (newDirection == curPointDir));
                        curMoveDir = newDirection;
                    }
                } else if (UnityEngine.Random.Range(0, 2) == 0) {
                    Direction newDirection;
                    do {
                        newDirection = (Direction)UnityEngine.Random.Range(0, directionCount);
                    } while ((newDirection == curPointDir) || (newDirection == curMoveDir));
                    curPointDir = newDirection;
                }
            } else if (UnityEngine.Random.Range(0, 2) == 0) {
                if (UnityEngine.Random.Range(0, 2) == 0) {
                    SetNewRandomDirection(ref curPointDir);
                    Direction newDirection;
                    do {
                        newDirection = (Direction)UnityEngine.Random.Range(0, directionCount);
                    } while ((newDirection == curMoveDir) || (newDirection == curPointDir));
                    curMoveDir = newDirection;
                } else {
                    Direction newDirection;
                    do {
                        newDirection = (Direction)UnityEngine.Random.Range(0, directionCount);
                    } while ((newDirection == curPointDir) || (newDirection == curMoveDir));
                    curPointDir = newDirection;
                }
            } else if (UnityEngine.Random.Range(0, 2) == 0) {
                Direction newDirection;
                do {
                    newDirection = (Direction)UnityEngine.Random.Range(0, directionCount);
                } while ((newDirection == curPointDir) || (newDirection == curMoveDir));
                curMoveDir = newDirection;
            }

            // Every live arrow, including older ones, takes the focus colour and the new
            // directions.
            foreach (var arrow in arrows) {
                arrow.SetNewData(curFocus == Focus.Moving ? Color_Move : Color_Point, curMoveDir, curPointDir);
            }
        }
        #endregion
    }
}
