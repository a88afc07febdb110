/*
 * Wires the three buttons of a rating prompt to the caller's callbacks.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DralaTix.Prefab
{
    public class RatePromptBox : MonoBehaviour
    {
        public Button Button_Rate;
        public Button Button_NotNow;
        public Button Button_DontShowAgain;

        public void Construct(Action click_Rate, Action click_NotNow, Action click_DontShowAgain)
        {
            // Listeners are added, not replaced, so calling Construct twice makes each click run
            // both callbacks.
            Button_Rate.onClick.AddListener(click_Rate.Invoke);
            Button_NotNow.onClick.AddListener(click_NotNow.Invoke);
            Button_DontShowAgain.onClick.AddListener(click_DontShowAgain.Invoke);
        }
    }
}
