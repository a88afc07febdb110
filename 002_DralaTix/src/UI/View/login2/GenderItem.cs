/*
 * Tracks a male/female choice made with two buttons and colours the chosen button. Start clears
 * the choice and hooks up both buttons; each click clears both highlights before marking the one
 * that was pressed.
 */
using UnityEngine;
using UnityEngine.UI;
using MyLib;
using DralaTix.Misc;
using DralaTix.Core;
using DralaTix.GameMisc;
using TMPro;
using UnityEngine.Events;
using Newtonsoft.Json;

namespace DralaTix.UI.View.login2
{
    public class GenderItem : MonoBehaviour
    {
        public Button ButtonMale, ButtonFemale;
        public Color Color_Chosen, Color_UnChosen;

        /// <summary>
        /// None until a button is clicked, and again after Reset.
        /// </summary>
        public _ChosenGender ChosenGender;

        public enum _ChosenGender
        {
            None,
            Male,
            Female
        }

        private void Start()
        {
            ChosenGender = _ChosenGender.None;

            ButtonMale.onClick.AddListener(() => OnClick(true));
            ButtonFemale.onClick.AddListener(() => OnClick(false));
        }

        private void OnClick(bool isMale)
        {
            // Clearing first keeps at most one button highlighted when the choice changes from one
            // to the other.
            Reset();

            if (isMale)
            {
                ButtonMale.image.color = Color_Chosen;
                ChosenGender = _ChosenGender.Male;
            }
            else
            {
                ButtonFemale.image.color = Color_Chosen;
                ChosenGender = _ChosenGender.Female;
            }
        }

        /// <summary>
        /// Public, so the owning form can clear the choice and both highlights.
        /// </summary>
        public void Reset()
        {
            ButtonMale.image.color = Color_UnChosen;
            ButtonFemale.image.color = Color_UnChosen;

            ChosenGender = _ChosenGender.None;
        }
    }
}
