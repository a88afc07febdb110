/*
 * Builds the "More" screen and handles its buttons. Construct creates the menu view from a prefab,
 * gives it the saved sound and vibrate states and one handler per button, and takes over the
 * shared top panel's title and back button. Each screen change slides this view out and constructs
 * the next controller, handing on the same top panel and having it slide in from the opposite
 * side. Offline, the profile and invite handlers are passed as null, so the view greys those two
 * buttons out.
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
    public class Menu : BaseController
    {
        public GameObject Prefab_View_Home;
        /// <summary>
        /// Set only by Construct; every click handler below uses it, so Construct must run first.
        /// </summary>
        [Disabled] [SerializeField]
        private View.Menu view_Menu;

        [Disabled][SerializeField]
        private View.TopPanel view_TopPanel;

        public void Construct(Direction fromDir, View.TopPanel topPanel)
        {
            view_Menu = Prefab_View_Home.InstantiateUI<View.Menu>(UIMGR.Folder_Mid);
            // The offline call differs only in passing null for the profile and invite-friends
            // handlers.
            if(CoreManager.Inst.IsOnline)
                view_Menu.Construct(fromDir, 0.5f, CoreManager.Inst.PlayerPrefsMGR.Sound.IsSoundOn, CoreManager.Inst.PlayerPrefsMGR.Vibrate.IsVibrateOn, Del_Click_Profile, Del_Click_Sound, Del_Click_Vibrate, Del_Click_RateGame, Del_Click_InviteFriends, Del_Click_Credits);
            else
                view_Menu.Construct(fromDir, 0.5f, CoreManager.Inst.PlayerPrefsMGR.Sound.IsSoundOn, CoreManager.Inst.PlayerPrefsMGR.Vibrate.IsVibrateOn, null, Del_Click_Sound, Del_Click_Vibrate, Del_Click_RateGame, null, Del_Click_Credits);

            UIMGR.SetBGColor(view_Menu.Color_BG);

            // The top panel outlives this controller: it is reused here and passed on unchanged to
            // whichever controller comes next.
            view_TopPanel = topPanel;
            view_TopPanel.ClearTopRightButtons();
            view_TopPanel.SetTitle(IsChinese ? "更多" : "More");
            view_TopPanel.SetButtonBackClickEvent(Click_Back);

            // In the Chinese build the invite button is hidden outright, even when online.
            if (IsChinese)
            {
                view_Menu.Button_InviteFriends.gameObject.SetActive(false);
            }
        }

        void Click_Back() 
        {
            SoundManager.Inst.PlaySound(SoundManager.Inst.Prefabs_Click.Click);
            // Slides out to the right while Home slides in from the left, which mirrors how this
            // menu arrived.
            view_Menu.Destruct(Direction.Right, 0.5f);
            UIMGR.SetCreateNewController<Home>(PrefabControls.Home).Construct(Direction.Left, view_TopPanel);
        }

        void Del_Click_Profile()
        {
            CoreManager.Inst.SoundMGR.PlaySound(CoreManager.Inst.SoundMGR.Prefabs_Click.Click);
            // Locks every control before the 0.5 s slide-out, so a second tap cannot start another
            // screen change.
            view_Menu.DisableAllButtons();
            view_Menu.Destruct(Direction.Left, 0.5f);
            // The true argument tells the profile controller to come back to this Menu, not to
            // Home, when its back button is pressed.
            if (CoreManager.Inst.IsChineseVersion)
            {
                UIMGR.SetCreateNewController<PlayerAbout2>(PrefabControls.PlayerAbout2).Construct(Direction.Right, view_TopPanel, true);
            }
            else
            {
                UIMGR.SetCreateNewController<PlayerAbout>(PrefabControls.PlayerAbout).Construct(Direction.Right, view_TopPanel, true);
            }
        }

        void Del_Click_Sound(bool isOn)
        {
            CoreManager.Inst.SoundMGR.IsSoundOn = isOn;
            // The confirmation sound plays only when sound is switched on; turning it off is
            // silent.
            if (isOn)
            {
                SoundManager.Inst.PlaySound(SoundManager.Inst.Prefabs_Core.Good);
            }
        }

        void Del_Click_Vibrate(bool isOn)
        {
            CoreManager.Inst.SoundMGR.PlaySound(CoreManager.Inst.SoundMGR.Prefabs_Click.Click);
            CoreManager.Inst.PlayerPrefsMGR.Vibrate.IsVibrateOn = isOn;
            if (isOn)
            {
                Handheld.Vibrate();
            }
        }

        void Del_Click_RateGame()
        {
            CoreManager.Inst.SoundMGR.PlaySound(CoreManager.Inst.SoundMGR.Prefabs_Click.Click);
            CoreManager.Inst.RateStoreMGR.RateGame();
        }

        void Del_Click_InviteFriends()
        {
            CoreManager.Inst.SoundMGR.PlaySound(CoreManager.Inst.SoundMGR.Prefabs_Click.Click);
            FB.AppRequest("Come and play DralaTix!!");
        }

        void Del_Click_Credits() 
        {
            CoreManager.Inst.SoundMGR.PlaySound(CoreManager.Inst.SoundMGR.Prefabs_Click.Click);
            // Credits opens inside the same view and controller: only the folders swap, and the
            // back button is rewired for a while.
            view_TopPanel.SetTitle("Credits");
            // The temporary back handler puts back the title and the normal Click_Back handler, so
            // a second back press leaves the menu as usual.
            view_TopPanel.SetButtonBackClickEvent(() =>
            {
                view_TopPanel.SetTitle(IsChinese ? "更多" : "More");
                view_TopPanel.SetButtonBackClickEvent(Click_Back);

                view_Menu.ShowNormal();
            });

            view_Menu.ShowCredits();
        }
    }
}
