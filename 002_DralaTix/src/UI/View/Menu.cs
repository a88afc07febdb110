/*
 * Provides the menu panel's widgets. Construct slides the panel in from a given side, sets both
 * toggles, and stores one callback per control. A null profile or invite callback greys out and
 * disables that button. The public Click_ methods are the entry points for the widgets and pass
 * each click on to the stored callback.
 */
using System;
using DralaTix.GameMisc;
using DralaTix.Misc;
using BrainPacket.Mid;
using MyLib;
using MyLib.ValueTypes;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using TMPro;
using DralaTix.Core;
using DralaTix.UI.Controller;

namespace DralaTix.UI.View
{
    public class Menu : MonoBehaviour
    {
        public RectTransform RectT;

        /// <summary>
        /// Two content folders, normal menu and credits, with exactly one active after ShowNormal
        /// or ShowCredits.
        /// </summary>
        public RectTransform Folder_Normal, Folder_Credits;

        public Color Color_BG;

        public Button Button_Profile;
        public Toggle Toggle_Sound, Toggle_Vibrate;
        public Button Button_RateGame;
        public Button Button_Credits;
        public Button Button_InviteFriends;


        private Action click_profile;
        private Action<bool> click_sound, click_vibrate;
        private Action click_rateGame;
        private Action click_inviteFriends;
        private Action click_credits;

        /// <summary>
        /// False while Construct sets the toggles. Unity's Toggle.isOn setter raises its
        /// value-changed event, and the toggle handlers ignore calls until this is true.
        /// </summary>
        private bool isConstructed;

        public void Construct(Direction tweenFromDir, float tweenTime, bool isSoundOn, bool isVibrateOn, Action click_profile, Action<bool> click_sound, Action<bool> click_vibrate, Action click_rateGame, Action click_inviteFriends, Action click_credits)
        {
            // Puts the panel just outside its parent on the given side, then tweens it to the
            // centre.
            RectT.SetOuterParentPosition(tweenFromDir);
            RectT.Tween_MoveToMiddle(tweenTime);

            Toggle_Sound.isOn = isSoundOn;
            Toggle_Vibrate.isOn = isVibrateOn;

            this.click_profile = click_profile;
            this.click_sound = click_sound;
            this.click_vibrate = click_vibrate;
            this.click_rateGame = click_rateGame;
            this.click_inviteFriends = click_inviteFriends;
            this.click_credits = click_credits;

            // A null callback means "not available": the button is greyed to half brightness and
            // made non-interactable.
            if (this.click_profile == null)
            {
                Button_Profile.image.color = new Color(0.5f, 0.5f, 0.5f);
                Button_Profile.interactable = false;
            }

            if (this.click_inviteFriends == null)
            {
                Button_InviteFriends.image.color = new Color(0.5f, 0.5f, 0.5f);
                Button_InviteFriends.interactable = false;
            }

            isConstructed = true;
        }

        public void Destruct(Direction toDirection, float tweenTime)
        {
            RectT.Tween_MoveToEdge(toDirection, tweenTime, LeanTweenType.easeOutQuad, () => Destroy(this.gameObject));
        }

        /// <summary>
        /// Locks every button and toggle; the panel is left visible so it can still play its
        /// slide-out.
        /// </summary>
        public void DisableAllButtons()
        {
            Button_Profile.interactable = false;

            Button_RateGame.interactable = false;

            Toggle_Sound.interactable = false;
            Toggle_Vibrate.interactable = false;

            Button_Credits.interactable = false;
            Button_InviteFriends.interactable = false;
        }

        public void Click_Profile()
        {
            click_profile();
        }

        public void Click_Sound(bool isOn)
        {
            // Drops the echo caused by Construct setting Toggle_Sound.isOn.
            if (!isConstructed)
                return;

            click_sound(isOn);
        }

        public void Click_Vibrate(bool isOn)
        {
            if (!isConstructed)
                return;

            click_vibrate(isOn);
        }

        public void Click_RateGame()
        {
            click_rateGame();
        }

        public void Click_InviteFriends()
        {
            click_inviteFriends();
        }

        public void Click_Credits()
        {
            click_credits();
        }

        /// <summary>
        /// Swaps which folder is visible without rebuilding anything, so ShowNormal restores the
        /// menu as it was.
        /// </summary>
        public void ShowCredits()
        {
            Folder_Credits.gameObject.SetActive(true);
            Folder_Normal.gameObject.SetActive(false);
        }


        public void ShowNormal()
        {
            Folder_Credits.gameObject.SetActive(false);
            Folder_Normal.gameObject.SetActive(true);
        }
    }
}
