/*
 * Generates a random mirror layout on a grid with a one-tile border, so that a beam entering from
 * a border tile turns at MirrorHitCount mirrors and then leaves the table, with the other mirrors
 * scattered where the beam never passes. All work is done in inner coordinates with the border
 * removed, and GetMirrorConstructs converts the entry point in and the mirrors back out. Each
 * BounceInfo is one straight beam segment: it lists candidate turning tiles along its ray, picks
 * one at random, and records the tiles it crosses in UsedTiles and its mirror in
 * PlacedPointMirrors. When a segment runs out of candidates, the algorithm backtracks depth first
 * by dropping it and making the segment before it pick another route, undoing shared state in
 * reverse order.
 */
using DralaTix.GameMisc;
using DralaTix.Misc;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DralaTix.Game.Moonlight {

    class MirrorConstructAlgorithm {
        public readonly Point TableSize;
        /// <summary>
        /// Number of beam segments to build; the mirror that ends the last segment must send the
        /// beam off the table.
        /// </summary>
        public readonly int MirrorHitCount;
        /// <summary>
        /// Mirrors wanted in the finished layout, counting both the bounce mirrors and the
        /// scattered ones.
        /// </summary>
        public readonly int MirrorTotalCount;
        /// <summary>
        /// SetNewPointMirror adds one and Fallback takes one away, so this equals the number of
        /// BounceInfos that currently hold a mirror.
        /// </summary>
        public int CurBounceCount;

        PointDir moonStartPointDir;
        bool isFirstSet;

        /// <summary>
        /// Keys are inner coordinates. There can be fewer bounce mirrors than MirrorHitCount,
        /// because a segment can reuse a mirror that is already placed.
        /// </summary>
        public Dictionary<Point, MirrorAxis> PlacedPointMirrors = new Dictionary<Point, MirrorAxis>();
        /// <summary>
        /// Used as a stack: the last entry is the segment being built or rerouted.
        /// </summary>
        public List<BounceInfo> BounceInfos = new List<BounceInfo>();
        /// <summary>
        /// Tiles that some segment's beam crosses, not counting its mirror tile. No new mirror may
        /// go on them, so a later segment cannot block an earlier part of the path.
        /// </summary>
        public HashSet<Point> UsedTiles = new HashSet<Point>();

        public MirrorConstructAlgorithm(int mirrorCount, int hitCount, Point _tableSize) {
            MirrorTotalCount = mirrorCount;
            MirrorHitCount = hitCount;
            // Removes the border ring: a 5x5 table gives a 3x3 inner grid, and inner (0,0) is
            // outer (1,1).
            TableSize = new Point(_tableSize.X - 2, _tableSize.Y - 2);
        }

        /// <summary>
        /// Throws from the List indexer when BounceInfos is empty.
        /// </summary>
        BounceInfo LatestBounceInfo { get { return BounceInfos[BounceInfos.Count - 1]; } }

        public PointMirror[] GetMirrorConstructs(Point moonStartPoint) {
            Direction direction;

            // The border side of the entry tile sets the beam direction, and the offsets move it
            // to the first inner tile on its line. On a 5x5 table, moon (3,0) is on the bottom
            // row, so the beam goes Up from inner (2,0); moon (4,2) gives Left from inner (2,1).
            if (moonStartPoint.X == 0) {
                direction = Direction.Right;
                moonStartPoint.Y--;

            } else if (moonStartPoint.X == TableSize.X + 2 - 1) {
                direction = Direction.Left;
                moonStartPoint.Y--;
                moonStartPoint.X -= 2;

            } else if (moonStartPoint.Y == 0) {
                direction = Direction.Up;
                moonStartPoint.X--;

            } else if (moonStartPoint.Y == TableSize.Y + 2 - 1) {
                direction = Direction.Down;
                moonStartPoint.X--;
                moonStartPoint.Y -= 2;

            } else {
                throw new ArgumentException("Cant be other!!");
            }

            // Only the first CreateSetNext call reads this.
            moonStartPointDir = new PointDir(moonStartPoint, direction);

            // Each step adds or reroutes one segment. The loop ends only once every hit and every
            // scattered mirror has been placed.
            while (true) {
                bool done = CreateSetNext();
                if (done)
                    break;

            }

            List<PointMirror> result = new List<PointMirror>();

            // Shifts each mirror back by one tile into the outer coordinates of the table that
            // includes the border.
            foreach (var item in PlacedPointMirrors) {

                result.Add(new PointMirror(
                    new Point(item.Key.X + 1, item.Key.Y + 1),
                    item.Value));
            }

            return result.ToArray();
        }

        /// <summary>
        /// Builds one new segment and lets it choose a mirror, backtracking if it has no routes.
        /// Returns true only when OnBounceDone has also placed the scattered mirrors.
        /// </summary>
        bool CreateSetNext() {

            if (!isFirstSet) {
                CreateNextBounceInfo(moonStartPointDir);
                isFirstSet = true;
            } else {
                // Value is set because the segment before has a mirror whenever a new segment is
                // created.
                CreateNextBounceInfo(LatestBounceInfo.NextPointDir.Value);
            }

            bool result = LatestBounceInfo.SetNewPointMirror();

            if (!result) {
                KillLatestBounceInfoToClean();
            }

            // Reached only when the newest segment holds the last hit mirror, because the count
            // equals the number of segments with a mirror.
            if (CurBounceCount >= MirrorHitCount) {
                return OnBounceDone();
            }

            return false;
        }

        /// <summary>
        /// Pops segments that have no routes left and makes the one beneath try another route,
        /// repeating until one succeeds. The popped segment has no mirror, so popping it needs no
        /// undo of its own.
        /// </summary>
        void KillLatestBounceInfoToClean() {
            while (true) {
                BounceInfos.RemoveAt(BounceInfos.Count - 1);
                LatestBounceInfo.Fallback();

                bool result = LatestBounceInfo.SetNewPointMirror();
                if (result)
                    break;

            }
        }

        /// <summary>
        /// Tries to place the scattered mirrors. When the free tiles are too few, it swaps the last
        /// segment's exit for another random route and tries again. When that segment runs out of
        /// routes, it backtracks and returns false so CreateSetNext builds forward again.
        /// </summary>
        bool OnBounceDone() {
            while (true) {
                bool done = SetRandomUnhittingMirrors();
                if (done)
                    return true;

                LatestBounceInfo.Fallback();

                bool result = LatestBounceInfo.SetNewPointMirror();

                if (!result) {
                    KillLatestBounceInfoToClean();
                    return false;
                }

            }
        }

        /// <summary>
        /// A segment is the last when its mirror will be hit number MirrorHitCount; for example,
        /// with three hits, the segment created while CurBounceCount is 2 is the last.
        /// </summary>
        void CreateNextBounceInfo(PointDir pointDir) {

            bool isLast = CurBounceCount + 1 >= MirrorHitCount ? true : false;

            BounceInfo bounceInfo = new BounceInfo(this, pointDir.Point, pointDir.Direction, isLast);

            BounceInfos.Add(bounceInfo);
        }

        //Returns false if they are not added
        bool SetRandomUnhittingMirrors() {
            //First Collect all points in the remaning path

            var usedPlaces = new HashSet<Point>();
            // Walks the final beam from the tile just after the last mirror to the edge of the
            // table, so no scattered mirror can be put in its way.
            PointDir init = BounceInfos[BounceInfos.Count - 1].NextPointDir.Value;

            bool walking = true;

            while (walking) {

                switch (init.Direction) {

                    case Direction.Up: {
                            // Up means increasing Y; the walk stops on the first tile off the
                            // table.
                            if (init.Point.Y >= TableSize.Y) {
                                walking = false;
                                break;
                            }

                            usedPlaces.Add(init.Point);
                            init.Point.Y++;

                            break;
                        }
                    case Direction.Down: {
                            // Down stops once Y goes below 0, after tile 0 has been recorded.
                            if (init.Point.Y < 0) {
                                walking = false;
                                break;
                            }

                            usedPlaces.Add(init.Point);
                            init.Point.Y--;

                            break;
                        }
                    case Direction.Left: {
                            if (init.Point.X < 0) {
                                walking = false;
                                break;
                            }

                            usedPlaces.Add(init.Point);
                            init.Point.X--;

                            break;
                        }
                    case Direction.Right: {
                            if (init.Point.X >= TableSize.X) {
                                walking = false;
                                break;
                            }

                            usedPlaces.Add(init.Point);
                            init.Point.X++;

                            break;
                        }

                    default: throw new ArgumentException("No other directions");
                }
            }

            List<Point> freePointsAvailable = new List<Point>();

            Point point;

            // Collects every inner tile that has no mirror, is not crossed by a segment and is not
            // on the final beam.
            for (int i = 0; i < TableSize.Y; i++) {

                for (int j = 0; j < TableSize.X; j++) {
                    point.X = j;
                    point.Y = i;

                    if (PlacedPointMirrors.ContainsKey(point)
                        || UsedTiles.Contains(point)
                        || usedPlaces.Contains(point)
                        ) {
                        continue;
                    }

                    freePointsAvailable.Add(point);
                }

            }

            // Bounce mirrors count toward the total. When they already reach it, mirrorsLeft is
            // zero or negative, the loop below does not run, and the method returns true.
            int mirrorsLeft = MirrorTotalCount - PlacedPointMirrors.Count;

            if (freePointsAvailable.Count >= mirrorsLeft) {

                for (int i = 0; i < mirrorsLeft; i++) {
                    // The upper bound of the integer Range is exclusive, and the chosen tile is
                    // removed, so no tile is picked twice.
                    int rindex = UnityEngine.Random.Range(0, freePointsAvailable.Count);
                    Point rPoint = freePointsAvailable[rindex];
                    freePointsAvailable.RemoveAt(rindex);

                    // A coin flip between the two axes, since Range(0, 2) yields 0 or 1.
                    PlacedPointMirrors.Add(rPoint, UnityEngine.Random.Range(0, 2) == 0 ? MirrorAxis.BotLeftTopRight : MirrorAxis.TopLeftBotRight);
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// One straight beam segment from Start in Direction, with the routes still open to it and
        /// the mirror it has chosen.
        /// </summary>
        public class BounceInfo {
            public readonly MirrorConstructAlgorithm RefMirrorAlgorithm;

            public readonly Point Start;
            public readonly Direction Direction;
            /// <summary>
            /// Null while no mirror is chosen. True only if this segment placed the mirror, which
            /// makes it the owner that removes it on Fallback.
            /// </summary>
            public bool? CreatedTheMirrorSelf { get; private set; }
            public PointMirror? CurTargetMirror;

            /// <summary>
            /// Filled once by the constructor and drained by SetNewPointMirror, so each route is
            /// tried at most once for this segment.
            /// </summary>
            public List<PointDir> AvailableRoutes;

            /// <summary>
            /// The tiles this segment added to the shared UsedTiles, kept so that exactly those can
            /// be released again.
            /// </summary>
            public HashSet<Point> PlacedUsedTiles;

            public BounceInfo(MirrorConstructAlgorithm refMirrorAlgorithm, Point start, Direction direction, bool isLast) {
                RefMirrorAlgorithm = refMirrorAlgorithm;
                Start = start;
                Direction = direction;
                PlacedUsedTiles = new HashSet<Point>();
                AvailableRoutes = new List<PointDir>();

                // Along the ray every free tile may get a new mirror turning either way;
                // a placed mirror turns the beam its own way and the ray ends there.
                Point point = start;

                // The Start tile is checked too, so a segment can turn on the tile it starts on.
                while (point.X >= 0 && point.Y >= 0 && point.X < RefMirrorAlgorithm.TableSize.X && point.Y < RefMirrorAlgorithm.TableSize.Y) {
                    MirrorAxis placedAxis;

                    if (RefMirrorAlgorithm.PlacedPointMirrors.TryGetValue(point, out placedAxis)) {
                        // An existing mirror leaves only one exit direction and stops the beam, so
                        // the ray ends there.
                        AddRouteIfUsable(point, placedAxis.Turn(direction), isLast);
                        break;
                    }

                    // Tiles already crossed by a beam are passed through but get no new mirror.
                    if (!RefMirrorAlgorithm.UsedTiles.Contains(point)) {
                        AddRouteIfUsable(point, MirrorAxis.TopLeftBotRight.Turn(direction), isLast);
                        AddRouteIfUsable(point, MirrorAxis.BotLeftTopRight.Turn(direction), isLast);
                    }

                    switch (direction) {
                        case Direction.Up: point.Y++; break;
                        case Direction.Down: point.Y--; break;
                        case Direction.Left: point.X--; break;
                        case Direction.Right: point.X++; break;
                    }
                }
            }

            // The last bounce must send the beam out of the table, the others must leave it room to bounce on.
            void AddRouteIfUsable(Point point, Direction direction, bool isLast) {
                // When the segment is the last, a route is kept only if it leaves the table
                // unobstructed; otherwise the next tile in the new direction must still be on the
                // table.
                if (isLast ? IsPointDirExit(point, direction) : CanPointDirContinueBounce(point, direction))
                    AvailableRoutes.Add(new PointDir(point, direction));
            }

            /// <summary>
            /// The tile one step past the mirror in the turned direction. Example: going Up into a
            /// BotLeftTopRight mirror at (2,1) gives (3,1) heading Right. This may be a tile off
            /// the table.
            /// </summary>
            public PointDir? NextPointDir {

                get {
                    if (CurTargetMirror==null)
                        return null;

                    Point point = CurTargetMirror.Value.Point;

                    switch (Direction) {
                        case Direction.Up: {
                                if (CurTargetMirror.Value.MirrorAxis == MirrorAxis.BotLeftTopRight)
                                    return new PointDir(new Point(point.X + 1, point.Y), Direction.Right);
                                else
                                    return new PointDir(new Point(point.X - 1, point.Y), Direction.Left);
                            }
                        case Direction.Down: {
                                if (CurTargetMirror.Value.MirrorAxis == MirrorAxis.BotLeftTopRight)
                                    return new PointDir(new Point(point.X - 1, point.Y), Direction.Left);
                                else
                                    return new PointDir(new Point(point.X + 1, point.Y), Direction.Right);
                            }
                        case Direction.Left: {
                                if (CurTargetMirror.Value.MirrorAxis == MirrorAxis.BotLeftTopRight)
                                    return new PointDir(new Point(point.X, point.Y - 1), Direction.Down);
                                else
                                    return new PointDir(new Point(point.X, point.Y + 1), Direction.Up);
                            }
                        case Direction.Right: {
                                if (CurTargetMirror.Value.MirrorAxis == MirrorAxis.BotLeftTopRight)
                                    return new PointDir(new Point(point.X, point.Y + 1), Direction.Up);
                                else
                                    return new PointDir(new Point(point.X, point.Y - 1), Direction.Down);
                            }

                        default: throw new ArgumentException("No other direction");
                    }
                }
            }

            /// <summary>
            /// Returns false when no routes are left. On success it claims the crossed tiles, takes
            /// or creates the mirror, and adds one to CurBounceCount.
            /// </summary>
            public bool SetNewPointMirror() {
                if (AvailableRoutes.Count <= 0)
                    return false;

                int index = UnityEngine.Random.Range(0, AvailableRoutes.Count);

                PointDir selectedPosDir = AvailableRoutes[index];

                //Give it up again
                AvailableRoutes.RemoveAt(index);

                // If the mirror is on Start itself, the beam crosses no tiles before turning.
                // PlacedUsedTiles is already empty here because Fallback clears it.
                if (Start != selectedPosDir.Point) {
                    ClearPlacedUsedTiles();
                    List<Point> pointLine = GetPointLine(Start, selectedPosDir.Point);

                    foreach (var item in pointLine) {

                        // Tiles another segment already claimed stay owned by that segment and are
                        // not added to this one's set.
                        if (RefMirrorAlgorithm.UsedTiles.Contains(item))
                            continue;

                        AddPlacedUsedTile(item);
                        RefMirrorAlgorithm.UsedTiles.Add(item);
                    }
                }

                // Reuses the mirror that is already there; this segment does not own it, so
                // Fallback leaves it in place.
                if (RefMirrorAlgorithm.PlacedPointMirrors.ContainsKey(selectedPosDir.Point)) {
                    CurTargetMirror = new PointMirror(
                        selectedPosDir.Point,
                        RefMirrorAlgorithm.PlacedPointMirrors[selectedPosDir.Point]);

                    CreatedTheMirrorSelf = false;

                } else {

                    // The axis is the one that turns Direction into the chosen direction, which is
                    // the reverse of the mapping in NextPointDir.
                    switch (Direction) {
                        case Direction.Up: {
                                if (selectedPosDir.Direction == Direction.Left)
                                    CurTargetMirror = new PointMirror(selectedPosDir.Point, MirrorAxis.TopLeftBotRight);
                                else if (selectedPosDir.Direction == Direction.Right)
                                    CurTargetMirror = new PointMirror(selectedPosDir.Point, MirrorAxis.BotLeftTopRight);
                                else
                                    throw new ArgumentException("Must be either Left or right");

                                break;
                            }
                        case Direction.Down: {
                                if (selectedPosDir.Direction == Direction.Left)
                                    CurTargetMirror = new PointMirror(selectedPosDir.Point, MirrorAxis.BotLeftTopRight);
                                else if (selectedPosDir.Direction == Direction.Right)
                                    CurTargetMirror = new PointMirror(selectedPosDir.Point, MirrorAxis.TopLeftBotRight);
                                else
                                    throw new ArgumentException("Must be either Left or right");

                                break;
                            }
                        case Direction.Left: {
                                if (selectedPosDir.Direction == Direction.Up)
                                    CurTargetMirror = new PointMirror(selectedPosDir.Point, MirrorAxis.TopLeftBotRight);
                                else if (selectedPosDir.Direction == Direction.Down)
                                    CurTargetMirror = new PointMirror(selectedPosDir.Point, MirrorAxis.BotLeftTopRight);
                                else
                                    throw new ArgumentException("Must be either Left or right");

                                break;
                            }
                        case Direction.Right: {
                                if (selectedPosDir.Direction == Direction.Up)
                                    CurTargetMirror = new PointMirror(selectedPosDir.Point, MirrorAxis.BotLeftTopRight);
                                else if (selectedPosDir.Direction == Direction.Down)
                                    CurTargetMirror = new PointMirror(selectedPosDir.Point, MirrorAxis.TopLeftBotRight);
                                else
                                    throw new ArgumentException("Must be either Left or right");

                                break;
                            }
                        default: throw new ArgumentException("No other direction");
                    }

                    RefMirrorAlgorithm.PlacedPointMirrors.Add(CurTargetMirror.Value.Point, CurTargetMirror.Value.MirrorAxis);

                    CreatedTheMirrorSelf = true;
                }

                RefMirrorAlgorithm.CurBounceCount++;
                return true;
            }

            /// <summary>
            /// Undoes SetNewPointMirror. Because segments fall back in reverse order, a shared
            /// mirror is removed by its owner only after every later segment using it is gone.
            /// </summary>
            public void Fallback() {

                if (CreatedTheMirrorSelf == true) {
                    RefMirrorAlgorithm.PlacedPointMirrors.Remove(CurTargetMirror.Value.Point);
                }

                CurTargetMirror = null;
                CreatedTheMirrorSelf = null;
                RefMirrorAlgorithm.CurBounceCount--;

                ClearPlacedUsedTiles();
            }

            /// <summary>
            /// Steps tile by tile from the mirror; true when the beam reaches the edge before
            /// meeting a mirror. Example: with TableSize.Y 3, from (1,1) Up only (1,2) is checked
            /// before Y reaches 3.
            /// </summary>
            bool IsPointDirExit(Point point, Direction direction) {

                switch (direction) {

                    case Direction.Up: {
                            while (true) {
                                point.Y++;

                                if (RefMirrorAlgorithm.PlacedPointMirrors.ContainsKey(point))
                                    return false;

                                if (point.Y >= RefMirrorAlgorithm.TableSize.Y)
                                    return true;
                            }
                        }

                    case Direction.Down: {
                            while (true) {
                                point.Y--;

                                if (RefMirrorAlgorithm.PlacedPointMirrors.ContainsKey(point))
                                    return false;

                                // Tile 0 is checked for a mirror before the method returns true,
                                // so Down and Left check the same tiles as Up and Right.
                                if (point.Y <= 0)
                                    return true;
                            }
                        }

                    case Direction.Left: {
                            while (true) {
                                point.X--;

                                if (RefMirrorAlgorithm.PlacedPointMirrors.ContainsKey(point))
                                    return false;

                                if (point.X <= 0)
                                    return true;
                            }
                        }

                    case Direction.Right: {
                            while (true) {
                                point.X++;

                                if (RefMirrorAlgorithm.PlacedPointMirrors.ContainsKey(point))
                                    return false;

                                if (point.X >= RefMirrorAlgorithm.TableSize.X)
                                    return true;
                            }
                        }

                    default: throw new ArgumentException("Cant be other directions");
                }
            }

            /// <summary>
            /// False only when the next tile in that direction is off the table; with TableSize.X
            /// 3, X 2 heading Right fails and X 1 passes.
            /// </summary>
            bool CanPointDirContinueBounce(Point point, Direction direction) {

                switch (direction) {
                    case Direction.Up: {
                            if (point.Y >= RefMirrorAlgorithm.TableSize.Y - 1)
                                return false;

                            return true;
                        }
                    case Direction.Down: {
                            if (point.Y <= 0)
                                return false;

                            return true;
                        }
                    case Direction.Left: {
                            if (point.X <= 0)
                                return false;

                            return true;
                        }
                    case Direction.Right: {
                            if (point.X >= RefMirrorAlgorithm.TableSize.X - 1)
                                return false;

                            return true;
                        }
                    default: throw new ArgumentException("No other direction");
                }
            }

            /// <summary>
            /// Straight run from startPoint up to but not including endPoint; (0,2) to (0,5) gives
            /// (0,2), (0,3) and (0,4). The mirror tile itself is left unclaimed.
            /// </summary>
            List<Point> GetPointLine(Point startPoint, Point endPoint) {

                List<Point> result = new List<Point>();

                if (startPoint == endPoint)
                    throw new ArgumentException("Shouldn't happen");

                if (startPoint.X == endPoint.X) {

                    if (startPoint.Y < endPoint.Y) {

                        while (startPoint.Y < endPoint.Y) {
                            result.Add(startPoint);
                            startPoint.Y++;
                        }

                    } else {

                        while (startPoint.Y > endPoint.Y) {
                            result.Add(startPoint);
                            startPoint.Y--;
                        }
                    }

                } else if (startPoint.Y == endPoint.Y) {


                    if (startPoint.X < endPoint.X) {

                        while (startPoint.X < endPoint.X) {
                            result.Add(startPoint);
                            startPoint.X++;
                        }

                    } else {

                        while (startPoint.X > endPoint.X) {
                            result.Add(startPoint);
                            startPoint.X--;
                        }
                    }

                } else {

                    throw new ArgumentException("Shouldn't happen");
                }


                return result;
            }

            /// <summary>
            /// Throws if the tile is already in either set, which checks that no two segments claim
            /// the same tile.
            /// </summary>
            void AddPlacedUsedTile(Point point) {
                if (!PlacedUsedTiles.Add(point))
                    throw new ArgumentException("There should not be a tile in there!!");

                if (!RefMirrorAlgorithm.UsedTiles.Add(point))
                    throw new ArgumentException("There should not be a tile in there!!");
            }

            /// <summary>
            /// Throws if a tile this segment claimed is no longer in UsedTiles, which checks that
            /// the two sets still agree.
            /// </summary>
            void ClearPlacedUsedTiles() {
                foreach (var item in PlacedUsedTiles) {
                    if (!RefMirrorAlgorithm.UsedTiles.Remove(item))
                        throw new ArgumentException("There should be a tile in there!!");
                }

                PlacedUsedTiles.Clear();
            }
        }
    }
}
