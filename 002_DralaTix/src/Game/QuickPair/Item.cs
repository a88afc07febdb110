/*
 * A clickable numbered tile. Construct stores the number, writes it to the label, collapses the
 * tile to zero scale and reveals it through ShowHide. Clicks go to the callback given at
 * construction unless CanClick is false.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System;
using DralaTix.GameMisc;

namespace DralaTix.Game.QuickPair
{
    public class Item : MonoBehaviour
    {
        public Image Image_BG;
        public TextMeshProUGUI Text;
        public ShowHide ShowHide;
        [HideInInspector] public int Number;

        public bool CanClick = true;
        Action<Item> onClick;

        public void Construct(int number, Action<Item> onClick)
        {
            Number = number;
            Text.text = number.ToString();
            GetComponent<RectTransform>().localScale = new Vector3(0, 0, 1);
            this.onClick = onClick;
            Show();
        }

        public void ChangeColor(Color color)
        {
            // Tweens the background from its current color to the target color over 0.2 seconds.
            LeanTween.value(gameObject, (_color) => { Image_BG.color = _color; }, Image_BG.color, color, 0.2f);
        }

        public void Show()
        {
            ShowHide.Show();
        }

        public void HideAndDestroy(Action onDestroyDone)
        {
            // The object is destroyed, and the callback run, only once the hide animation has
            // finished.
            ShowHide.Hide(() =>
            {
                Destroy(gameObject);
                onDestroyDone?.Invoke();
            });
        }


        public void Click()
        {
            if (!CanClick)
                return;

            onClick(this);
        }
    }
}
