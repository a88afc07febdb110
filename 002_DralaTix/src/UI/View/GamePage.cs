/*
 * Shows the per-game page. Construct starts a coroutine that slides the panel in, fills the
 * rankscore, highscore, description and category image, wires the two buttons, and passes the
 * history scores to History. After tweenTime it starts the bar animations, so the bars grow once
 * the panel is in place. SetPercentileRank forwards to the percentile bar, and Destruct slides the
 * panel out and destroys it.
 */
using DralaTix.GameStats;
using DralaTix.Misc;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using BrainPacket.Mid;

namespace DralaTix.UI.View
{
    public class GamePage : MonoBehaviour
    {
        public RectTransform RectT;

        public GameObject Prefab_GameCatItem;

        public TextMeshProUGUI Text_Rankscore;
        public TextMeshProUGUI Text_Highscore;
        public TextMeshProUGUI Text_Description;
        public gamePage.PercentileRankBar PercentileRankBar;

        public Image Image_GameCategory;

        public gamePage.History History;

        public Button Button_Play;
        public Button Button_Statistics;

        public Color Color_BG;


        public void Construct(Direction fromDirection, float tweenTime,
            float rankScore, float highscore, string description, Sprite gameCatSprite,  List<int> historyScores ,Action click_Play, Action click_Statistics)
        {
            StartCoroutine(Coro_Construct(fromDirection, tweenTime,
             rankScore, highscore, description, gameCatSprite, historyScores, click_Play, click_Statistics));

        }

        private IEnumerator Coro_Construct(Direction fromDirection, float tweenTime, 
            float rankScore, float highscore, string description, Sprite gameCatSprite, List<int> historyScores,
            Action click_Play, Action click_Statistics)
        {
            RectT.SetOuterParentPosition(fromDirection);
            RectT.Tween_MoveToMiddle(tweenTime);
            // Zero or negative values show "--"; a game never played has no score above 0.
            Text_Rankscore.text = (rankScore > 0 ? rankScore.ToString() : "--");
            Text_Highscore.text = (highscore > 0 ? highscore.ToString(): "--");
            // Each Construct adds listeners, so the page expects a single Construct per instance.
            Button_Play.onClick.AddListener(() =>
            {
                click_Play();
            });
            Button_Statistics.onClick.AddListener(()=>
            {
                click_Statistics();
            });
            Image_GameCategory.sprite = gameCatSprite;
            Text_Description.text = description;
            History.Construct(historyScores);

            // Waiting for the slide-in to finish before InitializeBars means the bar growth is
            // visible rather than hidden mid-move.
            yield return new WaitForSeconds(tweenTime);

            History.InitializeBars();
        }
        public void Destruct(Direction direction, float tweenTime)
        {
            RectT.Tween_MoveToEdge(direction, tweenTime, onComplete: () =>
            {
                Destroy(gameObject);
            });
        }

        public void SetPercentileRank(bool success, int percentileRank)
        {
            PercentileRankBar.Construct(success, percentileRank);
        }

        /// <summary>
        /// 讓碰上什麼都打不開了
        /// </summary>
        public void DisableAllButtons()
        {
            Button_Play.interactable = false;
            Button_Statistics.interactable = false;
        }
    }
}
