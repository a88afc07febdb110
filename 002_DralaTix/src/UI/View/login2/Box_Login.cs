/*
 * A login form is filled with the given account name and password, and both fields are limited to
 * validChars and to their own character limits. Login passes the fields' current text to
 * click_Login. Create account and Play offline just call their actions. Show and Hide toggle the
 * whole box.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DralaTix.UI.View.login2
{
    /// <summary>
    /// Account name and password, with the Login, Create account and Play offline buttons.
    /// </summary>
    public class Box_Login : MonoBehaviour
    {
        public InputField InputField_AccountName;
        public InputField InputField_Password;
        public Button Button_Login;
        public Button Button_CreateAccount;
        public Button Button_PlayOffline;

        public void Construct(string accountName, string password, HashSet<char> validChars,
            int charLimit_AccountName, int charLimit_Password,
            Action<string, string> click_Login, Action click_CreateAccount, Action click_PlayOffline)
        {
            // Limits are set before the text is assigned below.
            InputField_AccountName.characterLimit = charLimit_AccountName;
            InputField_Password.characterLimit = charLimit_Password;
            InputField_AccountName.onValidateInput = (text, charIndex, addedChar) => validChars.Contains(addedChar) ? addedChar : '\0';
            InputField_Password.onValidateInput = (text, charIndex, addedChar) => validChars.Contains(addedChar) ? addedChar : '\0';
            InputField_AccountName.text = accountName;
            InputField_Password.text = password;

            // The lambda reads both fields on each click, so edits made after Construct are what
            // click_Login receives.
            Button_Login.onClick.AddListener(() => click_Login(InputField_AccountName.text, InputField_Password.text));
            Button_CreateAccount.onClick.AddListener(click_CreateAccount.Invoke);
            Button_PlayOffline.onClick.AddListener(click_PlayOffline.Invoke);
        }

        public void Show()
        {
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
