/*
 * Builds the Moonlight board from prefabs, keeps per-point maps of cells and mirrors, and runs the
 * light as a coroutine. Construct spawns the cells and mirrors and leaves mirrors, moon, target
 * and light hidden, with the buttons disabled. A click on an edge cell marks it and starts the
 * shot. The shot steps the light from the moon, turning at mirrors, until it reaches an edge, then
 * reports whether that cell is the picked one. Clear tears the board down so that Construct can
 * run again.
 */
using DralaTix.GameMisc;
using DralaTix.Misc;

using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DralaTix.Game.Moonlight {
    /// <summary>
    /// The board: tableSize cells, (0,0) the lower left one. The outer ring is the edge where the moon sits
    /// and where the light leaves; the mirrors stand inside it. The player picks the edge cell where the
    /// light will leave, then the light is shot from the moon.
    /// </summary>
    public class MoonTable : MonoBehaviour {
        public RectTransform RectT;
        public GridLayoutGroupFitter GridLayoutGroupFitter;
        public Target Target;
        public RectTransform Moon;
        public RectTransform Light;

        public GameObject Prefab_Cell;
        public GameObject Prefab_Mirror;

        public float LightStepTime = 0.1f;

        /// <summary>
        /// Called once per shot, with true when the light ends on the picked cell.
        /// </summary>
        Action<bool> onShootLightDone;
        Point tableSize;
        Point moonPoint;
        /// <summary>
        /// Null until a cell is clicked, and reset to null by Clear.
        /// </summary>
        Point? pickedPoint;

        /// <summary>
        /// Keyed by Point value equality. Each cell's RectTransform also becomes the parent of any
        /// mirror, moon, target or light placed in it.
        /// </summary>
        readonly Dictionary<Point, RectTransform> cells = new Dictionary<Point, RectTransform>();
        readonly Dictionary<Point, MirrorAxis> mirrors = new Dictionary<Point, MirrorAxis>();
        readonly List<GameObject> mirrorObjects = new List<GameObject>();
        /// <summary>
        /// Only the clickable cells: edge cells that are neither corners nor the moon's cell.
        /// </summary>
        readonly List<Button> edgeButtons = new List<Button>();

        /// <summary>
        /// Expects an empty board, because Dictionary.Add throws on a point already present, so
        /// Clear must run between builds.
        /// </summary>
        public void Construct(Action<bool> onShootLightDone, Point tableSize, Point moonPoint, PointMirror[] mirrors) {
            this.onShootLightDone = onShootLightDone;
            this.tableSize = tableSize;
            this.moonPoint = moonPoint;

            // The grid fills from the top row down.
            for (int y = tableSize.Y - 1; y >= 0; y--) {
                for (int x = 0; x < tableSize.X; x++) {
                    Point point = new Point(x, y);
                    Button button = Prefab_Cell.InstantiateUI<Button>(GridLayoutGroupFitter.RectT);
                    button.interactable = false;
                    cells.Add(point, button.GetComponent<RectTransform>());

                    if (IsEdge(point) && !IsCorner(point) && point != moonPoint) {
                        // point is declared inside the loop body, so each listener captures its
                        // own coordinate.
                        button.onClick.AddListener(() => Click_Cell(point));
                        edgeButtons.Add(button);
                    }
                }
            }

            foreach (PointMirror mirror in mirrors) {
                this.mirrors.Add(mirror.Point, mirror.MirrorAxis);

                // A mirror point outside the board has no entry in cells, and the lookup throws
                // here.
                RectTransform mirrorRectT = Prefab_Mirror.InstantiateUI(cells[mirror.Point]);
                mirrorRectT.StretchOffsetAndAnchorFully();
                // A BotLeftTopRight mirror turns 45 degrees and the other kind -45, matching the
                // two diagonals.
                mirrorRectT.localEulerAngles = new Vector3(0f, 0f, mirror.MirrorAxis == MirrorAxis.BotLeftTopRight ? 45f : -45f);
                mirrorObjects.Add(mirrorRectT.gameObject);
            }

            GridLayoutGroupFitter.SetConstraintCount(tableSize.X);
            // The float cast avoids integer division: a 7 by 5 board gets 1.4 rather than 1.
            GetComponent<AspectRatioFitter>().aspectRatio = (float)tableSize.X / tableSize.Y;

            PutInCell(Moon, moonPoint);
            ShowHideMoon(false);
            ShowHideMirrors(false);
            Target.gameObject.SetActive(false);
            Light.gameObject.SetActive(false);
        }

        public void ShowHideMirrors(bool show) {
            foreach (GameObject mirrorObject in mirrorObjects) {
                mirrorObject.SetActive(show);
            }
        }

        public void ShowHideMoon(bool show) {
            Moon.gameObject.SetActive(show);
        }

        public void SetButtonsActive(bool active) {
            foreach (Button button in edgeButtons) {
                button.interactable = active;
            }
        }

        /// <summary>
        /// Moves the target onto the clicked cell and fires the shot straight away.
        /// </summary>
        public void Click_Cell(Point point) {
            pickedPoint = point;
            PutInCell((RectTransform)Target.transform, point);
            Target.gameObject.SetActive(true);

            ShootLightFromMoon();
        }

        public void ShootLightFromMoon() {
            // The buttons are disabled first so that another pick cannot start a second shot while
            // this one runs.
            SetButtonsActive(false);
            StartCoroutine(Coro_ShootLight());
        }

        IEnumerator Coro_ShootLight() {
            Point point = moonPoint;
            Direction direction;

            // The first direction points inward from the moon's side. X is tested first, so a moon
            // on the left or right column always shoots sideways. Example: moon (0, 3) starts
            // Right, while moon (4, 0) on a wider board starts Up.
            if (point.X == 0)
                direction = Direction.Right;
            else if (point.X == tableSize.X - 1)
                direction = Direction.Left;
            else if (point.Y == 0)
                direction = Direction.Up;
            else
                direction = Direction.Down;

            Light.gameObject.SetActive(true);

            // The step comes before the mirror lookup, so the moon's own cell is never tested and
            // a mirror turns the beam in the cell it stands in.
            do {
                switch (direction) {
                    case Direction.Up: point.Y++; break;
                    case Direction.Down: point.Y--; break;
                    case Direction.Left: point.X--; break;
                    case Direction.Right: point.X++; break;
                }

                MirrorAxis mirrorAxis;
                if (mirrors.TryGetValue(point, out mirrorAxis))
                    direction = mirrorAxis.Turn(direction);

                PutInCell(Light, point);
                // Each cell waits LightStepTime, so a path of n cells takes about n times that
                // delay.
                yield return new WaitForSeconds(LightStepTime);
            } while (!IsEdge(point));

            // A null pickedPoint, as when ShootLightFromMoon is called without a click, compares
            // unequal, so the result is false.
            onShootLightDone(pickedPoint == point);
        }

        public void Clear() {
            // Stopping the shot first keeps the coroutine from placing the light into cells that
            // are about to be destroyed.
            StopAllCoroutines();

            // Moon, target and light may sit inside cells, so they are moved back under RectT
            // before those cells are destroyed.
            foreach (RectTransform rectT in new RectTransform[] { Moon, (RectTransform)Target.transform, Light }) {
                rectT.SetParent(RectT, false);
                rectT.gameObject.SetActive(false);
            }

            foreach (RectTransform cell in cells.Values) {
                Destroy(cell.gameObject);
            }

            cells.Clear();
            mirrors.Clear();
            mirrorObjects.Clear();
            edgeButtons.Clear();
            pickedPoint = null;
        }

        void PutInCell(RectTransform rectT, Point point) {
            rectT.SetParent(cells[point], false);
            rectT.StretchOffsetAndAnchorFully();
        }

        /// <summary>
        /// True for any point on the outer ring, corners included; the shot loop stops at the first
        /// such cell.
        /// </summary>
        bool IsEdge(Point point) {
            return point.X == 0 || point.Y == 0 || point.X == tableSize.X - 1 || point.Y == tableSize.Y - 1;
        }

        bool IsCorner(Point point) {
            return (point.X == 0 || point.X == tableSize.X - 1) && (point.Y == 0 || point.Y == tableSize.Y - 1);
        }
    }
}
