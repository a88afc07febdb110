/*
 * Test harness. Space spawns a game page under GamePageParent without calling Construct. Key 1
 * then sets a successful 89 percentile and key 2 a failed one; both act only once a page exists.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using DralaTix.UI.View;
using DralaTix.GameMisc;
using BrainPacket.Mid;

namespace DralaTix.UI.View.gamePage
{
    public class Debugger : MonoBehaviour
    {
        public GameObject Prefab_GamePage;
        public RectTransform GamePageParent;

        [HideInInspector]
        public GamePage GamePage;

        public Sprite Sprite;
        public List<int> Scores;

        private void Update()
        {
            if (Input.GetKeyDown(KeyCode.Space))
            {
                GamePage = Prefab_GamePage.InstantiateUI<GamePage>(GamePageParent);
            }
            if (Input.GetKeyDown(KeyCode.Alpha1) && GamePage != null)
            {
                GamePage.SetPercentileRank(true, 89);
            }
            if (Input.GetKeyDown(KeyCode.Alpha2) && GamePage != null)
            {
                GamePage.SetPercentileRank(false, 0);
            }
        }

    }
}
