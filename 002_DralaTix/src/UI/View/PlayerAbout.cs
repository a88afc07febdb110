/*
 * Displays the player's name, age and portrait on a profile panel, plus a button that turns the
 * friends permission on or off. The portrait is polled each frame through a supplied function
 * until one is available. The button's label is set from the account's current friends permission.
 */
using System;
using DralaTix.Misc;
using BrainPacket.Mid;
using UnityEngine;
using UnityEngine.UI;
using DralaTix.Core;
using TMPro;
using UnityEngine.Events;
using DralaTix.UI.Controller;

namespace DralaTix.UI.View
{
    public class PlayerAbout : MonoBehaviour
    {
        public RectTransform RectT;

        public TextMeshProUGUI Text_Name;
        public TextMeshProUGUI Text_Age;
        public Image Image_Portrait;

        public Button Button_ToggleFriendsPermission;
        public TextMeshProUGUI Text_ButtonToggleFriendsPermission;

        /// <summary>
        /// Called from Update until it returns a non-null sprite.
        /// </summary>
        private Func<Sprite> onTryGetPortrait;

        private bool isPortraitSet;

        public void Construct(Direction tweenFromDir, float tweenTime, string name, int age, Func<Sprite> onTryGetPortrait, Action onClick_ToggleFriendsPermission)
        {
            RectT.SetOuterParentPosition(tweenFromDir);
            RectT.Tween_MoveToMiddle(tweenTime);

            // Adds a listener to the button each time Construct runs; it is never removed.
            Button_ToggleFriendsPermission.onClick.AddListener(onClick_ToggleFriendsPermission.Invoke);

            this.onTryGetPortrait = onTryGetPortrait;

            Text_Name.text = "Name: " + name;
            Text_Age.text = "Age: " + age;

            if (CoreManager.Inst.FacebookMGR.Account.HasPermisson_user_friends)
                Text_ButtonToggleFriendsPermission.text = "Turn off friendspermission";
            else
                Text_ButtonToggleFriendsPermission.text = "Turn on friendspermission";
        }

        public void Destruct(Direction toDirection, float tweenTime)
        {
            // Blocks further presses while the panel slides out.
            Button_ToggleFriendsPermission.interactable = false;
            RectT.Tween_MoveToEdge(toDirection, tweenTime, LeanTweenType.easeOutQuad, () => Destroy(this.gameObject));
        }

        void Update()
        {
            // After the first non-null sprite is shown, the flag stops any more polling.
            if (!isPortraitSet)
            {
                Sprite sprite = this.onTryGetPortrait.Invoke();
                if (sprite != null)
                {
                    this.Image_Portrait.sprite = sprite;
                    isPortraitSet = true;
                }
            }
        }
    }
}
