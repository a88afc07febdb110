/*
 * Shows the login screen, which holds a login box and a create-account box, only one shown at a
 * time. Construct wires both boxes to local handlers, then plays an intro: the logo and top-left
 * message grow from zero, and the login box rises from below the screen. Creating an account is
 * passed on to a caller-supplied function; on success the login fields are filled in and the login
 * box comes back. Destruct plays the intro in reverse, then calls a callback and destroys the
 * object.
 */
using System;
using System.Collections.Generic;
using DralaTix.Core;
using MyLib.ValueTypes;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using DralaTix.Misc;
using System.Collections;

namespace DralaTix.UI.View
{
    public class Login2 : MonoBehaviour
    {

        public RectTransform RectT_Logo;
        public login2.Box_Login Box_Login;
        public login2.Box_CreateAccount Box_CreateAccount;

        public TextMeshProUGUI Text_TopLeftCornerMessage;

        public Color Color_BG;

        private Action<string, string> click_Login;
        private Action<string, string, bool, Date, Action<bool, string>> click_CreateAccount;

        /// <summary>
        /// One character set, shared by both boxes' input checks.
        /// </summary>
        private HashSet<char> validChars;
        public void Construct(string topLeftMsg,
            string startInput_AccountName, string startInput_Password, HashSet<char> validChars,
            int charLimit_AccountName, int charLimit_Password,
            Action<string, string> click_Login,
            Action<string, string, bool, Date, Action<bool, string>> click_CreateAccount, Action click_PlayOffline)
        {
            this.validChars = validChars;

            Text_TopLeftCornerMessage.text = topLeftMsg;


            this.click_CreateAccount = click_CreateAccount;

            // The caller's login and play-offline handlers go straight to the login box; only
            // create-account goes through this class.
            Box_Login.Construct(startInput_AccountName, startInput_Password, this.validChars, charLimit_AccountName, charLimit_Password, 
                click_Login, BoxLogin_ClickCreateAccount, click_PlayOffline);
            Box_CreateAccount.Construct(BoxCreateAccount_CreateAccount, BoxCreateAccount_Cancel, this.validChars);

            float animMoveTime = 0.4f;

            Vector2 canvasSize = CoreManager.Inst.UIMGR.RectT_Canvas.GetSize();
            // The login box's position as laid out is captured before it is moved off-screen, so
            // it can tween back to that spot.
            Vector2 expectedPosLogin = Box_Login.GetComponent<RectTransform>().anchoredPosition;

            // Starting at zero scale lets the easeOutBack tweens below grow the logo and message
            // to full size.
            RectT_Logo.localScale = new Vector3(0, 0, 0);
            Text_TopLeftCornerMessage.rectTransform.localScale = new Vector3(0, 0, 0);

            Box_Login.GetComponent<RectTransform>().SetOuterScreenPosition(Direction.Down, canvasSize);

            LeanTween.scale(RectT_Logo.gameObject, new Vector3(1, 1, 1), animMoveTime).setEase(LeanTweenType.easeOutBack);
            LeanTween.scale(Text_TopLeftCornerMessage.gameObject, new Vector3(1, 1, 1), animMoveTime).setEase(LeanTweenType.easeOutBack);

            Box_Login.GetComponent<RectTransform>().Tween_MoveToAnchorPos(expectedPosLogin, animMoveTime, LeanTweenType.easeOutBack);

        }

        /// <summary>
        /// onDestructDone is called with no null check, so callers must pass a handler.
        /// </summary>
        public void Destruct(Action onDestructDone, float onDestructDoneTimeDiffer)
        {
            StartCoroutine(Coro_Destruct(onDestructDone, onDestructDoneTimeDiffer));
        }

        private IEnumerator Coro_Destruct(Action onDestructDone, float onDestructDoneTimeDiffer)
        {
            float tweenSpeed = 0.4f;
            LeanTween.scale(RectT_Logo.gameObject, new Vector3(0, 0, 0), tweenSpeed).setEase(LeanTweenType.easeInBack);
            LeanTween.scale(Text_TopLeftCornerMessage.gameObject, new Vector3(0, 0, 0), tweenSpeed).setEase(LeanTweenType.easeInBack);


            Box_Login.GetComponent<RectTransform>().Tween_MoveToEdge(Direction.Down, tweenSpeed, LeanTweenType.easeInBack);
            // Waits for the 0.4 s tweens plus the extra delay; for example, an extra 0.1 gives 0.5
            // s before the callback and the Destroy.
            yield return new WaitForSeconds(tweenSpeed + onDestructDoneTimeDiffer);

            onDestructDone();

            Destroy(this.gameObject); yield break;
        }

        void BoxLogin_ClickCreateAccount()
        {
            Box_Login.Hide();
            Box_CreateAccount.Show();
        }

        void BoxCreateAccount_CreateAccount(string accountName, string password, bool isMale, Date birthday)
        {
            // The loading screen stays up until the caller invokes the result callback, which
            // hides it.
            CoreManager.Inst.UIMGR.LoadingScreen.Show();
            this.click_CreateAccount(accountName, password, isMale, birthday, (success, message) =>
            {
                CoreManager.Inst.UIMGR.LoadingScreen.Hide();
                // The returned message is shown whether or not creation succeeded.
                Text_TopLeftCornerMessage.text = message;

                // On failure the create-account box stays open with its inputs, so the user can
                // correct them and retry.
                if (success)
                {
                    Box_Login.InputField_AccountName.text = accountName;
                    Box_Login.InputField_Password.text = password;

                    Box_CreateAccount.Hide();
                    Box_Login.Show();
                }
            });
        }

        void BoxCreateAccount_Cancel()
        {
            Box_CreateAccount.Hide();
            Box_Login.Show();
        }
    }
}
