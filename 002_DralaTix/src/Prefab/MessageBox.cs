/*
 * A message panel: SetText changes the text independently of visibility, and Show and Hide
 * delegate to ShowHide.
 */
using UnityEngine;
using DralaTix.GameMisc;

namespace DralaTix.Prefab
{
    public class MessageBox : MonoBehaviour
    {
        [SerializeField]
        ShowHide ShowHide;
        [SerializeField]
        TMPro.TextMeshProUGUI Text;

        public void Show()
        {
            ShowHide.Show();
        }
        public void Hide()
        {
            ShowHide.Hide();
        }
        public void SetText(string text)
        {
            Text.text = text;
        }
    }
}
