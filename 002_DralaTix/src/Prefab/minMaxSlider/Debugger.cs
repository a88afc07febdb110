/*
 * A test helper that shows a min and max value as "min;max" in its text when OnValueUpdate is
 * called, for example as a listener on the slider's OnValueChange.
 */
using UnityEngine;

namespace DralaTix.Prefab.minMaxSlider
{
    public class Debugger : MonoBehaviour
    {
        public MinMaxSlider MinMaxSlider;
        public TMPro.TextMeshProUGUI Text;

        void Update()
        {
            if (Input.GetKeyDown(KeyCode.Space))
            {
            }
        }

        public void OnValueUpdate(int minValue, int maxValue)
        {
            Text.text = minValue + ";" + maxValue;
        }
    }
}
