/*
 * Serializable group of inspector references for the flag variant: score and counter texts, the
 * level slider, the grid layout and the table transform.
 */
using DralaTix.GameMisc;
using DralaTix.Prefab;
using UnityEngine;

namespace DralaTix.Game.MemoryGridFlag
{
    [System.Serializable]
    public class MiscObjects
    {
        public TMPro.TextMeshProUGUI Text_Score;
        public TMPro.TextMeshProUGUI Text_GamesBack;
        public TMPro.TextMeshProUGUI Text_TotalTiles;
        public TMPro.TextMeshProUGUI Text_TilesBack;
        public SliderText SliderText;
        public GridBestFit GridBestFit;
        public RectTransform Table;
    }
}
