/*
 * Fills one HighscoreItem per score with the score and an age label, choosing years, then months,
 * then days. A same-day entry reads "Today", except the first one equal to the current score,
 * which reads "Now". Each label is Chinese or English by CoreManager's flag.
 */
using UnityEngine;
using System;
using TMPro;
using DralaTix.Misc;
using DralaTix.Core;

namespace DralaTix.UI.View.gameOver
{
    public class HighscorePanel : MonoBehaviour
    {
        public HighscoreItem[] HighscoreItems;

        public void Construct(int scoreNow, int[] scores, DateTime[] dates)
        {
            bool scoreNowUsed = false;

            // HighscoreItems and dates must each be at least as long as scores, since all three
            // are read by index i.
            for (int i = 0; i < scores.Length; i++)
            {
                // Today is midnight, so a date earlier today gives 0 days and a date from
                // yesterday gives 1 ("1d ago").
                TimeSpan timeSpan = DateTime.Today - dates[i];
                if (timeSpan.Years() > 0)
                {
                    HighscoreItems[i].Construct(scores[i].ToString(), timeSpan.Years().ToString() + (CoreManager.Inst.IsChineseVersion ? "年前" : "y ago"));
                }
                else if (timeSpan.Months() > 0)
                {
                    HighscoreItems[i].Construct(scores[i].ToString(), timeSpan.Months().ToString() + (CoreManager.Inst.IsChineseVersion ? "個月前" : "m ago"));
                }
                else if (timeSpan.Days == 0)
                {
                    // scoreNowUsed limits "Now" to one entry; e.g. scoreNow 9000 with today's
                    // entries {9000, 9000} gives "Now" then "Today".
                    if (scoreNow == scores[i] && !scoreNowUsed)
                    {
                        HighscoreItems[i].Construct(scores[i].ToString(), CoreManager.Inst.IsChineseVersion ? "現在" : "Now");
                        scoreNowUsed = true;
                    }
                    else
                    {
                        HighscoreItems[i].Construct(scores[i].ToString(), CoreManager.Inst.IsChineseVersion ? "今天" : "Today");
                    }
                }
                else
                {
                    HighscoreItems[i].Construct(scores[i].ToString(), timeSpan.Days.ToString() + (CoreManager.Inst.IsChineseVersion ? "天前" : "d ago"));
                }
            }
        }

        [Serializable]
        public class HighscoreItem
        {
            public TextMeshProUGUI Text_Score;
            public TextMeshProUGUI Text_Ago;

            public void Construct(string textScore, string textAgo)
            {
                Text_Score.text = textScore;
                Text_Ago.text = textAgo;
            }
        }
    }
}
