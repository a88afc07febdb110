/*
 * Runs the "about you" screen for the signed-in account and keeps its friend list in step with the
 * server. Construct copies the account's Friends into a PlayerInfo list with a default portrait,
 * creates the view and hands it the account name and age, a character set, that list and two
 * handlers. When the view calls OnPlayerDeleted or Click_AddFriend, the request goes out through
 * NetManager. Only after a reply without error do the account's Friends and the local list change,
 * and the outcome returns as a bool and a message. Construct must run first, since the handlers
 * and Click_Back use the list, the view and the top panel it sets.
 */
using UnityEngine;
using DralaTix.UI.View;
using DralaTix.Prefab.playerSelector;
using System.Collections.Generic;
using DralaTix.UI.View.playerAbout2;
using DralaTix.Core;
using DralaTix.Misc;
using DralaTix.GameMisc;
using System.Linq;

namespace DralaTix.UI.Controller
{
    public class PlayerAbout2 : BaseController
    {
        public GameObject Prefab_View_PlayerAbout2;
        private View.PlayerAbout2 view_PlayerAbout2;

        /// <summary>
        /// The same list instance is passed to the view in Construct, and the add and delete
        /// handlers change it only after the server confirms.
        /// </summary>
        private List<PlayerInfo> playerInfos;
        public Sprite Sprite_DefaultPortrait;

        [SerializeField, Disabled]
        private TopPanel view_TopPanel;

        /// <summary>
        /// Picks the screen Click_Back opens: Menu when true, Home when false.
        /// </summary>
        private bool cameFromMenu;

        #region Construct
        public void Construct(Direction fromDir, TopPanel topPanel, bool cameFromMenu)
        {
            this.cameFromMenu = cameFromMenu;

            playerInfos = new List<PlayerInfo>();
            foreach (var item in CoreManager.Inst.FacebookMGR.Account.Friends)
            {
                playerInfos.Add(new PlayerInfo(item.Value.ID, item.Value.Name, Sprite_DefaultPortrait));
            }

            // Holds exactly 62 characters: 10 digits, 26 upper-case and 26 lower-case ASCII
            // letters; the view receives it along with the other data.
            HashSet<char> allowed_chars = new HashSet<char>();
            for (int c = (int)'0'; c <= (int)'9'; c++)
            {
                allowed_chars.Add((char)c);
            }
            for (int c = (int)'A'; c <= (int)'Z'; c++)
            {
                allowed_chars.Add((char)c);
            }
            for (int c = (int)'a'; c <= (int)'z'; c++)
            {
                allowed_chars.Add((char)c);
            }
            var playerAccount = CoreManager.Inst.FacebookMGR.Account;

            // The view is placed under UIMGR.Folder_Mid and enters from fromDir over 0.5.
            view_PlayerAbout2 = Prefab_View_PlayerAbout2.InstantiateUI<View.PlayerAbout2>(UIMGR.Folder_Mid);
            view_PlayerAbout2.Construct(fromDir, 0.5f, playerAccount.Name, playerAccount.Age, allowed_chars, 
                playerInfos, OnPlayerDeleted, 
                Click_AddFriend);

            view_TopPanel = topPanel;
            // The panel's right-hand buttons are cleared before its title and back handler are set
            // for this screen.
            view_TopPanel.ClearTopRightButtons();
            view_TopPanel.SetTitle("關於你");
            view_TopPanel.SetButtonBackClickEvent(Click_Back);
        }
        #endregion

        #region OnPlayerDeleted
        /// <summary>
        /// Sends the account's FacebookID, access token and the FacebookID of every selected player
        /// in one request. Nothing local changes until the reply arrives without error. A
        /// connection error gives a generic message, and any other error passes the server's Error
        /// text to the callback.
        /// </summary>
        void OnPlayerDeleted(PlayerInfo[] players, System.Action<bool, string> callback)
        {
            // Send To Server
            NetManager.Login2Msg.DeleteFriends(new BrainPacket.ToServer.Login2.DeleteFriends(
                CoreManager.Inst.FacebookMGR.Account.FacebookID,
                CoreManager.Inst.FacebookMGR.Account.AccessToken,
                players.Select(x => x.FacebookID).ToArray()), (deleteFriend) =>
                {
                    if (deleteFriend.HasError())
                    {
                        if (deleteFriend.HasConnectionError())
                        {
                            callback(false, "未知錯誤");
                        }
                        else
                        {
                            callback(false, deleteFriend.Error);
                        }
                        return;
                    }

                    // Remove from memory
                    for (int i = 0; i < players.Length; i++)
                    {
                        // Each deleted player leaves the account's Friends, keyed by FacebookID,
                        // and this controller's list, matched by PlayerInfo reference.
                        CoreManager.Inst.FacebookMGR.Account.Friends.Remove(players[i].FacebookID);
                        this.playerInfos.Remove(players[i]);
                    }
                    // Marks the stored friend list for update under the account name once all
                    // removals are done, before the success callback.
                    CoreManager.Inst.PlayerPrefsMGR.FriendListChineseVersion.SetUpdateFriendList(CoreManager.Inst.FacebookMGR.Account.Name);
                    callback(true, "朋友成功刪除"); // onDelete Callback
                });
        }
        #endregion Events: OnPlayerDeleted

        #region Events: Send Server OnClick_FriendAdd
        /// <summary>
        /// Plays the click sound, then rejects the request locally if the name equals the account's
        /// own name or any friend's Name, using exact string comparison. Only then does it ask the
        /// server.
        /// </summary>
        public void Click_AddFriend(string name, System.Action<bool, string> callback)
        {
            CoreManager.Inst.SoundMGR.PlaySound(CoreManager.Inst.SoundMGR.Prefabs_Click.Click);

            if (name == CoreManager.Inst.FacebookMGR.Account.Name) // The player tried to add themselves
            {
                callback(false, "那是你自己的名字");
                return;
            }

            foreach (var item in CoreManager.Inst.FacebookMGR.Account.Friends)
            {
                if (item.Value.Name == name)
                {
                    callback(false, "你已經是朋友與用戶"); // The person is already a friend.
                    return;
                }
            }

            // Send To Server
            NetManager.Login2Msg.AddFriend(new BrainPacket.ToServer.Login2.AddFriend(
                CoreManager.Inst.FacebookMGR.Account.FacebookID,
                CoreManager.Inst.FacebookMGR.Account.AccessToken, 
                name), 
                (addFriend) =>
            {
                // Any error is logged with its code and text, and the view gets only a generic
                // message.
                if (addFriend.HasError())
                {
                    MyDebug.LogError("ErrorCode: " + addFriend.ErrorCode + "\nMsg: " + addFriend.Error);
                    callback(false, "未知錯誤");
                    return;
                }

                // A NoExist reply means no account has that name, so nothing is added.
                if (addFriend.CallbackType == BrainPacket.ToClient.Login2.AddFriend._CallbackType.NoExist)
                {
                    callback(false, "用戶不存在");
                    return;
                }

                // proceed with adding to friend list if this part is the case. the person exist in the system.
                // should have returned friendID by now 
                CoreManager.Inst.FacebookMGR.Account.Friends.Add(addFriend.FriendID, new BrainPacket.ValueTypes.Friend(name, addFriend.FriendID.ToString()));
                CoreManager.Inst.PlayerPrefsMGR.FriendListChineseVersion.SetUpdateFriendList(CoreManager.Inst.FacebookMGR.Account.Name);
                // The new entry reaches three places: Friends under FriendID, the stored-list
                // update mark, and this list with the default portrait.
                playerInfos.Add(new PlayerInfo(addFriend.FriendID, name, Sprite_DefaultPortrait));

				callback(true, "好友添加成功"); // Successful in adding the friend to the database and memory.
            });
        }
        #endregion

        #region Click_Back
        /// <summary>
        /// Both branches remove the view to the right over 0.5 and open the next controller from
        /// the left with the same top panel. Only the target controller depends on cameFromMenu.
        /// </summary>
        void Click_Back()
        {
            CoreManager.Inst.SoundMGR.PlaySound(CoreManager.Inst.SoundMGR.Prefabs_Click.Click);
            if (cameFromMenu)
            {
                view_PlayerAbout2.Destruct(Direction.Right, 0.5f);
                UIMGR.SetCreateNewController<Menu>(PrefabControls.Menu)
                        .Construct(Direction.Left, view_TopPanel);
            }
            else
            {
                view_PlayerAbout2.Destruct(Direction.Right, 0.5f);
                UIMGR.SetCreateNewController<Home>(PrefabControls.Home)
                        .Construct(Direction.Left, view_TopPanel);
            }
        }
        #endregion
    }
}
