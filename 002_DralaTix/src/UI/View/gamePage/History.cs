/*
 * Draws the score-history bar chart. Construct stores the scores, takes their maximum, widens the
 * bar folder to fit every bar plus spacing, and labels the marks at odd fractions of the maximum.
 * InitializeBars then adds one bar per score 0.025 s apart, each placed from the right edge and
 * sized by score over maximum.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Linq;
using DralaTix.Misc;
using DralaTix.GameMisc;

namespace DralaTix.UI.View.gamePage
{
    public class History : MonoBehaviour
    {
        public GameObject Prefab_Bar;
        public history.Mark[] Marks;

        public RectTransform Folder_Bars;
        public float BarSpace;


        public int MaxScore { get; private set; }
        public List<int> Scores { get; private set; }

        public void Construct(List<int> scores)
        {
            Scores = scores;

            // Set MaxScore
            if (scores.Count > 0)
            {
                MaxScore = scores.Max();
            }
            else
            {
                MaxScore = 0;
            }

            // Arrow width is 20 per digit of the maximum plus 20, with a floor of 100; e.g. 9000
            // gives 100 and 123456 gives 140.
            int arrowLength = Mathf.Max((MaxScore.ToString().Length * 20 ) + 20, 100);
            
            Folder_Bars.SetWidth((Prefab_Bar.GetComponent<RectTransform>().rect.width + BarSpace) * Scores.Count);

            // With 3 marks the step is max/5 and the marks sit at 1/5, 3/5 and 5/5; e.g. max 1000
            // gives 200, 600 and 1000.
            float increment = (float)MaxScore / (float)(Marks.Length * 2 - 1);
            for (int i = 0; i < Marks.Length; i++)
            {
                int multiplier = 1 + (i * 2);
                Marks[i].Construct(Mathf.CeilToInt(increment * multiplier), arrowLength);
            }
        }

        public void InitializeBars()
        {
            StartCoroutine(Coro_InitializeBars());
        }

        private IEnumerator Coro_InitializeBars()
        {
            for (int i = 0; i < Scores.Count; i++)
            {
                // Create bar
                history.Bar bar = Prefab_Bar.InstantiateUI<history.Bar>(Folder_Bars);
                int score = Scores[i];

                // The last score sits at 0 and each earlier one shifts left one bar-plus-space; a
                // zero maximum gives height 0 instead of dividing by zero.
                bar.Construct(-(bar.RectT.rect.width + BarSpace) * (Scores.Count - i - 1), MaxScore == 0 ? 0f : (float)score / (float)MaxScore);

                yield return new WaitForSeconds(0.025f);
            }
        }
    }
}
