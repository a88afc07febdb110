/*
 * Provides the pause panel's widgets. Construct slides the panel in on real time, so it moves
 * while game time is frozen, then stores five callbacks. Once Destruct starts, every click is
 * ignored. The two toggle handlers also ignore calls made before Construct finishes.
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
    public class Pause : MonoBehaviour
    {
        public RectTransform RectT;

        public Toggle Toggle_Sound, Toggle_Vibrate;

        private Action click_Resume, click_Restart, click_Exit;
        private Action<bool> click_ToggleSound, click_ToggleVibrate;

        public Color Color_BG;

        /// <summary>
        /// Set by Destruct; stops a second click from firing a callback while the panel slides
        /// away.
        /// </summary>
        private bool IsDead;
        private bool isConstructed;

        public void Construct(Direction fromDir, float tweenTime, bool isSoundOn, bool isVibrateOn, Action click_Resume, Action click_Restart, Action click_Exit, Action<bool> click_ToggleSound, Action<bool> click_ToggleVibrate)
        {
            RectT.SetOuterParentPosition(fromDir);
            // Estimated time keeps this tween running while the game has Time.timeScale at zero.
            RectT.Tween_MoveToMiddle(tweenTime).setUseEstimatedTime(true);

            Toggle_Sound.isOn = isSoundOn;
            Toggle_Vibrate.isOn = isVibrateOn;

            this.click_Resume = click_Resume;
            this.click_Restart = click_Restart;
            this.click_Exit = click_Exit;

            this.click_ToggleSound = click_ToggleSound;
            this.click_ToggleVibrate = click_ToggleVibrate;

            isConstructed = true;
        }

        public void Destruct(Direction toDir, float tweenTime)
        {
            IsDead = true;
            // Unlike the slide-in, this tween uses scaled time, so time must be running again
            // before Destruct for the panel to move and be destroyed.
            RectT.Tween_MoveToEdge(toDir, tweenTime, LeanTweenType.easeOutQuad, () => Destroy(this.gameObject));
        }

        public void Click_Resume()
        {
            // Guards against a double tap during the exit slide.
            if (IsDead)
                return;
            click_Resume();
        }

        public void Click_Restart()
        {
            if (IsDead)
                return;

            this.click_Restart();
        }

        public void Click_Exit()
        {
            if (IsDead)
                return;

            this.click_Exit();
        }

        public void Click_ToggleSound(bool isOn)
        {
            // The isConstructed check drops the value-changed events caused by Construct setting
            // the toggles.
            if (IsDead || !isConstructed)
                return;

            this.click_ToggleSound(isOn);
        }

        public void Click_ToggleVibrate(bool isOn)
        {
            if (IsDead || !isConstructed)
                return;

            this.click_ToggleVibrate(isOn);
        }
    }
}
