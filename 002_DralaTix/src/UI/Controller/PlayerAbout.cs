/*
 * Shows the player's name, age and portrait on a profile screen and takes over the shared top
 * panel. The back button returns to the Menu or to Home, depending on the flag given to Construct.
 * The friends-permission button removes the whole screen, logs the player out, and opens the Login
 * controller with a message.
 */
using DralaTix.GameMisc;
using DralaTix.Misc;
using BrainPacket.Mid;
using UnityEngine;
using DralaTix.Core;
using UnityEngine.UI;
using MyLib;
using TMPro;
using UnityEngine.Events;
using DralaTix.UI.View;

namespace DralaTix.UI.Controller
{
    public class PlayerAbout : BaseController
    {
        public GameObject Prefab_View_PlayerAbout;

        [Disabled] [SerializeField]
        private View.PlayerAbout view_PlayerAbout;

        [Disabled] [SerializeField]
        private View.TopPanel view_TopPanel;

        /// <summary>
        /// True when opened from Menu; Click_Back uses it to choose where to return.
        /// </summary>
        private bool cameFromMenu;

        public void Construct(Direction fromDir, View.TopPanel topPanel, bool cameFromMenu)
        {
            this.cameFromMenu = cameFromMenu;

            view_PlayerAbout = Prefab_View_PlayerAbout.InstantiateUI<View.PlayerAbout>(UIMGR.Folder_Mid);

            view_PlayerAbout.Construct(fromDir, 0.5f, CoreManager.Inst.FacebookMGR.Account.Name, CoreManager.Inst.FacebookMGR.Account.Age, Del_TryGetPortrait, Click_ToggleFriendsPermission);

            view_TopPanel = topPanel;
            view_TopPanel.ClearTopRightButtons();
            view_TopPanel.SetTitle("About");

            view_TopPanel.SetButtonBackClickEvent(Click_Back);
        }

        void Click_Back()
        {
            CoreManager.Inst.SoundMGR.PlaySound(CoreManager.Inst.SoundMGR.Prefabs_Click.Click);
            // Both branches slide this view out to the right; only the controller built next is
            // different.
            if (cameFromMenu)
            {
                view_PlayerAbout.Destruct(Direction.Right, 0.5f);
                UIMGR.SetCreateNewController<Menu>(PrefabControls.Menu).Construct(Direction.Left, view_TopPanel);
            }
            else
            {
                view_PlayerAbout.Destruct(Direction.Right, 0.5f);
                UIMGR.SetCreateNewController<Home>(PrefabControls.Home).Construct(Direction.Left, view_TopPanel);
            }
        }

        void Click_ToggleFriendsPermission()
        {
            CoreManager.Inst.SoundMGR.PlaySound(CoreManager.Inst.SoundMGR.Prefabs_Click.Click);
            // The top panel is also removed here, because the Login screen that comes next does
            // not receive it.
            view_TopPanel.Destruct(Direction.Up, 0.5f);
            view_PlayerAbout.Destruct(Direction.Right, 0.5f);

            CoreManager.Inst.FacebookMGR.API_delete_me_permissions_Logout();
            // The permission flag is read after the logout call, and its value picks which message
            // the Login screen shows.
            if (CoreManager.Inst.FacebookMGR.Account.HasPermisson_user_friends)
                UIMGR.SetCreateNewController<Login>(PrefabControls.Login).Construct("Our app have deleted your facebook friends permission.\nPlease login again");
            else
                UIMGR.SetCreateNewController<Login>(PrefabControls.Login).Construct("You have been logged off. To get friendspermission, please login again.");
        }

        /// <summary>
        /// Polled every frame by the view until it returns a non-null sprite, so returning null
        /// while the portrait loads is expected.
        /// </summary>
        Sprite Del_TryGetPortrait()
        {
            return CoreManager.Inst.FacebookMGR.Account.Portrait;
        }
    }
}
