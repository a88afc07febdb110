/*
 * Construct sets an entry's label and Index and adds a button listener that passes the index to
 * onClick; each call adds one more listener.
 */
using System;
using TMPro;
using UnityEngine;

namespace BrineRex.Prefab.dropDownScrollMenu
{
    public class Item : MonoBehaviour
    {
        public TextMeshProUGUI Text;
        public UnityEngine.UI.Button Button;
        public int Index;

        public void Construct(string text, int index, Action<int> onClick)
        {
            Text.text = text;
            Index = index;
            Button.onClick.AddListener(() =>
            {
                onClick(index);
            });

        }
    }
}
