/*
 * Renders the whole alphabet as one TextMeshPro string with color tags: the playable range in the
 * highlight color and, when given, the current letter in the focus color. GameManager calls
 * UpdateTextColorsFormatting with a range, optionally followed by the letter, and toggles
 * visibility through the ShowHide component. On portrait screens the string breaks into two rows.
 */
using System;
using System.Text;
using DralaTix.GameMisc;
using TMPro;
using UnityEngine;

namespace DralaTix.Game.AlphabetSort
{
    public class HelpLetters : MonoBehaviour
    {
        public ShowHide ShowHide;

        public TextMeshProUGUI Text;

        public GameManager GameMGR;

        private char[] Letters = new char[]
        {
            'A',
            'B',
            'C',
            'D',
            'E',
            'F',
            'G',
            'H',
            'I',
            'J',
            'K',
            'L',
            'M',
            'N',
            'O',
            'P',
            'Q',
            'R',
            'S',
            'T',
            'U',
            'V',
            'W',
            'X',
            'Y',
            'Z'
        };

        /// <summary>
        /// "0" marks that no range has been set yet, which IsColorRangeInitialized tests;
        /// UpdateTextColorsFormatting overwrites both fields.
        /// </summary>
        public string LetterFrom = "0";

        public string LetterTo = "0";

        /// <summary>
        /// Inner text of a TextMeshPro opening tag. It is wrapped in angle brackets and always
        /// closed with &lt;/color&gt;, so it must open a color tag.
        /// </summary>
        public string ColorTag_Highlight;

        public string ColorTag_Focused;

        public bool IsColorRangeInitialized
        {
            get
            {
                return this.LetterFrom[0] != '0';
            }
        }

        public int LetterFromIndex
        {
            get
            {
                for (int i = 0; i < this.Letters.Length; i++)
                {
                    if (this.Letters[i] == this.LetterFrom[0])
                    {
                        return i;
                    }
                }
                throw new ArgumentException("Letter not found");
            }
        }

        public int LetterToIndex
        {
            get
            {
                for (int i = 0; i < this.Letters.Length; i++)
                {
                    if (this.Letters[i] == this.LetterTo[0])
                    {
                        return i;
                    }
                }
                throw new ArgumentException("Letter not found");
            }
        }

        /// <summary>
        /// The count is inclusive, so H to N gives 13 - 7 + 1 = 7. Both index lookups throw if the
        /// letter is not A to Z, including the initial "0".
        /// </summary>
        public int LetterRangeCount
        {
            get
            {
                return this.LetterToIndex - this.LetterFromIndex + 1;
            }
        }

        private void Awake()
        {
            this.UpdateTextColorsFormatting("AZ");
        }

        public void UpdateTextColorsFormatting(char startLetter, char endLetter, char? focusedLetter)
        {
            this.LetterFrom = startLetter.ToString();
            this.LetterTo = endLetter.ToString();
            // Starts from 26 single-letter strings. Tags and the line break are then prefixed or
            // appended to individual letters, and everything is joined at the end.
            string[] letterTexts = new string[26];
            for (int i = 0; i < GameManager.Letters.Length; i++)
            {
                letterTexts[i] = GameManager.Letters[i].ToString();
            }
            if (Screen.height > Screen.width)
            {
                // On portrait screens a line break goes before O, giving rows A to N and O to Z.
                letterTexts[14] = letterTexts[14].Insert(0, "\n");
            }
            int startIndex = GameManager.CharIndexDictionary[startLetter];
            int endIndex = GameManager.CharIndexDictionary[endLetter];
            if (focusedLetter != null)
            {
                int focusedIndex = GameManager.CharIndexDictionary[focusedLetter.Value];
                letterTexts[focusedIndex] = "<" + this.ColorTag_Focused + ">" + letterTexts[focusedIndex] + "</color>";
                // Focus at the start of the range: the highlight runs from the next letter to the
                // end, and it is skipped when the range is a single letter.
                if (focusedIndex <= startIndex)
                {
                    if (startIndex < endIndex)
                    {
                        letterTexts[startIndex + 1] = letterTexts[startIndex + 1].Insert(0, "<" + this.ColorTag_Highlight + ">");
                        letterTexts[endIndex] += "</color>";
                    }
                }
                else
                {
                    // Focus at the end: the highlight runs from the start to the letter before it.
                    if (focusedIndex >= endIndex)
                    {
                        letterTexts[startIndex] = letterTexts[startIndex].Insert(0, "<" + this.ColorTag_Highlight + ">");
                        letterTexts[endIndex - 1] += "</color>";
                    }
                    else
                    {
                        // Focus inside the range: two highlight runs surround it. For H to N
                        // focused on K, H to J and L to N are highlighted; when the focus is next
                        // to an end, that side's run is a single letter, such as H alone for focus
                        // I.
                        if (focusedIndex - 1 == startIndex)
                        {
                            letterTexts[startIndex] = letterTexts[startIndex].Insert(0, "<" + this.ColorTag_Highlight + ">");
                            letterTexts[startIndex] += "</color>";
                        }
                        else
                        {
                            letterTexts[startIndex] = letterTexts[startIndex].Insert(0, "<" + this.ColorTag_Highlight + ">");
                            letterTexts[focusedIndex - 1] += "</color>";
                        }
                        if (focusedIndex + 1 == endIndex)
                        {
                            letterTexts[endIndex] = "<" + this.ColorTag_Highlight + ">" + letterTexts[endIndex] + "</color>";
                        }
                        else
                        {
                            letterTexts[focusedIndex + 1] = letterTexts[focusedIndex + 1].Insert(0, "<" + this.ColorTag_Highlight + ">");
                            letterTexts[endIndex] += "</color>";
                        }
                    }
                }
            }
            else
            {
                // No focus: one highlight run goes from start to end.
                letterTexts[startIndex] = letterTexts[startIndex].Insert(0, "<" + this.ColorTag_Highlight + ">");
                letterTexts[endIndex] += "</color>";
            }
            StringBuilder stringBuilder = new StringBuilder();
            foreach (string value in letterTexts)
            {
                stringBuilder.Append(value);
            }
            this.Text.text = stringBuilder.ToString();
        }

        public void UpdateTextColorsFormatting(string startEndFocus)
        {
            // Three characters mean start, end and focus letter, which is what GameManager builds
            // from GetCharacterRange plus the current letter. Any other length uses only the first
            // two characters.
            if (startEndFocus.Length == 3)
            {
                this.UpdateTextColorsFormatting(startEndFocus[0], startEndFocus[1], new char?(startEndFocus[2]));
            }
            else
            {
                this.UpdateTextColorsFormatting(startEndFocus[0], startEndFocus[1], null);
            }
        }

        public void Show()
        {
            this.ShowHide.Show();
        }

        public void Hide()
        {
            this.ShowHide.Hide();
        }

        private void Update()
        {
            // Keyboard shortcuts: Space shows the strip and B hides it, on any frame.
            if (Input.GetKeyDown(KeyCode.Space))
            {
                this.Show();
            }
            if (Input.GetKeyDown(KeyCode.B))
            {
                this.Hide();
            }
        }
    }
}
