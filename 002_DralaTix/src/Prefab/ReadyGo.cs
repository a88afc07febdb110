/*
 * Shows a countdown in Text from CountFrom down to 1, one second per number, then shows "Go!",
 * calls onGo and hides the object half a second later. StartCountdown activates the object first,
 * because a coroutine can't start on an inactive one, and stops any running countdown so an
 * earlier one can't fire its callback or hide the new one.
 */
using System;
using System.Collections;
using TMPro;
using UnityEngine;

namespace DralaTix.Prefab
{
    /// <summary>
    /// Counts "3", "2", "1", "Go!" one second each, then calls back.
    /// </summary>
    public class ReadyGo : MonoBehaviour
    {
        public TextMeshProUGUI Text;
        public int CountFrom = 3;

        public void StartCountdown(Action onGo)
        {
            StartCountdown(0f, onGo);
        }

        /// <summary>
        /// timeOffset shortens (negative) or extends the countdown.
        /// </summary>
        public void StartCountdown(float timeOffset, Action onGo)
        {
            gameObject.SetActive(true);
            StopAllCoroutines();
            StartCoroutine(Coro_Countdown(timeOffset, onGo));
        }

        private IEnumerator Coro_Countdown(float timeOffset, Action onGo)
        {
            for (int i = CountFrom; i > 0; i--)
            {
                Text.text = i.ToString();
                // Only the last number's wait takes the offset: with CountFrom 3 and timeOffset
                // -0.5, "Go!" comes after 1 + 1 + 0.5 = 2.5 s.
                yield return new WaitForSeconds(i == 1 ? 1f + timeOffset : 1f);
            }

            Text.text = "Go!";
            onGo();

            yield return new WaitForSeconds(0.5f);
            gameObject.SetActive(false);
        }
    }
}
