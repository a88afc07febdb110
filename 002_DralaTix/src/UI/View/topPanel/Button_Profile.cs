using UnityEngine;
using UnityEngine.UI;

namespace DralaTix.UI.View.topPanel
{
    /// <summary>
    /// The Profile button of the top panel, showing the player's portrait.
    /// </summary>
    public class Button_Profile : MonoBehaviour
    {
        public Image Image_Profile;
    }
}
