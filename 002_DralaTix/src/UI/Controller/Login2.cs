/*
 * Runs an account-name-and-password login screen: Construct builds the view with saved autofill
 * values, the allowed characters, the length caps and three handlers. Login shows the loading
 * screen, sets up GameStatMGR for the typed name and sends a Login2 request. On Success the reply
 * becomes the current Account, saved game stats are loaded from player prefs and then replaced
 * game by game with server data, friends are set, the credentials are kept for autofill, and the
 * screen moves on. Account creation only reports the server's verdict back to the view. Offline
 * play and a successful login both leave through ChangeToHomeUI.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Facebook.Unity;
using DralaTix.Core;
using DralaTix.Core.facebookManager;
using DralaTix.UI.View;


using DralaTix.GameMisc;
using DralaTix.Misc;
using BrainPacket.Mid;
using BrainPacket.ToClient.Login;
using BrainPacket.ToClient.Login2;
using BrainPacket.ToServer.Login;
using DralaTix.UI.View.login2;
using MyLib.ValueTypes;

namespace DralaTix.UI.Controller
{
    public class Login2 : BaseController
    {
        /// <summary>
        /// The account name cap comes from the packet library's constant, so the client check uses
        /// the same number the protocol does.
        /// </summary>
        private const int MAX_ACCOUNTNAME_LEN = BrainPacket.Mid.Misc.AccountNameMaxLength;
        private const int MAX_PASSWORD_LEN = 20;

        public GameObject Prefab_Login2;

        /// <summary>
        /// Construct passes this set to the view, so it relies on Awake having filled it first.
        /// </summary>
        public HashSet<char> ValidChars;
        void Awake()
        {
            ValidChars = new HashSet<char>();
            // Only ASCII digits and letters go in: 10 digits plus 26 uppercase plus 26 lowercase,
            // 62 characters, with no punctuation, spaces or other scripts.
            for(int i = '0'; i <= '9'; i++)
            {
                ValidChars.Add((char)i);
            }
            for(int i = 'A'; i <= 'Z'; i++)
            {
                ValidChars.Add((char)i);
            }
            for (int i = 'a'; i <= 'z'; i++)
            {
                ValidChars.Add((char)i);
            }
        }

        /// <summary>
        /// Kept so the network callbacks can write messages onto the screen and ChangeToHomeUI can
        /// play its exit animation.
        /// </summary>
        [Misc.Disabled] public View.Login2 view_Login;

        public void Construct(string callbackText)
        {
            // Sibling index 1 puts the view second among the UI area's children, so it draws above
            // whatever sits at index 0.
            view_Login = Prefab_Login2.InstantiateUI<View.Login2>(UIMGR.Folder_UIArea);
            view_Login.transform.SetSiblingIndex(1);
            view_Login.Construct(callbackText, CoreManager.Inst.PlayerPrefsMGR.AutoFillLogin.Name, CoreManager.Inst.PlayerPrefsMGR.AutoFillLogin.Password, ValidChars, MAX_ACCOUNTNAME_LEN, MAX_PASSWORD_LEN, Del_Login, Del_CreateAccount, Del_PlayOffline);

            // A bottom offset of 0 lets the loading screen cover the full height on this screen;
            // ChangeToHomeUI sets it back to the ad panel's height.
            CoreManager.Inst.UIMGR.LoadingScreen.RectT.SetOffsetBot(0);
            UIMGR.SetBGColor(view_Login.Color_BG);
        }

        private void Del_Login(string accountName, string password)
        {
            CoreManager.Inst.SoundMGR.PlaySound(CoreManager.Inst.SoundMGR.Prefabs_Click.Click);

            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                view_Login.Text_TopLeftCornerMessage.text = "Error: no internet connection";
                return;
            }

            MyDebug.Log("Login");

            // Shown before the request goes out; the response handler hides it first, so an error
            // reply does not leave the screen blocked.
            CoreManager.Inst.UIMGR.LoadingScreen.Show();
            // Set up before the request is built, because GetGameEnumsThatNeedUpdate in the packet
            // is read from this freshly constructed manager.
            CoreManager.Inst.GameStatMGR.Construct(accountName);

            // The final flag is true only when no friend list is stored locally for this name.
            NetManager.Login2Msg.Login(new BrainPacket.ToServer.Login2.Login(accountName, password, SystemInfo.deviceUniqueIdentifier, CoreManager.Inst.GameStatMGR.GetGameEnumsThatNeedUpdate(), CoreManager.Inst.PlayerPrefsMGR.FriendListChineseVersion.GetFriendList(accountName).Count == 0 ? true : false),
                (BrainPacket.ToClient.Login2.Login login) =>
                {
                    //Note: This loading screen hide occurs because if server is down or fails, this loadingscreen will block u from going anywhere!
                    CoreManager.Inst.UIMGR.LoadingScreen.Hide();
                    // The loading screen is already hidden, so an error only prints a generic
                    // message and logs the code.
                    if (login.HasError())
                    {
                        view_Login.Text_TopLeftCornerMessage.text = "未知錯誤" ;
                        MyDebug.Log("ErrorCode: " + login.ErrorCode + "\nMsg: " + login.Error);
                        return;
                    }

                    // A wrong name or password leaves the user on this screen with a message; any
                    // state not handled here throws inside the response callback.
                    switch(login.LoginState)
                    {
                        case BrainPacket.ToClient.Login2.Login._LoginState.Fail_WrongAccountOrPassword:
                            {
                                view_Login.Text_TopLeftCornerMessage.text = "錯誤：不正確的帳戶名和密碼";
                                break;
                            }
                        //If we got a valid login, parse the gamestats and init them. Also change account managers'.
                        //Finally set the save them if storing account is present, then proceed to main menu
                        case BrainPacket.ToClient.Login2.Login._LoginState.Success:
                            {
                                MyDebug.Log(login.ToString());
                                // The Account is made from the server's fields plus the typed
                                // name, and it must be assigned before SetFriendsInfo is called on
                                // it below.
                                CoreManager.Inst.FacebookMGR.Account = new DralaTix.Core.facebookManager.Account(login.FacebookID, accountName, login.Birthday, login.IsMale, login.AccessToken);
                                // Player-pref data is loaded first, and each game the server lists
                                // then overrides it; a null value for a game means that game
                                // starts as a first-time player.
                                CoreManager.Inst.GameStatMGR.LoadAllExistingGamesFromPP();
                                foreach (var gameStat in login.TotalGameDatas)
                                {
                                    if (gameStat.Value == null)
                                        CoreManager.Inst.GameStatMGR.GameStats[gameStat.Key].InitializeFirstTimeNewPlayer();
                                    else
                                        CoreManager.Inst.GameStatMGR.GameStats[gameStat.Key].InitializeFromServer(gameStat.Value);
                                }

                                // When the server sends no friends, the locally stored list is
                                // used with a count of 0; otherwise the server's list is used with
                                // its own count.
                                if(login.Friends == null)
                                {
                                    CoreManager.Inst.FacebookMGR.Account.SetFriendsInfo(CoreManager.Inst.PlayerPrefsMGR.FriendListChineseVersion.GetFriendList(accountName), 0);
                                }
                                else
                                {
                                    CoreManager.Inst.FacebookMGR.Account.SetFriendsInfo(login.Friends, login.Friends.Count);
                                }

                                // Saved only after a successful login, so a failed attempt never
                                // replaces the stored name and password.
                                CoreManager.Inst.PlayerPrefsMGR.AutoFillLogin.SetNewData(accountName, password);

                                ChangeToHomeUI();
                                return;
                            }
                        default:
                            throw new ArgumentException("No other LoginState Enum possible");
                    }

                } );
        }

        /// <summary>
        /// Every outcome goes back through callback as a success flag and a message, for the view
        /// to show.
        /// </summary>
        private void Del_CreateAccount(string accountName, string password, bool isMale, Date birthday, Action<bool, string> callback)
        {
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                callback(false, "錯誤：沒有互聯網連接");
                return;
            }
            //Assumed already filtered these inputs within already to fit standards!
            if(accountName.Length > MAX_ACCOUNTNAME_LEN)
            {
                callback(false, "最大用戶名長度：" + MAX_ACCOUNTNAME_LEN);
                return;
            }
            if(password.Length > MAX_PASSWORD_LEN)
            {
                callback(false, "最大密碼長度：" + MAX_PASSWORD_LEN);
                return;
            }

            MyDebug.Log("Create Account");

            CoreManager.Inst.UIMGR.LoadingScreen.Show();
            NetManager.Login2Msg.CreateAccount(new BrainPacket.ToServer.Login2.CreateAccount(accountName, password, SystemInfo.deviceUniqueIdentifier, isMale, birthday),
                (BrainPacket.ToClient.Login2.CreateAccount rMsg) =>
                {
                    if (rMsg.HasError())
                    {
                        callback(false, "未知錯誤");
                        MyDebug.Log("ErrorCode: " + rMsg.ErrorCode + "\nMsg: " + rMsg.Error);
                        return;
                    }

                    // The device quota and the IP quota failures share a single message.
                    switch (rMsg.CreateAccountState)
                    {
                        case BrainPacket.ToClient.Login2.CreateAccount._CreateAccountState.Fail_AccountExist:
                            {
                                callback(false, "用戶名已經存在");
                                return;
                            }
                        case BrainPacket.ToClient.Login2.CreateAccount._CreateAccountState.Fail_CreatedTooManyDevice:
                        case BrainPacket.ToClient.Login2.CreateAccount._CreateAccountState.Fail_CreatedTooManyIP:
                            {
                                callback(false, "您已經創建了太多的用戶在同一天。明天再試");
                                return;
                            }
                        case BrainPacket.ToClient.Login2.CreateAccount._CreateAccountState.Success:
                            {
                                // Success only reports that the account now exists; it does not
                                // sign the user in.
                                callback(true, "您的帳戶已創建: " + accountName);
                                return;
                            }
                        default:
                            {
                                throw new ArgumentException("No other CreateAccountState enum");
                            }
                    }
                });
        }


        /// <summary>
        /// A null Account marks the session as offline, and game stats are kept under "local";
        /// games with nothing saved start as new.
        /// </summary>
        private void Del_PlayOffline()
        {
            CoreManager.Inst.SoundMGR.PlaySound(CoreManager.Inst.SoundMGR.Prefabs_Click.Click);

            CoreManager.Inst.FacebookMGR.Account = null;

            CoreManager.Inst.GameStatMGR.Construct("local");
            CoreManager.Inst.GameStatMGR.Offline_LoadExistingAndInitUnExistingGamesAsNew();

            ChangeToHomeUI();
        }

        /// <summary>
        /// The loading screen hides first and then restores its bottom offset; with an extra delay
        /// of 0, the view creates the Home controller once its 0.4 s exit tween ends, then destroys
        /// itself.
        /// </summary>
        private void ChangeToHomeUI()
        {
            CoreManager.Inst.UIMGR.LoadingScreen.Hide(() => { CoreManager.Inst.UIMGR.LoadingScreen.RectT.SetOffsetBot(CoreManager.Inst.UIMGR.Folder_AdPanel.rect.height); });
            view_Login.Destruct(() => { UIMGR.SetCreateNewController<Controller.Home>(PrefabControls.Home).Construct(Direction.Right, null); }, 0f);
        }
    }
}
