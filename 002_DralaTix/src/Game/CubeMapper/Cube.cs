/*
 * Holds the six CubeFace parts of a spawned cube and paints them from FaceColor data. GameManager
 * calls Construct right after instantiating a cube, and calls HideDestroy when the turn's cubes
 * are cleared, which fires the animator's despawn trigger.
 */
using UnityEngine;

namespace DralaTix.Game.CubeMapper
{
    public class Cube : MonoBehaviour
    {
        public GameManager RefGame;
        public Animator Animator;
        public Transform Object;
        public CubeFace FaceTop;
        public CubeFace FaceFront;
        public CubeFace FaceRight;
        public CubeFace FaceLeft;
        public CubeFace FaceBack;
        public CubeFace FaceBot;
        public CubeData CubeData;
        
        public void Construct(GameManager refGame, FaceColor faceTop, FaceColor faceFront, FaceColor faceRight, FaceColor faceLeft, FaceColor faceBack, FaceColor faceBot)
        {
            RefGame = refGame;
            SetColorData(faceTop, faceFront, faceRight, faceLeft, faceBack, faceBot);
        }
        /// <summary>
        /// RefGame must already be assigned, because each face receives it in SetColor; Construct
        /// assigns it first for that reason.
        /// </summary>
        public void SetColorData(FaceColor faceTop, FaceColor faceFront, FaceColor faceRight, FaceColor faceLeft, FaceColor faceBack, FaceColor faceBot)
        {
            FaceTop.SetColor(RefGame, faceTop);
            FaceFront.SetColor(RefGame, faceFront);
            FaceRight.SetColor(RefGame, faceRight);
            FaceLeft.SetColor(RefGame, faceLeft);
            FaceBack.SetColor(RefGame, faceBack);
            FaceBot.SetColor(RefGame, faceBot);
        }
        private void Start()
        {
            Animator.enabled = true;
        }

        public void HideDestroy()
        {
            // Only sets the animator trigger; no Destroy call is made in this method.
            Animator.SetTrigger("despawn");
        }
    }
}
