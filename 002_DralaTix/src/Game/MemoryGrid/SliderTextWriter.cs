/*
 * Writes a slider value plus one as a localized tile label; for example, value 3 shows "Tiles 4".
 */
using DralaTix.Core;
using TMPro;
using UnityEngine;

namespace DralaTix.Game.MemoryGrid
{
	public class SliderTextWriter : MonoBehaviour
    {
        public TextMeshProUGUI Text;

        public void OnValueChange(int value)
        {
            Text.text = (CoreManager.Inst.IsChineseVersion ? "瓦: " : "Tiles ") + (value+1);
        }
    }
}
