/*
 * A loading overlay with a message, shown and hidden through ShowHide. The parameterless Show
 * clears the message. The Hide overload passes its callback on to ShowHide.Hide.
 */
using UnityEngine;
using DralaTix.GameMisc;

namespace DralaTix.Prefab
{
    public class LoadingScreen : MonoBehaviour
    {
        public RectTransform RectT;
        public ShowHide ShowHide;
        public TMPro.TextMeshProUGUI Text;
        System.Action onCancel;

        public void Show()
        {
            Show(string.Empty);
        }

        public void Show(string text)
        {
            Text.text = text;
            ShowHide.Show();
        }

        public void Hide()
        {
            ShowHide.Hide();
        }

        public void Hide(System.Action onHideDone)
        {
            ShowHide.Hide(onHideDone);
        }
    }
}
