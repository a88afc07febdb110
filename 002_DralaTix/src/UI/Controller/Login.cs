using System;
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

namespace DralaTix.UI.Controller
{
    /// <summary>
    /// Controller for the Facebook login screen. It builds the view, runs Facebook login and then
    /// game-server login, and hands off to Home on success or when playing offline.
    /// </summary>
    public class Login : BaseController
    {
        public GameObject Prefab_View_Login;

        [Misc.Disabled][SerializeField] private View.Login view_Login;

        public void Construct(string callbackText)
        {
            view_Login = Prefab_View_Login.InstantiateUI<View.Login>(UIMGR.Folder_UIArea);
            // Index 1 puts the view right after the first child of the UI area, so it draws above
            // that child and below any later siblings.
            view_Login.transform.SetSiblingIndex(1);
            view_Login.Construct(callbackText, Click_Login, Click_PlayOffline);

            // While on this screen the loading screen covers the full height. ChangeToHomeUI sets
            // the offset back to the ad panel height.
            CoreManager.Inst.UIMGR.LoadingScreen.RectT.SetOffsetBot(0);
            UIMGR.SetBGColor(view_Login.Color_BG);
        }



        private void Click_Login()
        {
            CoreManager.Inst.SoundMGR.PlaySound(CoreManager.Inst.SoundMGR.Prefabs_Click.Click);

            // This only catches having no network at all. A reachable network can still fail, and
            // those failures come back through the login callbacks.
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                view_Login.Text_Callback.text = "Error: no internet connection";
                return;
            }

            // The SDK must be initialised before API_Login, so on this path the login call is
            // chained inside the init callback.
            if (!FB.IsInitialized)
            {
                bool didCancel = false;
                // Every failure path in the callbacks below hides this loading screen again.
                CoreManager.Inst.UIMGR.LoadingScreen.Show();
                CoreManager.Inst.FacebookMGR.API_Init(() =>
                {
                    if(!didCancel)
                    {
                        MyDebug.Log("Did not cancel. Now calling API to login");
                        CoreManager.Inst.FacebookMGR.API_Login(Callback_FBLogin);
                        return;
                    }
                    MyDebug.Log("Did Cancel");
                });
            }
            else
            {
                CoreManager.Inst.UIMGR.LoadingScreen.Show();
                CoreManager.Inst.FacebookMGR.API_Login(Callback_FBLogin);
            }
        }


        private void Click_PlayOffline()
        {
            CoreManager.Inst.SoundMGR.PlaySound(CoreManager.Inst.SoundMGR.Prefabs_Click.Click);

            // Offline play runs with no account, and game stats are keyed on "local" instead of a
            // Facebook ID.
            CoreManager.Inst.FacebookMGR.Account = null;

            CoreManager.Inst.GameStatMGR.Construct("local");
            CoreManager.Inst.GameStatMGR.Offline_LoadExistingAndInitUnExistingGamesAsNew();

            ChangeToHomeUI();
        }



        

        /// <summary>
        /// Result of FacebookMGR.API_Login. On failure it shows failMsg and hides the loading
        /// screen; on success it picks the server request to send.
        /// </summary>
        private void Callback_FBLogin(bool success, string failMsg)
        {
            if (!success)
            {
                view_Login.Text_Callback.text = failMsg;
                CoreManager.Inst.UIMGR.LoadingScreen.Hide();
                return;
            }


            MyDebug.Log("FB Logged in!");
            var ourfbAcc = CoreManager.Inst.FacebookMGR.Account;
            // This must run before the PlayerPrefs loads below so that stored games are read under
            // this account's ID.
            CoreManager.Inst.GameStatMGR.Construct(ourfbAcc.FacebookID.ToString());

            //Check if its offline-only(a player with only Itemstr inside of the game, else this must be null
            //or player account is new to cloud or a user account but never been to this device(but with different device?). If either case, call LoginCheckCreate, 
            //else it has successfully been stored in the cloud before and we can just call minimal login internet
            if (CoreManager.Inst.PlayerPrefsMGR.AccountExistingStuff.DoesAccountExist100PercentInServer(ourfbAcc.FacebookID.ToString()))
            {
                // Local games are loaded first and GetGameEnumsThatNeedUpdate is evaluated
                // afterwards for the request; keep that order.
                CoreManager.Inst.GameStatMGR.LoadAllExistingGamesFromPP();
                NetManager.LoginMsg.Login(new BrainPacket.ToServer.Login.Login(ourfbAcc.FacebookID, ourfbAcc.AccessToken, SystemInfo.deviceUniqueIdentifier, CoreManager.Inst.GameStatMGR.GetGameEnumsThatNeedUpdate() ), Callback_OnBrainServerLogin);
            }
            else
            {
                // Gender is sent as 1 for male and 0 otherwise.
                NetManager.LoginMsg.LoginCheckCreate(new BrainPacket.ToServer.Login.LoginCheckCreate(ourfbAcc.FacebookID, ourfbAcc.AccessToken, SystemInfo.deviceUniqueIdentifier, ourfbAcc.IsMale ? 1 : 0, ourfbAcc.Birthday, ourfbAcc.Locale), Callback_OnBrainServerLogin);
            }
        }

        /// <summary>
        /// Both server requests end here. Every accepted LoginState marks the account as existing,
        /// so the next Facebook login from this device takes the shorter Login request.
        /// </summary>
        private void Callback_OnBrainServerLogin(BrainPacket.ToClient.Login.Login login)
        {
            var ourfbAcc = CoreManager.Inst.FacebookMGR.Account; //Just a helper!


            if (login.HasError())
            {
                MyDebug.LogError("Callback_OnBrainServerLogin():\n" + login.GetErrorString());
                // Logging out of Facebook on error makes the next click start a full login again.
                CoreManager.Inst.FacebookMGR.API_Logout();
                view_Login.Text_Callback.text = "Error: Unable to contact BrineRex server";
                CoreManager.Inst.UIMGR.LoadingScreen.Hide();
                return;
            }
            switch (login.LoginState)
            {
                //Server created a new user, username to Login will just be FacebookID
                case BrainPacket.ToClient.Login.Login._LoginState.NewAccount:
                    {
                        MyDebug.Log("Callback_OnBrainServerLogin() newaccount");

                        CoreManager.Inst.PlayerPrefsMGR.AccountExistingStuff.SetAccountExist100Percent(ourfbAcc.FacebookID.ToString());

                        CoreManager.Inst.GameStatMGR.InitializeAllGamesAsNew();
                        ChangeToHomeUI();
                        return;
                    }

                //Server returned a user that was new to this device. In this case, we must destroy all currentPPs of the games and just make it brandnew!
                //Reset ur current device's PP, becuz this is a new device for UR account
                //Then go setup all the games with what the server told us u have for gamestat
                case BrainPacket.ToClient.Login.Login._LoginState.NewDevice:
                    {

                        MyDebug.Log("Callback_OnBrainServerLogin() newdevice");
                        CoreManager.Inst.PlayerPrefsMGR.AccountExistingStuff.SetAccountExist100Percent(ourfbAcc.FacebookID.ToString());   //Need this fix for accounts that were logged in online using offline account

                        //First nuke all your games, pretend you've never been here
                        CoreManager.Inst.GameStatMGR.DeletePPAndUnInitializeAllGames();
                        //The server data will determine whether any same games you have played with a diff device and played farther with is new or not!
                        foreach (var kv in login.TotalGameDatas)
                        {
                            var gameEnum = kv.Key;
                            // A null value means the server holds no data for that game, so it
                            // starts as a first-time player.
                            if (kv.Value == null)
                            {
                                // The indexer requires every key sent in TotalGameDatas to already
                                // exist in GameStats.
                                CoreManager.Inst.GameStatMGR.GameStats[gameEnum].InitializeFirstTimeNewPlayer();
                            }
                            else
                            {
                                CoreManager.Inst.GameStatMGR.GameStats[gameEnum].InitializeFromServer(kv.Value);
                            }
                        }
                        
                        ChangeToHomeUI();
                        return;
                    }

                    //Server already recognized this device is the same device that you logged in last time (this is the most common occasion), 
                    //so you would already have made your localPP for the gamestats so proceed to GameStatMGR.LoadAllExistingGames()
                    case BrainPacket.ToClient.Login.Login._LoginState.SameDevice:
                    {
                        MyDebug.Log("Callback_OnBrainServerLogin() samedevice");


                        CoreManager.Inst.PlayerPrefsMGR.AccountExistingStuff.SetAccountExist100Percent(ourfbAcc.FacebookID.ToString());    //Need this fix for accounts that were logged in online using offline account

                        //Just load all games already present in the PP.
                        CoreManager.Inst.GameStatMGR.LoadAllExistingGamesFromPP();

                        // Server data overwrites the stats just loaded from PlayerPrefs for every
                        // game it lists.
                        foreach (var kv in login.TotalGameDatas)
                        {
                            var gameEnum = kv.Key;
                            if (kv.Value == null)
                            {
                                CoreManager.Inst.GameStatMGR.GameStats[gameEnum].InitializeFirstTimeNewPlayer();
                            }
                            else
                            {
                                CoreManager.Inst.GameStatMGR.GameStats[gameEnum].InitializeFromServer(kv.Value);
                            }
                        }
                        ChangeToHomeUI();
                        return;
                    }

                    default:
                        throw new ArgumentException("LoginCheckCreate() switch default");
            }
        }

        /// <summary>
        /// Hides the loading screen, restoring its bottom offset once hidden. Home is created only
        /// after the login view's exit tween ends (extra delay 0).
        /// </summary>
        private void ChangeToHomeUI()
        {
            CoreManager.Inst.UIMGR.LoadingScreen.Hide(() => { CoreManager.Inst.UIMGR.LoadingScreen.RectT.SetOffsetBot(CoreManager.Inst.UIMGR.Folder_AdPanel.rect.height); });
            view_Login.Destruct(() => { UIMGR.SetCreateNewController<Controller.Home>(PrefabControls.Home).Construct(Direction.Right, null); }, 0f);
        }

        private void OnLoadAllGameDataFail()
        {
            CoreManager.Inst.FacebookMGR.API_Logout();
            view_Login.Text_Callback.text = "Error: Unable to load BrineRex gamedatas";
            CoreManager.Inst.UIMGR.LoadingScreen.Hide();
        }
    }
}
