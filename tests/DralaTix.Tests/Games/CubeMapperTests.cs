// CubeMapper as a player plays it, and the folding of the cube templates.
using System;
using System.Linq;
using BrainPacket.Mid;
using DralaTix.Game.CubeMapper;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using V = DralaTix.UI.View;

namespace DralaTix.Tests.Games
{
    public class CubeMapperTests
    {
        // Yes when the cube shown is the template folded (the game's own IsSame), No otherwise; or the other one.
        private static void Answer(GameManager m, bool right)
        {
            // Waits 1 s after the click for the answer to be handled.
            Play.Click(m.IsSame == right ? m.MiscObjects.Button_Yes : m.MiscObjects.Button_No, 1f);
        }

        private static void Continue(GameManager m)
        {
            Play.Click(m.ActionObjectRefs.Button_ContinueFromVisualize, 0.2f);
        }

        [Fact]
        public void Play_HardMode_RightAnswerScores_WrongOneAndTimeOutCostLives_NoLivesEndTheGame_KeepingHardModeUnlocked()
        {
            Play.Start();
            // Stats and the HardModeUnlocked preference are set before the game loads, and the
            // Hard Mode button is then clicked.
            Play.SeedStats(GameEnum.CubeMapper, 2000, 2000, "2000");
            PlayerPrefs.SetInt("game_local_cubemapper_HardModeUnlocked", 1);
            HeadManager head = Play.LoadGame<HeadManager>(GameEnum.CubeMapper);
            GameManager m = head.GameMGR;
            Play.Click(m.MiscObjects.Button_HardMode, 3.5f);

            Answer(m, true);
            // The right answer in hard mode earns 150 and keeps all 5 lives.
            Assert.Equal(150, m.Score);
            Assert.Equal(5, m.LivesBack);
            // a drag up the screen while the fold is shown turns the template about x, 90 degrees a screen inch
            Transform template = m.CubeTemplate.VisualizeTransform;
            Assert.Equal(new Vector3(0f, 0f, 0f), template.eulerAngles);
            GameObject drag = m.ActionObjectRefs.DragEventObject;
            // The drag moves Screen.dpi / 3 pixels, a third of an inch, so it should turn the
            // template 30 degrees about x. The object returned must be the drag object itself.
            Assert.Same(drag, StandIn.Drag(drag, new Vector2(540f, 960f), new Vector2(0f, Screen.dpi / 3f)));
            // Compared to 3 decimal places, since Euler angles come back as floats.
            Assert.Equal(30f, template.eulerAngles.x, 3);
            Assert.Equal(0f, template.eulerAngles.y, 3);
            Assert.Equal(0f, template.eulerAngles.z, 3);
            Continue(m);
            Answer(m, false);
            Assert.Equal(150, m.Score);
            Assert.Equal(4, m.LivesBack);
            Continue(m);
            // 60 × 0.95 + 1 = 58 s of no answer, and the timeout costs one life.
            Play.Seconds(60f * 0.95f + 1f);
            Assert.Equal(3, m.LivesBack);
            // Each wrong answer costs one more life until none are left.
            while (m.LivesBack > 0)
            {
                Continue(m);
                Answer(m, false);
            }
            Continue(m);
            Play.Seconds(2.5f);

            Assert.Equal("150", Play.View<V.GameOver>().Text_Score.text);
            GameStats.BaseGame stats = Play.Core.GameStatMGR.GameStats[GameEnum.CubeMapper];
            Assert.Contains(150, stats.Highscores.Select(h => h.Score));
            Assert.Equal(1, stats.CustomGameData["HardModeUnlocked"]);
            Assert.Equal(1, PlayerPrefs.GetInt("game_local_cubemapper_HardModeUnlocked"));
            Assert.Empty(StandIn.Exceptions);
        }

        // A face is told by its own colour (the marker quarter is Purple).
        private static ColorEnum Id(FaceColor face)
        {
            // Faces are built with three quarters of one colour, so the first quarter that is not
            // Purple names the face.
            return new[] { face.Color0, face.Color1, face.Color2, face.Color3 }.First(c => c != ColorEnum.Purple);
        }

        [Fact]
        public void Templates_EveryTopAndTurnFoldsTheSixFacesIntoOneCube_AndASwappedOrTurnedFaceIsNotIt()
        {
            Play.Start();
            GameManager m = Play.LoadGame<HeadManager>(GameEnum.CubeMapper).GameMGR;
            // Face i gets colour (ColorEnum)i on three quarters and a Purple marker on the fourth.
            FaceColor[] faces = Enumerable.Range(0, 6).Select(i => new FaceColor((ColorEnum)i, (ColorEnum)i, (ColorEnum)i, ColorEnum.Purple)).ToArray();
            foreach (GameObject prefab in m.ActionObjectRefs.Prefab_CubeTemplates.Concat(m.ActionObjectRefs.Prefab_BonusTemplates))
            {
                CubeTemplate t = UnityEngine.Object.Instantiate(prefab).GetComponent<CubeTemplate>();
                t.Construct(m, faces[0], faces[1], faces[2], faces[3], faces[4], faces[5]);
                // The array is indexed by (int)top below, so its order must follow the numeric
                // order of FacePosition.
                CubeFace[] byPosition = { t.FaceTop, t.FaceFront, t.FaceRight, t.FaceBot, t.FaceLeft, t.FaceBack };
                CubeData first = t.GetCubeData(FacePosition.Top, 0);
                // Joins the two face ids in sorted order, so a pair reads the same whichever face
                // comes first.
                Func<FaceColor, FaceColor, string> pair = (a, b) => string.Join(",", new[] { Id(a), Id(b) }.OrderBy(c => c));
                // The three opposite pairs of the reference fold, taken with Top up and no turn.
                string[] opposite = { pair(first.FaceTop, first.FaceBot), pair(first.FaceFront, first.FaceBack), pair(first.FaceRight, first.FaceLeft) };
                foreach (FacePosition top in Enum.GetValues(typeof(FacePosition)))
                {
                    // Every face on top, each with four quarter turns.
                    for (int turn = 0; turn < 4; turn++)
                    {
                        CubeData cube = t.GetCubeData(top, turn);
                        // The face at the chosen template position ends up on top.
                        Assert.Equal(Id(byPosition[(int)top].FaceColor), Id(cube.FaceTop));
                        // Turning a cube keeps opposite faces opposite, so every orientation must
                        // show the same three pairs as the reference.
                        Assert.Equal(opposite.OrderBy(p => p), new[] { pair(cube.FaceTop, cube.FaceBot), pair(cube.FaceFront, cube.FaceBack),
                            pair(cube.FaceRight, cube.FaceLeft) }.OrderBy(p => p));
                        Assert.True(t.IsTargetCubeSame(cube));
                        CubeData swapped = cube;
                        swapped.FaceFront = cube.FaceRight;
                        swapped.FaceRight = cube.FaceFront;
                        // Exchanging two neighbouring side faces must no longer match the
                        // template.
                        Assert.False(t.IsTargetCubeSame(swapped));
                        CubeData turned = cube;
                        // Changing the top face with FaceColor's ++ operator must also be
                        // rejected.
                        turned.FaceTop++;
                        Assert.False(t.IsTargetCubeSame(turned));
                    }
                }
                // Destroys the instance at once, so the next prefab's template starts on a clean
                // scene.
                UnityEngine.Object.DestroyImmediate(t.gameObject);
            }
            Assert.Empty(StandIn.Exceptions);
        }

        // The templates come in fours (layouts 0-3, 4-7 and the bonus ones 100-103); the four of each fold into four different cubes.
        [Fact]
        public void Templates_TheFourOfEachSetFoldIntoFourDifferentCubes()
        {
            Play.Start();
            GameManager m = Play.LoadGame<HeadManager>(GameEnum.CubeMapper).GameMGR;
            FaceColor[] faces = Enumerable.Range(0, 6).Select(i => new FaceColor((ColorEnum)i, (ColorEnum)i, (ColorEnum)i, ColorEnum.Purple)).ToArray();
            CubeTemplate[] templates = m.ActionObjectRefs.Prefab_CubeTemplates.Concat(m.ActionObjectRefs.Prefab_BonusTemplates).Select(prefab =>
            {
                CubeTemplate t = UnityEngine.Object.Instantiate(prefab).GetComponent<CubeTemplate>();
                t.Construct(m, faces[0], faces[1], faces[2], faces[3], faces[4], faces[5]);
                return t;
            }).ToArray();
            for (int a = 0; a < templates.Length; a++)
            {
                for (int b = 0; b < templates.Length; b++)
                {
                    // Compares only different templates of the same group of four. This relies on
                    // the prefab lists coming in blocks of four.
                    if (a != b && a / 4 == b / 4)
                    {
                        // The message names the two layout indices whenever one template accepts
                        // the other's cube.
                        Assert.False(templates[b].IsTargetCubeSame(templates[a].GetCubeData(FacePosition.Top, 0)),
                            templates[a].TemplateLayoutIndex + " folds as " + templates[b].TemplateLayoutIndex);
                    }
                }
            }
            Assert.Empty(StandIn.Exceptions);
        }
    }
}
