/*
 * One letter-and-digit tile: Construct stores the values, writes them in random order and shows
 * the tile, and HideAndDestroy removes it once the hide finishes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using MyLib;
using MyLib.Extends;
using DralaTix.GameMisc;
using TMPro;

namespace DralaTix.Game.EvenAndVowel
{
    public class Item : MonoBehaviour
    {
        public TextMeshProUGUI Text;
        [HideInInspector]
        public char Letter;
        [HideInInspector]
        public int Number;
        public ShowHide ShowHide;

        public bool IsEven { get { return ((Number % 2) == 0); } }
        public bool IsVowel { get { return Letter.IsCharVowel(); } }

        public void Construct(char letter, int number)
        {
            Letter = letter;
            Number = number;

            // The order is only visual; for K and 7 the text reads K7 or 7K, while IsEven and
            // IsVowel stay the same.
            if (UnityEngine.Random.Range(0, 2) == 0)
                Text.text = Letter.ToString() + Number.ToString();
            else
                Text.text = Number.ToString() + Letter.ToString();

            ShowHide.Show();
        }
        public void HideAndDestroy()
        {
            ShowHide.Hide(() =>
            {
                GameObject.Destroy(gameObject);
            });
        }
    }
}
