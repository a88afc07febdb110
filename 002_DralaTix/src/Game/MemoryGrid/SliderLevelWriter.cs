/*
 * Shows the slider value as a localized tile label, adding the same offset of 2 that GameManager
 * uses.
 */
using DralaTix.Core;
using UnityEngine;

namespace DralaTix.Game.MemoryGrid
{
    public class SliderLevelWriter : MonoBehaviour
    {
        public TMPro.TextMeshProUGUI Text;

        public void OnLevelChanged(int level)
        {
            Text.text = (CoreManager.Inst.IsChineseVersion ? "瓦: " : "Tiles ") + (level + 2);
        }
    }
}
