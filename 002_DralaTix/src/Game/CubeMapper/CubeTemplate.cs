/*
 * Turns a template cube's six colored faces into oriented CubeData values and checks puzzles built
 * from it. Construct stores RefGame and gives each CubeFace its color through SetColor.
 * GetCubeData reads each face's FaceColor and picks a branch from TemplateLayoutIndex and the
 * requested top face. That branch applies FaceColor's ++ or -- operators to some colors and builds
 * a CubeData, whose constructor then turns the side faces rotationCount times.
 * ApplyDataToTargetCube copies that result onto a Cube. IsTargetCubeSame and
 * IsColorPositionTooEasy compare candidate data against the template's orientations and face
 * adjacency.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
namespace DralaTix.Game.CubeMapper
{
    /// <summary>
    /// GetCubeData, CanColorTouchColor and GetFacePosOfColor all read the six CubeFace fields below
    /// directly, so every one of them must be assigned before those methods run.
    /// </summary>
    public class CubeTemplate : MonoBehaviour
    {
        /// <summary>
        /// Assigned in Construct and passed to every CubeFace.SetColor call made there.
        /// </summary>
        public GameManager RefGame;
        /// <summary>
        /// Enabled in Start; HideDestroy and Visualize only set triggers on it.
        /// </summary>
        public Animator Animator;

        public Transform Object;

        public Transform VisualizeTransform;
        /// <summary>
        /// These six faces describe the template in its own frame; every GetCubeData call reads all
        /// of them, whatever branch it takes.
        /// </summary>
        public CubeFace FaceTop;
        public CubeFace FaceFront;
        public CubeFace FaceLeft;
        public CubeFace FaceRight;
        public CubeFace FaceBot;
        public CubeFace FaceBack;

        /// <summary>
        /// Selects the outer branch in GetCubeData. Accepted values are 0 to 7 and 100 to 103; any
        /// other value throws ArgumentException.
        /// </summary>
        public int TemplateLayoutIndex;
        /// <summary>
        /// Trigger name that Visualize passes unchanged to Animator.SetTrigger.
        /// </summary>
        public string VisualizeTriggerName;
        /// <summary>
        /// The parameter order is top, front, right, bot, left, back, which matches neither the
        /// CubeData constructor nor the order of the SetColor calls below. Each face still receives
        /// the argument with its own name.
        /// </summary>
        public void Construct(GameManager refGame, FaceColor faceTop, FaceColor faceFront, FaceColor faceRight, FaceColor faceBot, FaceColor faceLeft, FaceColor faceBack)
        {
            RefGame = refGame;
            FaceTop.SetColor(RefGame, faceTop);
            FaceFront.SetColor(RefGame, faceFront);
            FaceLeft.SetColor(RefGame, faceLeft);
            FaceRight.SetColor(RefGame, faceRight);
            FaceBot.SetColor(RefGame, faceBot);
            FaceBack.SetColor(RefGame, faceBack);
        }
        /// <summary>
        /// GetCubeData runs before targetCube is touched, so an ArgumentException from an unknown
        /// layout or face position leaves the target unchanged.
        /// </summary>
        public void ApplyDataToTargetCube(Cube targetCube, FacePosition topFacePos, int rotationCount)
        {
            CubeData data = GetCubeData(topFacePos, rotationCount);
            // Faces go out as top, front, right, left, back, bot, which differs from the CubeData
            // constructor's top, front, right, back, left, bot. This order must stay aligned with
            // SetColorData's own parameter list.
            targetCube.SetColorData(data.FaceTop, data.FaceFront, data.FaceRight, data.FaceLeft, data.FaceBack, data.FaceBot);
        }
        /// <summary>
        /// Returns the template's colors as they would appear with the face named by topFacePos on
        /// top, then turned rotationCount steps by the CubeData constructor. Each branch chooses
        /// which template face fills each slot and adjusts some colors with FaceColor's ++ or --
        /// before building the result.
        /// </summary>
        public CubeData GetCubeData(FacePosition topFacePos, int rotationCount)
        {
            // The ++ and -- calls below reassign these locals through operators defined on
            // FaceColor; the face components are not reassigned here.
            FaceColor faceTop, faceFront, faceRight, faceBot, faceLeft, faceBack;
            faceTop = FaceTop.FaceColor;
            faceFront = FaceFront.FaceColor;
            faceRight = FaceRight.FaceColor;
            faceBot = FaceBot.FaceColor;
            faceLeft = FaceLeft.FaceColor;
            faceBack = FaceBack.FaceColor;

            // The constructor takes (top, front, right, back, left, bot). For example, layout 0's
            // Top branch gives Front = template Back and Right = template Left, while layout 2's
            // gives Front = template Front and Right = template Right. Layouts 1 and 3 give the
            // other two turns about the vertical axis.
            switch (TemplateLayoutIndex)
            {
                // In layouts 0 to 7, the Top branch uses the colors as read. In every Bot branch,
                // each of the four side faces gets ++ twice, and Top and Bot are taken as read.
                case 0:
                    switch (topFacePos)
                    {
                        case FacePosition.Top:
                            return new CubeData(faceTop, faceBack, faceLeft, faceFront, faceRight, faceBot, rotationCount);
                        case FacePosition.Back:
                            // Trace: Top = template Back, Front = template Bot, Right = template
                            // Left (after one ++), Back = template Top (after two ++), Left =
                            // template Right (after one --), Bot = template Front.
                            faceLeft++; faceTop++; faceTop++; faceRight--;
                            return new CubeData(faceBack, faceBot, faceLeft, faceTop, faceRight, faceFront, rotationCount);
                        case FacePosition.Bot:
                            faceFront++; faceFront++; faceLeft++; faceLeft++; faceBack++; faceBack++; faceRight++; faceRight++;
                            return new CubeData(faceBot, faceFront, faceLeft, faceBack, faceRight, faceTop, rotationCount);
                        case FacePosition.Left:
                            faceBot--; faceFront++; faceTop--; faceBack--;
                            // Trace: Top = template Left, Front = template Bot (after one --),
                            // Right = template Front (after ++), Back = template Top (after --),
                            // Left = template Back (after --), Bot = template Right.
                            return new CubeData(faceLeft, faceBot, faceFront, faceTop, faceBack, faceRight, rotationCount);
                        case FacePosition.Front:
                            faceBot++; faceBot++; faceRight++; faceLeft--;
                            return new CubeData(faceFront, faceBot, faceRight, faceTop, faceLeft, faceBack, rotationCount);
                        case FacePosition.Right:
                            faceBot++; faceBack++; faceTop++; faceFront--;
                            return new CubeData(faceRight, faceBot, faceBack, faceTop, faceFront, faceLeft, rotationCount);
                        default:
                            // Any FacePosition outside the six handled values throws here; every
                            // other layout branch repeats this rule.
                            throw new ArgumentException("No other FacePosition");
                    }
                // Layout 1 has the same Top mapping as layout 4, but the adjustments in their
                // other branches differ, so the two layouts are not interchangeable.
                case 1:
                    switch (topFacePos)
                    {
                        case FacePosition.Top:
                            return new CubeData(faceTop, faceLeft, faceFront, faceRight, faceBack, faceBot, rotationCount);
                        case FacePosition.Bot:
                            faceRight++; faceRight++; faceFront++; faceFront++; faceLeft++; faceLeft++; faceBack++; faceBack++;
                            return new CubeData(faceBot, faceRight, faceFront, faceLeft, faceBack, faceTop, rotationCount);
                        case FacePosition.Back:
                            faceBot++; faceLeft++; faceTop++; faceRight--;
                            return new CubeData(faceBack, faceBot, faceLeft, faceTop, faceRight, faceFront, rotationCount);
                        case FacePosition.Left:
                            faceFront++; faceTop++; faceTop++; faceBack--;
                            return new CubeData(faceLeft, faceBot, faceFront, faceTop, faceBack, faceRight, rotationCount);
                        case FacePosition.Front:
                            faceBot--; faceRight++; faceTop--; faceLeft--;
                            return new CubeData(faceFront, faceBot, faceRight, faceTop, faceLeft, faceBack, rotationCount);
                        case FacePosition.Right:
                            faceBot++; faceBot++; faceBack++; faceFront--;
                            return new CubeData(faceRight, faceBot, faceBack, faceTop, faceFront, faceLeft, rotationCount);
                        default:
                            throw new ArgumentException("No other FacePosition");
                    }
                case 2:
                    switch (topFacePos)
                    {
                        case FacePosition.Top:
                            return new CubeData(faceTop, faceFront, faceRight, faceBack, faceLeft, faceBot, rotationCount);
                        case FacePosition.Bot:
                            faceBack++; faceBack++; faceRight++; faceRight++; faceFront++; faceFront++; faceLeft++; faceLeft++;
                            return new CubeData(faceBot, faceBack, faceRight, faceFront, faceLeft, faceTop, rotationCount);
                        case FacePosition.Right:
                            faceBot--; faceBack++; faceTop--; faceFront--;
                            return new CubeData(faceRight, faceBot, faceBack, faceTop, faceFront, faceLeft, rotationCount);
                        case FacePosition.Back:
                            faceBot++; faceBot++; faceLeft++; faceRight--;
                            return new CubeData(faceBack, faceBot, faceLeft, faceTop, faceRight, faceFront, rotationCount);
                        case FacePosition.Left:
                            faceBot++; faceFront++; faceTop++; faceBack--;
                            return new CubeData(faceLeft, faceBot, faceFront, faceTop, faceBack, faceRight, rotationCount);
                        case FacePosition.Front:
                            faceRight++; faceTop++; faceTop++; faceLeft--;
                            return new CubeData(faceFront, faceBot, faceRight, faceTop, faceLeft, faceBack, rotationCount);
                        default:
                            throw new ArgumentException("No other FacePosition");
                    }
                case 3:
                    switch (topFacePos)
                    {
                        case FacePosition.Top:
                            return new CubeData(faceTop, faceRight, faceBack, faceLeft, faceFront, faceBot, rotationCount);
                        case FacePosition.Right:
                            faceBack++; faceTop++; faceTop++; faceFront--;
                            return new CubeData(faceRight, faceBot, faceBack, faceTop, faceFront, faceLeft, rotationCount);
                        case FacePosition.Bot:
                            faceLeft++; faceLeft++; faceBack++; faceBack++; faceRight++; faceRight++; faceFront++; faceFront++;
                            return new CubeData(faceBot, faceLeft, faceBack, faceRight, faceFront, faceTop, rotationCount);
                        case FacePosition.Front:
                            faceBot++; faceRight++; faceTop++; faceLeft--;
                            return new CubeData(faceFront, faceBot, faceRight, faceTop, faceLeft, faceBack, rotationCount);
                        case FacePosition.Left:
                            faceBot++; faceBot++; faceFront++; faceBack--;
                            return new CubeData(faceLeft, faceBot, faceFront, faceTop, faceBack, faceRight, rotationCount);
                        case FacePosition.Back:
                            faceBot--; faceLeft++; faceTop--; faceRight--;
                            return new CubeData(faceBack, faceBot, faceLeft, faceTop, faceRight, faceFront, rotationCount);
                        default:
                            throw new ArgumentException("No other FacePosition");
                    }
                // Layouts 4 to 7 reuse the Top mappings of layouts 1, 2, 0 and 3 respectively.
                // They differ from those layouts only in the ++ and -- counts of the remaining
                // branches.
                case 4:
                    switch (topFacePos)
                    {
                        case FacePosition.Top:
                            return new CubeData(faceTop, faceLeft, faceFront, faceRight, faceBack, faceBot, rotationCount);
                        case FacePosition.Bot:
                            faceBack++; faceBack++; faceRight++; faceRight++; faceFront++; faceFront++; faceLeft++; faceLeft++;
                            return new CubeData(faceBot, faceBack, faceRight, faceFront, faceLeft, faceTop, rotationCount);
                        case FacePosition.Back:
                            // Compared with layout 1's Back branch, Bot gets a second ++ here,
                            // while Left, Top and Right are adjusted the same way.
                            faceBot++; faceBot++; faceLeft++; faceTop++; faceRight--;
                            return new CubeData(faceBack, faceBot, faceLeft, faceTop, faceRight, faceFront, rotationCount);
                        case FacePosition.Left:
                            faceBot++; faceFront++; faceTop++; faceTop++; faceBack--;
                            return new CubeData(faceLeft, faceBot, faceFront, faceTop, faceBack, faceRight, rotationCount);
                        case FacePosition.Front:
                            faceRight++; faceTop--; faceLeft--;
                            return new CubeData(faceFront, faceBot, faceRight, faceTop, faceLeft, faceBack, rotationCount);
                        case FacePosition.Right:
                            faceBot--; faceBack++; faceFront--;
                            return new CubeData(faceRight, faceBot, faceBack, faceTop, faceFront, faceLeft, rotationCount);
                        default:
                            throw new ArgumentException("No other FacePosition");
                    }
                case 5:
                    switch (topFacePos)
                    {
                        case FacePosition.Top:
                            return new CubeData(faceTop, faceFront, faceRight, faceBack, faceLeft, faceBot, rotationCount);
                        case FacePosition.Bot:
                            faceRight++; faceRight++; faceFront++; faceFront++; faceLeft++; faceLeft++; faceBack++; faceBack++;
                            return new CubeData(faceBot, faceRight, faceFront, faceLeft, faceBack, faceTop, rotationCount);
                        case FacePosition.Front:
                            faceBot--; faceRight++; faceTop++; faceTop++; faceLeft--;
                            return new CubeData(faceFront, faceBot, faceRight, faceTop, faceLeft, faceBack, rotationCount);
                        case FacePosition.Back:
                            faceBot++; faceLeft++; faceRight--;
                            return new CubeData(faceBack, faceBot, faceLeft, faceTop, faceRight, faceFront, rotationCount);
                        case FacePosition.Left:
                            faceFront++; faceTop++; faceBack--;
                            return new CubeData(faceLeft, faceBot, faceFront, faceTop, faceBack, faceRight, rotationCount);
                        case FacePosition.Right:
                            faceBot++; faceBot++; faceBack++; faceTop--; faceFront--;
                            return new CubeData(faceRight, faceBot, faceBack, faceTop, faceFront, faceLeft, rotationCount);
                        default:
                            throw new ArgumentException("No other FacePosition");
                    }
                case 6:
                    switch (topFacePos)
                    {
                        case FacePosition.Top:
                            return new CubeData(faceTop, faceBack, faceLeft, faceFront, faceRight, faceBot, rotationCount);
                        case FacePosition.Bot:
                            faceLeft++; faceLeft++; faceBack++; faceBack++; faceRight++; faceRight++; faceFront++; faceFront++;
                            return new CubeData(faceBot, faceLeft, faceBack, faceRight, faceFront, faceTop, rotationCount);
                        case FacePosition.Front:
                            faceBot++; faceRight++; faceLeft--;
                            return new CubeData(faceFront, faceBot, faceRight, faceTop, faceLeft, faceBack, rotationCount);
                        case FacePosition.Back:
                            faceBot--; faceLeft++; faceTop++; faceTop++; faceRight--;
                            return new CubeData(faceBack, faceBot, faceLeft, faceTop, faceRight, faceFront, rotationCount);
                        case FacePosition.Left:
                            faceBot++; faceBot++; faceFront++; faceTop--; faceBack--;
                            return new CubeData(faceLeft, faceBot, faceFront, faceTop, faceBack, faceRight, rotationCount);
                        case FacePosition.Right:
                            faceBack++; faceTop++; faceFront--;
                            return new CubeData(faceRight, faceBot, faceBack, faceTop, faceFront, faceLeft, rotationCount);
                        default:
                            throw new ArgumentException("No other FacePosition");
                    }
                case 7:
                    switch (topFacePos)
                    {
                        case FacePosition.Top:
                            return new CubeData(faceTop, faceRight, faceBack, faceLeft, faceFront, faceBot, rotationCount);
                        case FacePosition.Bot:
                            faceFront++; faceFront++; faceLeft++; faceLeft++; faceBack++; faceBack++; faceRight++; faceRight++;
                            return new CubeData(faceBot, faceFront, faceLeft, faceBack, faceRight, faceTop, rotationCount);
                        case FacePosition.Front:
                            faceBot++; faceBot++; faceRight++; faceTop++; faceLeft--;
                            return new CubeData(faceFront, faceBot, faceRight, faceTop, faceLeft, faceBack, rotationCount);
                        case FacePosition.Back:
                            faceLeft++; faceTop--; faceRight--;
                            return new CubeData(faceBack, faceBot, faceLeft, faceTop, faceRight, faceFront, rotationCount);
                        case FacePosition.Left:
                            faceBot--; faceFront++; faceBack--;
                            return new CubeData(faceLeft, faceBot, faceFront, faceTop, faceBack, faceRight, rotationCount);
                        case FacePosition.Right:
                            faceBot++; faceBack++; faceTop++; faceTop++; faceFront--;
                            return new CubeData(faceRight, faceBot, faceBack, faceTop, faceFront, faceLeft, rotationCount);
                        default:
                            throw new ArgumentException("No other FacePosition");
                    }
                // Layouts 100 to 103 differ from 0 to 7 in three ways. Even the Top branch adjusts
                // colors, decrementing Back and Left. The Back and Left branches place the faces
                // differently, for example Back on top puts template Left at Front and template
                // Top at Right. The Bot branch is identical in all four layouts.
                case 100:
                    switch (topFacePos)
                    {
                        // The Top mappings of layouts 100, 101, 102 and 103 match those of layouts
                        // 2, 3, 1 and 0, apart from the decrements made here.
                        case FacePosition.Top:
                            faceBack--; faceLeft--;
                            return new CubeData(faceTop, faceFront, faceRight, faceBack, faceLeft, faceBot, rotationCount);
                        case FacePosition.Bot:
                            faceLeft++; faceBack++; faceRight++; faceRight++; faceFront++; faceFront++;
                            return new CubeData(faceBot, faceLeft, faceBack, faceRight, faceFront, faceTop, rotationCount);
                        case FacePosition.Front:
                            faceBot++; faceRight++; faceTop++; faceTop++; faceLeft++; faceLeft++;
                            return new CubeData(faceFront, faceBot, faceRight, faceTop, faceLeft, faceBack, rotationCount);
                        case FacePosition.Back:
                            faceRight--; faceBot--;
                            // Trace: Top = template Back, Front = template Left, Right = template
                            // Top, Back = template Right (after --), Left = template Bot (after
                            // --), Bot = template Front.
                            return new CubeData(faceBack, faceLeft, faceTop, faceRight, faceBot, faceFront, rotationCount);
                        case FacePosition.Left:
                            faceFront++; faceTop++; faceBack++; faceBack++; faceBot++; faceBot++;
                            // Trace: Top = template Left, Front = template Front (after ++), Right
                            // = template Top (after ++), Back = template Back (after two ++), Left
                            // = template Bot (after two ++), Bot = template Right.
                            return new CubeData(faceLeft, faceFront, faceTop, faceBack, faceBot, faceRight, rotationCount);
                        case FacePosition.Right:
                            faceTop--; faceFront--;
                            return new CubeData(faceRight, faceBot, faceBack, faceTop, faceFront, faceLeft, rotationCount);
                        default:
                            throw new ArgumentException("No other FacePosition");
                    }
                case 101:
                    switch (topFacePos)
                    {
                        case FacePosition.Top:
                            faceBack--; faceLeft--;
                            return new CubeData(faceTop, faceRight, faceBack, faceLeft, faceFront, faceBot, rotationCount);
                        case FacePosition.Bot:
                            faceLeft++; faceBack++; faceRight++; faceRight++; faceFront++; faceFront++;
                            return new CubeData(faceBot, faceLeft, faceBack, faceRight, faceFront, faceTop, rotationCount);
                        case FacePosition.Front:
                            faceBot++; faceRight++; faceTop++; faceLeft++; faceLeft++;
                            return new CubeData(faceFront, faceBot, faceRight, faceTop, faceLeft, faceBack, rotationCount);
                        case FacePosition.Back:
                            faceTop--; faceRight--; faceBot--;
                            return new CubeData(faceBack, faceLeft, faceTop, faceRight, faceBot, faceFront, rotationCount);
                        case FacePosition.Left:
                            faceFront++; faceBack++; faceBack++; faceBot++; faceBot++;
                            return new CubeData(faceLeft, faceFront, faceTop, faceBack, faceBot, faceRight, rotationCount);
                        case FacePosition.Right:
                            faceTop++; faceTop++; faceFront--;
                            return new CubeData(faceRight, faceBot, faceBack, faceTop, faceFront, faceLeft, rotationCount);
                        default:
                            throw new ArgumentException("No other FacePosition");
                    }
                case 102:
                    switch (topFacePos)
                    {
                        case FacePosition.Top:
                            faceLeft--; faceBack--;
                            return new CubeData(faceTop, faceLeft, faceFront, faceRight, faceBack, faceBot, rotationCount);
                        case FacePosition.Bot:
                            faceLeft++; faceBack++; faceRight++; faceRight++; faceFront++; faceFront++;
                            return new CubeData(faceBot, faceLeft, faceBack, faceRight, faceFront, faceTop, rotationCount);
                        case FacePosition.Front:
                            faceBot++; faceRight++; faceTop--; faceLeft++; faceLeft++;
                            return new CubeData(faceFront, faceBot, faceRight, faceTop, faceLeft, faceBack, rotationCount);
                        case FacePosition.Back:
                            faceTop++; faceRight--; faceBot--;
                            return new CubeData(faceBack, faceLeft, faceTop, faceRight, faceBot, faceFront, rotationCount);
                        case FacePosition.Left:
                            faceFront++; faceTop++; faceTop++; faceBack++; faceBack++; faceBot++; faceBot++;
                            return new CubeData(faceLeft, faceFront, faceTop, faceBack, faceBot, faceRight, rotationCount);
                        case FacePosition.Right:
                            faceFront--;
                            return new CubeData(faceRight, faceBot, faceBack, faceTop, faceFront, faceLeft, rotationCount);
                        default:
                            throw new ArgumentException("No other FacePosition");
                    }
                case 103:
                    switch (topFacePos)
                    {
                        case FacePosition.Top:
                            faceBack--; faceLeft--;
                            return new CubeData(faceTop, faceBack, faceLeft, faceFront, faceRight, faceBot, rotationCount);
                        case FacePosition.Bot:
                            faceLeft++; faceBack++; faceRight++; faceRight++; faceFront++; faceFront++;
                            return new CubeData(faceBot, faceLeft, faceBack, faceRight, faceFront, faceTop, rotationCount);
                        case FacePosition.Front:
                            faceBot++; faceRight++; faceLeft++; faceLeft++;
                            return new CubeData(faceFront, faceBot, faceRight, faceTop, faceLeft, faceBack, rotationCount);
                        case FacePosition.Back:
                            faceTop++; faceTop++; faceRight--; faceBot--;
                            return new CubeData(faceBack, faceLeft, faceTop, faceRight, faceBot, faceFront, rotationCount);
                        case FacePosition.Left:
                            faceFront++; faceTop--; faceBack++; faceBack++; faceBot++; faceBot++;
                            return new CubeData(faceLeft, faceFront, faceTop, faceBack, faceBot, faceRight, rotationCount);
                        case FacePosition.Right:
                            faceTop++; faceFront--;
                            return new CubeData(faceRight, faceBot, faceBack, faceTop, faceFront, faceLeft, rotationCount);
                        default:
                            throw new ArgumentException("No other FacePosition");
                    }
                default:
                    // A TemplateLayoutIndex outside 0 to 7 and 100 to 103 throws before any face
                    // position is checked.
                    throw new ArgumentException("No other index");
            }
        }
        /// <summary>
        /// Switches the Animator on when the component starts, so later trigger calls act on an
        /// enabled Animator.
        /// </summary>
        private void Start()
        {
            Animator.enabled = true;
        }
        /// <summary>
        /// Returns true if some orientation of this template shows the same Front, Right and Top as
        /// cubeDataA, compared with FaceColor.IsEqual. Left, Back and Bot are never compared. The
        /// method stops at the first match and returns false only after every top face and all four
        /// rotations have been tried.
        /// </summary>
        public bool IsTargetCubeSame(CubeData cubeDataA)
        {
            // Casting the loop index assumes FacePosition values are numbered from 0 without gaps.
            // An index that does not name a handled value makes GetCubeData throw
            // ArgumentException. Enum.GetValues is evaluated again on every pass.
            for (int topFacePos_int = 0; topFacePos_int < Enum.GetValues(typeof(FacePosition)).Length; topFacePos_int++)
            {
                FacePosition topFacePos = (FacePosition)topFacePos_int;
                // Four rotations per top face cover every turn of the side faces. With six face
                // positions that makes 24 candidate orientations.
                for (int rotationCount = 0; rotationCount < 4; rotationCount++)
                {
                    // Any ArgumentException from an unsupported TemplateLayoutIndex propagates out
                    // of this method.
                    CubeData cubeDataB = GetCubeData(topFacePos, rotationCount);
                    if (
                        cubeDataA.FaceFront.IsEqual(cubeDataB.FaceFront) &&
                        cubeDataA.FaceRight.IsEqual(cubeDataB.FaceRight) &&
                        cubeDataA.FaceTop.IsEqual(cubeDataB.FaceTop)
                    )
                    { // A và B bị vô tình trùng hướng đồ án
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Returns true if two of the faces facing the player have the same color, or if their colors cannot all touch each other in this template. Otherwise, return false.
        /// </summary>
        public bool IsColorPositionTooEasy(CubeData cubeData)
        {
            // Only Color0 is compared. For example, if Front and Right share a Color0, the method
            // returns true at once even when their other FaceColor data differ.
            if (cubeData.FaceFront.Color0 == cubeData.FaceTop.Color0
                || cubeData.FaceFront.Color0 == cubeData.FaceRight.Color0
                || cubeData.FaceRight.Color0 == cubeData.FaceTop.Color0)
            {
                return true;
            }
            // All three pairs must be able to sit on adjacent template faces. If any one pair has
            // no such placement, the method falls through to return true.
            if (
                CanColorTouchColor(cubeData.FaceFront.Color0, cubeData.FaceTop.Color0) &&
                CanColorTouchColor(cubeData.FaceFront.Color0, cubeData.FaceRight.Color0) &&
                CanColorTouchColor(cubeData.FaceTop.Color0, cubeData.FaceRight.Color0)
                )
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Returns true if colorA can touch colorB in this template. Otherwise, return false.
        /// </summary>
        private bool CanColorTouchColor(ColorEnum colorA, ColorEnum colorB)
        {
            FacePosition[] facePoss = GetFacePosOfColor(colorA);
            foreach (var facePos in facePoss)
            {
                switch (facePos)
                {
                    // Each case tests the four faces that share an edge with the named face; here
                    // Bot is left out as Top's opposite.
                    case FacePosition.Top:
                        if (FaceBack.FaceColor.Color0 == colorB
                            || FaceLeft.FaceColor.Color0 == colorB
                            || FaceFront.FaceColor.Color0 == colorB
                            || FaceRight.FaceColor.Color0 == colorB
                        )
                        {
                            return true;
                        }
                        break;
                    // Back is the face left out, as Front's opposite.
                    case FacePosition.Front:
                        if (FaceLeft.FaceColor.Color0 == colorB
                        || FaceTop.FaceColor.Color0 == colorB
                        || FaceBot.FaceColor.Color0 == colorB
                        || FaceRight.FaceColor.Color0 == colorB
                        )
                        {
                            return true;
                        }
                        break;
                    // Left is the face left out, as Right's opposite.
                    case FacePosition.Right:
                        if (FaceTop.FaceColor.Color0 == colorB
                        || FaceFront.FaceColor.Color0 == colorB
                        || FaceBot.FaceColor.Color0 == colorB
                        || FaceBack.FaceColor.Color0 == colorB
                        )
                        {
                            return true;
                        }
                        break;
                    case FacePosition.Bot:
                        if (FaceBack.FaceColor.Color0 == colorB
                        || FaceLeft.FaceColor.Color0 == colorB
                        || FaceFront.FaceColor.Color0 == colorB
                        || FaceRight.FaceColor.Color0 == colorB
                        )
                        {
                            return true;
                        }
                        break;
                    case FacePosition.Left:
                        if (FaceBack.FaceColor.Color0 == colorB
                        || FaceFront.FaceColor.Color0 == colorB
                        || FaceTop.FaceColor.Color0 == colorB
                        || FaceBot.FaceColor.Color0 == colorB
                        )
                        {
                            return true;
                        }
                        break;
                    case FacePosition.Back:
                        if (FaceLeft.FaceColor.Color0 == colorB
                        || FaceTop.FaceColor.Color0 == colorB
                        || FaceBot.FaceColor.Color0 == colorB
                        || FaceRight.FaceColor.Color0 == colorB
                        )
                        {
                            return true;
                        }
                        break;
                    default:
                        // This is reached only if GetFacePosOfColor returns a position outside the
                        // six it adds.
                        throw new ArgumentException("No other faceposition");
                }
            }
            return false;
        }
        /// <summary>
        /// Returns positions in the fixed order Top, Front, Right, Bot, Left, Back, comparing
        /// Color0 only. The array holds several entries when a color repeats and is empty when the
        /// color is absent.
        /// </summary>
        private FacePosition[] GetFacePosOfColor(ColorEnum color)
        {
            List<FacePosition> result = new List<FacePosition>();
            if (FaceTop.FaceColor.Color0 == color)
                result.Add(FacePosition.Top);
            if (FaceFront.FaceColor.Color0 == color)
                result.Add(FacePosition.Front);
            if (FaceRight.FaceColor.Color0 == color)
                result.Add(FacePosition.Right);
            if (FaceBot.FaceColor.Color0 == color)
                result.Add(FacePosition.Bot);
            if (FaceLeft.FaceColor.Color0 == color)
                result.Add(FacePosition.Left);
            if (FaceBack.FaceColor.Color0 == color)
                result.Add(FacePosition.Back);

            return result.ToArray();
        }
        /// <summary>
        /// Only sets the "despawn" trigger on the Animator; nothing in this method destroys the
        /// GameObject.
        /// </summary>
        public void HideDestroy()
        {
            Animator.SetTrigger("despawn");
        }

        /// <summary>
        /// Fires whatever trigger VisualizeTriggerName holds.
        /// </summary>
        public void Visualize()
        {
            Animator.SetTrigger(VisualizeTriggerName);
        }
    }
    /// <summary>
    /// Value type, so assignment copies it. The mutating methods below change only the variable
    /// they are called on, not copies held elsewhere.
    /// </summary>
    public struct CubeData
    {
        public FaceColor FaceTop;
        public FaceColor FaceFront;
        public FaceColor FaceRight;
        public FaceColor FaceLeft;
        public FaceColor FaceBack;
        public FaceColor FaceBot;

        /// <summary>
        /// Parameters come in the order top, front, right, back, left, bot, which differs from the
        /// field order. Callers in CubeTemplate depend on this order.
        /// </summary>
        public CubeData(FaceColor faceTop, FaceColor faceFront, FaceColor faceRight, FaceColor faceBack, FaceColor faceLeft, FaceColor faceBot, int rotationCount)
        {
            FaceTop = faceTop;
            FaceFront = faceFront;
            FaceRight = faceRight;
            FaceLeft = faceLeft;
            FaceBack = faceBack;
            FaceBot = faceBot;

            // Each step moves the side faces one place: Front takes Right, Right takes Back, Back
            // takes Left, Left takes the old Front, and Top gets Rotate(true). Bot is never
            // changed. Example: with rotationCount 2, Front ends as the given back and Right as
            // the given left, and Top is rotated twice. A count of zero or less leaves the faces
            // as given.
            for (int i = 0; i < rotationCount; i++)
            {
                FaceColor temp = FaceFront;
                FaceFront = FaceRight;
                FaceRight = FaceBack;
                FaceBack = FaceLeft;
                FaceLeft = temp;
                FaceTop.Rotate(true);
            }
        }
        /// <summary>
        /// Swaps one of the three player-facing faces (Top, Front or Right) with one of the other
        /// five faces. No swap ever moves a face whose Color0 equals colorConstraint onto Top:
        /// draws that would do so hit continue and restart with fresh draws. Swaps that leave Top
        /// in place are done unchecked.
        /// </summary>
        public void SwitchRandomFacingPlayerColor(ColorEnum colorConstraint)
        {
            while (true)
            {
                // With int arguments Random.Range excludes the upper bound, so this draw gives 0
                // to 2 and the inner draws give 0 to 4.
                switch (UnityEngine.Random.Range(0, 3))
                {
                    case 0:
                        switch (UnityEngine.Random.Range(0, 5))
                        {
                            case 0:
                                // Inside a switch within the while loop, continue restarts the
                                // while loop and discards this draw.
                                if (FaceFront.Color0 == colorConstraint) continue;
                                SwitchColor(ref FaceTop, ref FaceFront);
                                break;
                            case 1:
                                if (FaceRight.Color0 == colorConstraint) continue;
                                SwitchColor(ref FaceTop, ref FaceRight);
                                break;
                            case 2:
                                if (FaceLeft.Color0 == colorConstraint) continue;
                                SwitchColor(ref FaceTop, ref FaceLeft);
                                break;
                            case 3:
                                if (FaceBack.Color0 == colorConstraint) continue;
                                SwitchColor(ref FaceTop, ref FaceBack);
                                break;
                            case 4:
                                if (FaceBot.Color0 == colorConstraint) continue;
                                SwitchColor(ref FaceTop, ref FaceBot);
                                break;
                            default:
                                throw new ArgumentException("No other index");
                        }
                        break;
                    case 1:
                        switch (UnityEngine.Random.Range(0, 5))
                        {
                            case 0:
                                // Here the checked face is the one moving onto Top, which is Front
                                // itself.
                                if (FaceFront.Color0 == colorConstraint) continue;
                                SwitchColor(ref FaceFront, ref FaceTop);
                                break;
                            case 1:
                                // This swap leaves Top untouched, so the constraint is not
                                // checked.
                                SwitchColor(ref FaceFront, ref FaceRight);
                                break;
                            case 2:
                                SwitchColor(ref FaceFront, ref FaceLeft);
                                break;
                            case 3:
                                SwitchColor(ref FaceFront, ref FaceBack);
                                break;
                            case 4:
                                SwitchColor(ref FaceFront, ref FaceBot);
                                break;
                            default:
                                throw new ArgumentException("No other index");
                        }
                        break;
                    case 2:
                        switch (UnityEngine.Random.Range(0, 5))
                        {
                            case 0:
                                if (FaceRight.Color0 == colorConstraint) continue;
                                SwitchColor(ref FaceRight, ref FaceTop);
                                break;
                            case 1:
                                SwitchColor(ref FaceRight, ref FaceFront);
                                break;
                            case 2:
                                SwitchColor(ref FaceRight, ref FaceLeft);
                                break;
                            case 3:
                                SwitchColor(ref FaceRight, ref FaceBack);
                                break;
                            case 4:
                                SwitchColor(ref FaceRight, ref FaceBot);
                                break;
                            default:
                                throw new ArgumentException("No other index");
                        }
                        break;
                }
                // Reached only after one swap has been made, so this ends the loop.
                break;
            }
        }
        /// <summary>
        /// Calls Rotate(true) one to three times on one of Top, Front or Right, since Range(1, 4)
        /// yields 1 to 3. The other faces are left unchanged.
        /// </summary>
        public void RotateRandomFacingPlayerColor()
        {
            int count = UnityEngine.Random.Range(1, 4);
            switch (UnityEngine.Random.Range(0, 3))
            {
                case 0:
                    for (int i = 0; i < count; i++)
                        FaceTop.Rotate(true);
                    break;
                case 1:
                    for (int i = 0; i < count; i++)
                        FaceFront.Rotate(true);
                    break;
                case 2:
                    for (int i = 0; i < count; i++)
                        FaceRight.Rotate(true);
                    break;
            }
        }
        /// <summary>
        /// Works through ref, so it exchanges the struct's own fields rather than copies.
        /// </summary>
        private void SwitchColor(ref FaceColor faceA, ref FaceColor faceB)
        {
            FaceColor temp = faceA;
            faceA = faceB;
            faceB = temp;
        }
        /// <summary>
        /// Prints the faces in the order Top, Front, Left, Right, Bot, Back, using each FaceColor's
        /// own string form.
        /// </summary>
        public override string ToString()
        {
            return "Top: " + FaceTop + ", Front: " + FaceFront + ", Left: " + FaceLeft + ", Right: " + FaceRight + ", Bot: " + FaceBot + ", Back: " + FaceBack;
        }
    }
}
