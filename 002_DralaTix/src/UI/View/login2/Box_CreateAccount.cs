/*
 * A new-account form: Construct stores the create callback, limits both fields to validChars,
 * wires the buttons and hides the box; Show clears the message and shows it. Click_CreateAccount
 * checks, in this order, that the account name and password are both filled in, a gender is chosen
 * and a birthday is set. It writes a prompt to Text_Message and stops at the first check that
 * fails. Only when all pass does it clear the message and call the callback.
 */
using System;
using System.Collections.Generic;
using MyLib.ValueTypes;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace DralaTix.UI.View.login2
{
    /// <summary>
    /// Account name, password, gender and birthday of a new account.
    /// </summary>
    public class Box_CreateAccount : MonoBehaviour
    {
        public InputField InputField_AccountName;
        public InputField InputField_Password;
        public GenderItem GenderItem;
        public BirthdayItem BirthdayItem;
        public TextMeshProUGUI Text_Message;
        public Button Button_CreateAccount;
        public Button Button_Cancel;

        private Action<string, string, bool, Date> click_CreateAccount;

        public void Construct(Action<string, string, bool, Date> click_CreateAccount, Action click_Cancel, HashSet<char> validChars)
        {
            this.click_CreateAccount = click_CreateAccount;

            // A character missing from validChars maps to '\0', which the field drops.
            InputField_AccountName.onValidateInput = (text, charIndex, addedChar) => validChars.Contains(addedChar) ? addedChar : '\0';
            InputField_Password.onValidateInput = (text, charIndex, addedChar) => validChars.Contains(addedChar) ? addedChar : '\0';

            Button_CreateAccount.onClick.AddListener(Click_CreateAccount);
            Button_Cancel.onClick.AddListener(click_Cancel.Invoke);

            // Hidden until Show is called.
            Hide();
        }

        public void Show()
        {
            Text_Message.text = string.Empty;
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        private void Click_CreateAccount()
        {
            if (InputField_AccountName.text == string.Empty || InputField_Password.text == string.Empty)
            {
                Text_Message.text = "請輸入帳戶名和密碼";
                return;
            }
            // The message for the first failed check is the one shown, so a missing name is
            // reported before a missing gender.
            if (GenderItem.ChosenGender == GenderItem._ChosenGender.None)
            {
                Text_Message.text = "請選擇性別";
                return;
            }
            if (!BirthdayItem.IsBirthdaySet())
            {
                Text_Message.text = "請選擇生日";
                return;
            }

            Text_Message.text = string.Empty;
            // The bool is true only for Male; any other chosen gender passes false.
            click_CreateAccount(InputField_AccountName.text, InputField_Password.text,
                GenderItem.ChosenGender == GenderItem._ChosenGender.Male, BirthdayItem.GetBirthday());
        }
    }
}
