using UnityEngine;
using UnityEngine.UI;

namespace DralaTix.Game.CubeMapper
{
    /// <summary>
    /// One face of the cube or of its template: four quarter images, clockwise.
    /// </summary>
    public class CubeFace : MonoBehaviour
    {
        public Image[] Image_Quarters;

        public FaceColor FaceColor { get; private set; }

        public void SetColor(GameManager refGame, FaceColor faceColor)
        {
            FaceColor = faceColor;
            Image_Quarters[0].color = refGame.GetColorFromEnum(faceColor.Color0);
            Image_Quarters[1].color = refGame.GetColorFromEnum(faceColor.Color1);
            Image_Quarters[2].color = refGame.GetColorFromEnum(faceColor.Color2);
            Image_Quarters[3].color = refGame.GetColorFromEnum(faceColor.Color3);
        }
    }
}
