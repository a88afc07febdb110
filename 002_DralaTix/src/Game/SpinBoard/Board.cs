/*
 * Runs one round of a memory puzzle on a square grid. Coro_Start_CreateTable builds colRowCount²
 * buttons plus a matching set of item views, flashes the correct cells, then hands control back.
 * Rotate spins or flips FolderView on screen, while UpdateItemViewPos rewrites every view's X/Y
 * and the correctItems set with the same mapping, so logical coordinates keep matching what is
 * shown. Buttons never change coordinates, so a click on button (x,y) is judged against whichever
 * view and correct point now sit at (x,y). Construct must run before any click, because Del_Click
 * reports through the callbacks it stores.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

using DralaTix.Core;
using DralaTix.GameMisc;
using DralaTix.Game.SpinBoard.board;
using DralaTix.Misc;

using Random = UnityEngine.Random;

namespace DralaTix.Game.SpinBoard {
    public class Board : MonoBehaviour {
        public GameObject Prefab_ItemView, Prefab_ItemButton;
        public RectTransform RectT;
        public RectTransform Folder_Buttons, Folder_ViewItems;
        public RectTransform FolderView;
        public Image Image_FadedFG;

        private List<Item_Button> item_buttons;
        private List<Item_View> item_views;
        /// <summary>
        /// Cells the player must find. This is the caller's own HashSet, and every rotation clears
        /// and refills it in place, so the caller sees the remapped points too.
        /// </summary>
        private HashSet<Point> correctItems;

        /// <summary>
        /// Correct cells not yet clicked; it starts at correctItems.Count, and reaching 0 wins the
        /// round.
        /// </summary>
        private int correctItemsBackCount;

        /// <summary>
        /// Toggles on every mirror. While it is true, the z-turns in Rotate use the opposite sign,
        /// so a flipped view still turns the intended way on screen.
        /// </summary>
        private bool isMirrorInverted;
        /// <summary>
        /// Toggles on quarter turns only. While it is true, the mirror tweens swap their x and y
        /// rotation axes, because a quarter turn has swapped which local axis lies horizontal on
        /// screen.
        /// </summary>
        private bool isClockInverted;


        private Action onClick_Fail, onClick_Good, onClick_FinalSuccess;


        /// <summary>
        /// The getter reads the Folder_Buttons grid constraint, and UpdateItemViewPos uses it as n
        /// in every n-1-coordinate remap. It must therefore equal the grid size set in
        /// Coro_Start_CreateTable.
        /// </summary>
        public int ColRowCount {
            get { return Folder_Buttons.GetComponent<GridLayoutGroup>().constraintCount; }
            set {
                Folder_Buttons.GetComponent<GridLayoutGroupFitter>().SetConstraintCount(value);
                Folder_ViewItems.GetComponent<GridLayoutGroupFitter>().SetConstraintCount(value);
            }
        }
        /// <summary>
        /// Clicks accepted this round; GameManager compares it with the number of target cells to
        /// end a lost round.
        /// </summary>
        public int TilesClickCount { get; private set; }


        /// <summary>
        /// Stores the outcome callbacks and resets the click count. Call this before any click is
        /// possible, because Del_Click invokes the callbacks directly.
        /// </summary>
        public void Construct(Action onClick_Fail, Action onClick_Good, Action onClick_FinalSuccess) {
            this.onClick_Fail = onClick_Fail;
            this.onClick_Good = onClick_Good;
            this.onClick_FinalSuccess = onClick_FinalSuccess;

            TilesClickCount = 0;
        }

        public void Start_CreateTable(GameManager gameMGR, int colRowCount, HashSet<Point> correctItems, Action onCreatedDone) {
            StartCoroutine(Coro_Start_CreateTable(gameMGR, colRowCount, correctItems, onCreatedDone));
        }
        /// <summary>
        /// Correct views show Good for two seconds and then go back to Normal. onCreatedDone fires
        /// only after that return animation has had time to finish.
        /// </summary>
        private IEnumerator Coro_Start_CreateTable(GameManager gameMGR, int colRowCount, HashSet<Point> correctItems, Action onCreatedDone) {
            item_buttons = new List<Item_Button>();
            item_views = new List<Item_View>();


            this.ColRowCount = colRowCount;
            this.correctItems = correctItems;
            correctItemsBackCount = this.correctItems.Count;

            // Fills the grid row by row: i=5 on a 3×3 grid gives x=5%3=2 and y=5/3=1. Buttons
            // start unclickable until EnableClick is called.
            for (int i = 0; i < colRowCount * colRowCount; i++) {
                Item_Button button = Prefab_ItemButton.InstantiateUI<Item_Button>(this.Folder_Buttons);
                Item_View view = Prefab_ItemView.InstantiateUI<Item_View>(this.Folder_ViewItems);

                button.Construct(i % colRowCount, i / colRowCount, false, Del_Click);
                view.Construct(i % colRowCount, i / colRowCount);

                item_buttons.Add(button);
                item_views.Add(view);
            }


            SoundManager.Inst.PlaySound(SoundManager.Inst.Prefabs_Other.Impact);
            yield return new WaitForSeconds(1);
            SoundManager.Inst.PlaySound(SoundManager.Inst.Prefabs_Other.Impact);

            foreach (Point p in this.correctItems)
                GetItemView(p.X, p.Y).ChangeState(Item_View.AnimateEnum.Good);

            yield return new WaitForSeconds(2);
            SoundManager.Inst.PlaySound(SoundManager.Inst.Prefabs_Other.Impact);

            foreach (Point p in this.correctItems)
                GetItemView(p.X, p.Y).ChangeState(Item_View.AnimateEnum.Normal);

            // Waits out one view's animation time plus half a second, using the first view as the
            // reference.
            yield return new WaitForSeconds(item_views[0].AnimTime + 0.5f);

            onCreatedDone();
        }



        #region Rotation
        public enum RotateEnum {
            Mirror_Horizontal,
            Mirror_Vertical,
            WithClock,
            AgainstClock,
            WithClock2,
            AgainstClock2
        }
        /// <summary>
        /// The logical remap happens at once, before the tween starts; the tween only moves the
        /// picture.
        /// </summary>
        public void Rotate(RotateEnum rotateEnum, float tweenTime) {
            UpdateItemViewPos(rotateEnum);

            switch (rotateEnum) {
                case RotateEnum.Mirror_Horizontal:
                    isMirrorInverted = !isMirrorInverted;

                    // The tween reports absolute progress from 0 to 180. Subtracting totalRotated
                    // turns each update into the step since the last one, so the Rotate calls add
                    // up to exactly 180 degrees.
                    float totalRotated = 0;
                    
                    bool rotateNegative = Random.Range(0, 2) == 0 ? true : false;
                    LeanTween.value(FolderView.gameObject, (float val) => {
                        float value = val - totalRotated;

                        if (!isClockInverted)
                            FolderView.Rotate(new Vector3(0, rotateNegative ? value : -value));
                        else
                            FolderView.Rotate(new Vector3(rotateNegative ? value : -value, 0));

                        totalRotated = val;
                    }, 0, 180, tweenTime).setEase(LeanTweenType.easeOutQuad);
                   
                    break;
                case RotateEnum.Mirror_Vertical:
                    isMirrorInverted = !isMirrorInverted;

                    totalRotated = 0;

                    rotateNegative = Random.Range(0, 2) == 0 ? true : false;
                    LeanTween.value(FolderView.gameObject, (float val) => {
                        float value = val - totalRotated;

                        if (!isClockInverted)
                            FolderView.Rotate(new Vector3(rotateNegative ? value : -value, 0));
                        else
                            FolderView.Rotate(new Vector3(0, rotateNegative ? value : -value));

                        totalRotated = val;
                    }, 0, 180, tweenTime).setEase(LeanTweenType.easeOutQuad);

                    break;
                case RotateEnum.WithClock:
                    isClockInverted = !isClockInverted;

                    LeanTween.rotateZ(FolderView.gameObject, FolderView.localRotation.eulerAngles.z + (!isMirrorInverted ? -90 : 90), tweenTime).setEase(LeanTweenType.easeOutQuad);
                    break;
                case RotateEnum.AgainstClock:
                    isClockInverted = !isClockInverted;

                    LeanTween.rotateZ(FolderView.gameObject, FolderView.localRotation.eulerAngles.z + (!isMirrorInverted ? 90 : -90), tweenTime).setEase(LeanTweenType.easeOutQuad);
                    break;
                // Half turns leave isClockInverted unchanged, because 180 degrees does not swap
                // the on-screen axes.
                case RotateEnum.WithClock2:
                    LeanTween.rotateZ(FolderView.gameObject, FolderView.localRotation.eulerAngles.z + (!isMirrorInverted ? -180 : 180), tweenTime).setEase(LeanTweenType.easeOutQuad);
                    break;
                case RotateEnum.AgainstClock2:
                    LeanTween.rotateZ(FolderView.gameObject, FolderView.localRotation.eulerAngles.z + (!isMirrorInverted ? 180 : -180), tweenTime).setEase(LeanTweenType.easeOutQuad);
                    break;
                default:
                    throw new ArgumentException("No other rotateEnum");
            }
        }
        /// <summary>
        /// oldPoints is a snapshot, because correctItems is cleared before the mapped points are
        /// added back. Views and points must go through identical formulas, or clicks stop matching
        /// the cells shown.
        /// </summary>
        private void UpdateItemViewPos(RotateEnum rotateEnum) {
            List<Point> oldPoints = correctItems.ToList<Point>();

            switch (rotateEnum) {
                // Horizontal mirror, x becomes n-1-x: on 4×4, x=0 becomes 3 and x=1 becomes 2.
                case RotateEnum.Mirror_Horizontal:
                    correctItems.Clear();
                    foreach (Item_View item in item_views)
                        item.X = ColRowCount - 1 - item.X;
                    foreach (Point oldP in oldPoints)
                        correctItems.Add(new Point(ColRowCount - 1 - oldP.X, oldP.Y));
                    break;
                case RotateEnum.Mirror_Vertical:
                    correctItems.Clear();
                    foreach (Item_View item in item_views)
                        item.Y = ColRowCount - 1 - item.Y;
                    foreach (Point oldP in oldPoints)
                        correctItems.Add(new Point(oldP.X, ColRowCount - 1 - oldP.Y));
                    break;
                // (x,y) becomes (y, n-1-x): on 3×3, (0,0) goes to (0,2) and (2,0) goes to (0,0).
                case RotateEnum.WithClock:
                    correctItems.Clear();
                    foreach (Item_View item in item_views) {
                        int x = item.X;
                        int y = item.Y;

                        item.X = y;
                        item.Y = ColRowCount - 1 - x;
                    }
                    foreach (Point oldP in oldPoints) {
                        int x = oldP.X;
                        int y = oldP.Y;
                        correctItems.Add(new Point(y, ColRowCount - 1 - x));
                    }
                    break;
                // Inverse of WithClock, (x,y) becomes (n-1-y, x): on 3×3, (0,2) goes back to
                // (0,0).
                case RotateEnum.AgainstClock:
                    correctItems.Clear();
                    foreach (Item_View item in item_views) {
                        int x = item.X;
                        int y = item.Y;

                        item.Y = x;
                        item.X = ColRowCount - 1 - y;
                    }
                    foreach (Point oldP in oldPoints) {
                        int x = oldP.X;
                        int y = oldP.Y;
                        correctItems.Add(new Point(ColRowCount - 1 - y, x));
                    }
                    break;
                // Two quarter steps, each taking its own snapshot: on 3×3, (0,0) goes to (0,2) and
                // then to (2,2).
                case RotateEnum.WithClock2:
                    UpdateItemViewPos(RotateEnum.WithClock);
                    UpdateItemViewPos(RotateEnum.WithClock);
                    break;
                case RotateEnum.AgainstClock2:
                    UpdateItemViewPos(RotateEnum.AgainstClock);
                    UpdateItemViewPos(RotateEnum.AgainstClock);
                    break;
                default:
                    throw new ArgumentException("No other RotateEnum");
            }
        }
        #endregion


        /// <summary>
        /// Views animate out through HideAndDestroy, while buttons are destroyed immediately. Both
        /// lists are emptied afterwards.
        /// </summary>
        public void Clear() {
            foreach (Item_View v in item_views)
                v.HideAndDestroy();
            foreach (Item_Button b in item_buttons)
                Destroy(b.gameObject);

            item_views.Clear();
            item_buttons.Clear();
        }
        /// <summary>
        /// Disabling leaves Image_FadedFG as it is; only enabling hides it.
        /// </summary>
        public void EnableClick(bool shallEnableClick) {
            foreach (Item_Button b in item_buttons)
                b.Clickable = shallEnableClick;

            if (shallEnableClick)
                Image_FadedFG.gameObject.SetActive(false);
        }
        /// <summary>
        /// Reveals correct cells the player missed; views in any state other than Normal keep their
        /// current state.
        /// </summary>
        public void ChangeCorrectNormalStatesToGood() {
            foreach (Point point in correctItems) {
                Item_View v = GetItemView(point.X, point.Y);

                if (v.CurState == global::DralaTix.Game.SpinBoard.board.Item_View.AnimateEnum.Normal)
                    v.ChangeState(global::DralaTix.Game.SpinBoard.board.Item_View.AnimateEnum.Good);
            }
        }


        /// <summary>
        /// Each button counts once, because it is made unclickable before its click is judged. The
        /// view is looked up by the button's fixed coordinates, which after rotations is whichever
        /// view was remapped onto that cell.
        /// </summary>
        private void Del_Click(Item_Button itemButton) {
            if (!itemButton.Clickable)
                return;

            TilesClickCount++;
            itemButton.Clickable = false;
            Item_View view = GetItemView(itemButton.X, itemButton.Y);



            if (correctItems.Contains(new Point(itemButton.X, itemButton.Y))) {
                correctItemsBackCount--;

                // The last remaining correct cell plays FinalSuccess instead of Good; with 3
                // targets, this is the third correct click.
                if (correctItemsBackCount <= 0) {
                    view.ChangeState(Item_View.AnimateEnum.FinalSuccess);
                    onClick_FinalSuccess();
                }
                else {
                    view.ChangeState(Item_View.AnimateEnum.Good);
                    onClick_Good();
                }
            }
            else {
                view.ChangeState(Item_View.AnimateEnum.Fail);
                onClick_Fail();
            }
        }
        /// <summary>
        /// Linear search by current coordinates; List.Find returns null when no view matches.
        /// </summary>
        private Item_View GetItemView(int x, int y) {
            return item_views.Find((Item_View item) => {
                return item.X == x && item.Y == y;
            });
        }
    }
}
