/*
 * Builds and runs the home screen. Construct creates the home view, reuses or creates the shared
 * top panel, sets its buttons and title, and fills the news panel from a cache, from a server
 * request or with an offline message. The Games, Statistics, Menu and Profile handlers each play a
 * click, disable the view's buttons, slide the home view out to the left and pass the same top
 * panel to the next controller, which slides in from the right. Update polls until the account
 * portrait exists and copies it onto the profile button once. Click_Back instead removes the top
 * panel too, logs out an online user and opens a login controller.
 */
namespace DralaTix.UI.Controller
{
    using DralaTix.Core;
    using DralaTix.Misc;
    using DralaTix.UI.View;
    using DralaTix.UI.View.topPanel;
    using BrainPacket.ToClient.Misc;
    using BrainPacket.ValueTypes;
    using UnityEngine;
    using GameMisc;

    public class Home : BaseController
    {
        //+++Prefab
        public GameObject Prefab_View_Home;
        //+++Do not save in prefab
        [SerializeField]
        [Disabled]
        private View.Home view_Home;
        [SerializeField]
        [Disabled]
        private TopPanel view_TopPanel;

        [Disabled]
        [SerializeField]
        private bool isPortraitSet;
        //***********END*******************

        public void Construct(Direction fromDir, TopPanel topPanel)
        {
            view_Home = Prefab_View_Home.InstantiateUI<View.Home>(this.UIMGR.Folder_Mid);
            // The welcome line, with the account name, is built only when online. Offline users
            // get an empty string.
            view_Home.Construct(fromDir, 0.5f, CoreManager.Inst.IsOnline ? "Welcome\n" + CoreManager.Inst.FacebookMGR.Account.Name : string.Empty, this.Click_Games, this.Click_Statistics);
            this.UIMGR.SetBGColor(view_Home.Color_BG);

            //- TopPanel.
            view_TopPanel = topPanel;
            // A null top panel means no earlier screen passed one on, so a new one is created and
            // slides down from the top. Otherwise the existing panel stays on screen and is only
            // relabelled.
            if (view_TopPanel == null)
            {
                view_TopPanel = this.UIMGR.Prefabs_Misc.TopPanel.InstantiateUI<TopPanel>(this.UIMGR.Folder_TopPanel);
                view_TopPanel.Construct(Direction.Up, 0.5f, IsChinese ? "家" : "Home");
            }

            // Buttons left by the previous screen are cleared first. Update reads
            // Buttons_TopRight[1] as the profile button, so Menu has to be added before Profile.
            view_TopPanel.ClearTopRightButtons();
            view_TopPanel.AddTopRightButton(view_TopPanel.PrefabTopRightButtons.Menu, this.Click_Menu);
            if (CoreManager.Inst.IsOnline)
            {
                view_TopPanel.AddTopRightButton(view_TopPanel.PrefabTopRightButtons.Profile, this.Click_Profile);
            }

            // The title is set again here because a reused panel still shows the previous screen's
            // title.
            view_TopPanel.SetTitle(IsChinese ? "家" : "Home");
            view_TopPanel.SetButtonBackClickEvent(this.Click_Back);


            // News that loaded once is cached in MiscMGR.HomeNews, so coming back to this screen
            // does not repeat the request.
            if (CoreManager.Inst.MiscMGR.HomeNews.IsNewsSet)
            {
                view_Home.SetNewsOfTheDay(string.Empty, CoreManager.Inst.MiscMGR.HomeNews.JsonObject_HomeNews);
            }
            else
            {
                if (Application.internetReachability == NetworkReachability.NotReachable) view_Home.SetNewsOfTheDay(IsChinese ? "網絡不可達" : "Internet not reachable", string.Empty);
                else
                {
                    DralaTix.Core.NetManager.Misc.GetHomeNews((homeNews) =>
                    {
                        // The reply can arrive after this controller has finished. When IsDead is
                        // true, the callback returns before touching the view or the cache.
                        if (this.IsDead) return;

                        if (homeNews.HasError())
                        {                            
                            view_Home.SetNewsOfTheDay(IsChinese ? "無法加載" : "Couldn't load", string.Empty);
                        }
                        else
                        {                            
                            view_Home.SetNewsOfTheDay(string.Empty, homeNews.JsonObject);
                            // Only successful replies are cached, so a failed load is requested
                            // again on the next Construct.
                            CoreManager.Inst.MiscMGR.HomeNews.SetHomeNews(homeNews.JsonObject);
                        }
                    });
                }
            }            
        }
        //========================================================
        // In game
        //========================================================        
        #region In game.
        //========================================================
        private void Update()
        {
            // Checked every frame because the portrait may not exist yet. The profile button is
            // added only when online, as this condition also requires, and index 1 depends on the
            // button order set in Construct.
            if(!isPortraitSet && CoreManager.Inst.IsOnline && (!CoreManager.Inst.IsChineseVersion) && CoreManager.Inst.FacebookMGR.Account.Portrait != null)
            {
                view_TopPanel.Buttons_TopRight[1].GetComponent<Button_Profile>().Image_Profile.sprite = CoreManager.Inst.FacebookMGR.Account.Portrait;
                isPortraitSet = true;
            }
        }
        #endregion
        //========================================================
        // Listeners
        //========================================================
        #region Listeners.
        private void Click_Games()
        {
            CoreManager.Inst.SoundMGR.PlaySound(CoreManager.Inst.SoundMGR.Prefabs_Click.Click);

            // Buttons are disabled before the 0.5 s slide-out so a second tap during the tween
            // cannot open another screen. The next controller reuses view_TopPanel instead of
            // building its own.
            view_Home.DisableAllButtons();
            view_Home.Destruct(Direction.Left, 0.5f);

            this.UIMGR.SetCreateNewController<GameList>(this.PrefabControls.GameList).Construct(Direction.Right, 0.5f, this.view_TopPanel);
        }

        private void Click_Statistics()
        {
            CoreManager.Inst.SoundMGR.PlaySound(CoreManager.Inst.SoundMGR.Prefabs_Click.Click);

            view_Home.DisableAllButtons();
            view_Home.Destruct(Direction.Left, 0.5f);

            this.UIMGR.SetCreateNewController<CategoryStatistics>(this.PrefabControls.CategoryStatistics).Construct(Direction.Right, 0.5f, this.view_TopPanel);
        }

        private void Click_Menu()
        {
            CoreManager.Inst.SoundMGR.PlaySound(CoreManager.Inst.SoundMGR.Prefabs_Click.Click);

            view_Home.DisableAllButtons();
            view_Home.Destruct(Direction.Left, 0.5f);

            // Menu's Construct takes no tween time, unlike GameList and CategoryStatistics.
            this.UIMGR.SetCreateNewController<Menu>(this.PrefabControls.Menu).Construct(Direction.Right, this.view_TopPanel);
        }
        
        private void Click_Profile()
        {
            CoreManager.Inst.SoundMGR.PlaySound(CoreManager.Inst.SoundMGR.Prefabs_Click.Click);

            view_Home.DisableAllButtons();
            view_Home.Destruct(Direction.Left, 0.5f);

            // The Chinese version opens PlayerAbout2 and other versions open PlayerAbout. Both
            // receive the shared top panel and false.
            if (CoreManager.Inst.IsChineseVersion)
            {
                this.UIMGR.SetCreateNewController<PlayerAbout2>(this.PrefabControls.PlayerAbout2).Construct(Direction.Right, this.view_TopPanel, false);
            }
            else
            {
                this.UIMGR.SetCreateNewController<PlayerAbout>(this.PrefabControls.PlayerAbout).Construct(Direction.Right, this.view_TopPanel, false);
            }
        }

        private void Click_Back()
        {
            CoreManager.Inst.SoundMGR.PlaySound(CoreManager.Inst.SoundMGR.Prefabs_Click.Click);

            this.view_Home.DisableAllButtons();

            // Unlike the other handlers, this one also slides the top panel out upwards, and the
            // home view leaves to the right. The login controllers are constructed with only a
            // string, so nothing receives the top panel.
            this.view_TopPanel.Destruct(Direction.Up, 0.5f);
            this.view_Home.Destruct(Direction.Right, 0.5f);            

            //+ Logout if we are online users.
            if (CoreManager.Inst.IsOnline)
            {
                // Only online users have a session to end here. Offline users go straight to
                // login.
                CoreManager.Inst.FacebookMGR.API_Logout();
            }

            //- Go to Login.
            if (CoreManager.Inst.IsChineseVersion)
            {
                // In the Chinese version the saved auto-fill login data is cleared before Login2
                // is shown. The other branch leaves it in place.
                CoreManager.Inst.PlayerPrefsMGR.AutoFillLogin.ClearData();
                this.UIMGR.SetCreateNewController<Login2>(this.UIMGR.Prefabs_Controllers.Login2).Construct(string.Empty);
            }
            else
            {
                this.UIMGR.SetCreateNewController<Login>(this.UIMGR.Prefabs_Controllers.Login).Construct(string.Empty);
            }
        }        
        #endregion
    }
}
