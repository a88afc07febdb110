/*
 * Drives the friend-delete and friend-add server calls outside the controller, using three fixed
 * PlayerInfo entries made in Awake. Its handlers have the same signatures as the controller's and
 * report English messages. Deletion follows the controller's steps. Adding sends a zero ID and a
 * literal token instead of the account's values, and on success updates the account's Friends and
 * the stored-list mark, but not this component's list.
 */
using UnityEngine;
using System.Collections.Generic;
using DralaTix.Prefab.playerSelector;
using System.Linq;
using DralaTix.Core;
using DralaTix.UI.Controller;
using System;

namespace DralaTix.UI.View.playerAbout2
{
    public class Debugger : MonoBehaviour
    {
        public PlayerAbout2 PlayerAbout2;

        List<PlayerInfo> playerInfos;
        public Sprite Sprite_DefaultPortrait;

        /// <summary>
        /// Entries get IDs 1, 2 and 3. Sprite_DefaultPortrait is a serialized field, so its
        /// inspector value is already set when Awake runs.
        /// </summary>
        void Awake()
        {
            playerInfos = new List<PlayerInfo>();
            playerInfos.Add(new PlayerInfo(1, "Grr", Sprite_DefaultPortrait));
            playerInfos.Add(new PlayerInfo(2, "Hmm", Sprite_DefaultPortrait));
            playerInfos.Add(new PlayerInfo(3, "Zed", Sprite_DefaultPortrait));
        }

        void Update()
        {
            // Each Space press rebuilds the same 62-character set of digits and ASCII letters as
            // the controller.
            if (Input.GetKeyDown(KeyCode.Space))
            {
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
            }
        }

        /// <summary>
        /// Unlike the controller, it gives one generic message for every error, including
        /// connection errors.
        /// </summary>
        void OnPlayerDeleted(PlayerInfo[] players, Action<bool, string> callback)
        {
            // Send To Server
            NetManager.Login2Msg.DeleteFriends(new BrainPacket.ToServer.Login2.DeleteFriends(
                CoreManager.Inst.FacebookMGR.Account.FacebookID,
                CoreManager.Inst.FacebookMGR.Account.AccessToken,
                players.Select(x => x.FacebookID).ToArray()), (deleteFriend) =>
                {
                    if (deleteFriend.HasError())
                    {
                        callback(false, "Unknown Error accured");
                        return;
                    }

                    // Remove from memory
                    for (int i = 0; i < players.Length; i++)
                    {
                        CoreManager.Inst.FacebookMGR.Account.Friends.Remove(players[i].FacebookID);
                        // Players leave Friends by FacebookID key and this list by reference.
                        playerInfos.Remove(players[i]);
                    }
                    CoreManager.Inst.PlayerPrefsMGR.FriendListChineseVersion.SetUpdateFriendList(CoreManager.Inst.FacebookMGR.Account.Name);
                    callback(true, "Friends deleted successfully"); // onDelete Callback
                });
        }

        /// <summary>
        /// Unlike the controller, it plays no click sound and does not check existing friends'
        /// names, so only the own-name check runs before the request.
        /// </summary>
        public void Click_AddFriend(string name, Action<bool, string> callback)
        {
            if (name == CoreManager.Inst.FacebookMGR.Account.Name) // The player tried to add themselves
            {
                callback(false, "Thats your own name");
                return;
            }

            // Send To Server
            NetManager.Login2Msg.AddFriend(new BrainPacket.ToServer.Login2.AddFriend(
                0, "myaccesstoken_dasdsd", //debug
                name), (addFriend) =>
            {
                if (addFriend.HasError())
                {
                    MyDebug.LogError("ErrorCode: " + addFriend.ErrorCode + "\nMsg: " + addFriend.Error);
                    callback(false, "Unknown Error");
                    return;
                }

                // NoExist means the server found no account with that name, so nothing is added.
                if (addFriend.CallbackType == BrainPacket.ToClient.Login2.AddFriend._CallbackType.NoExist)
                {
                    callback(false, "Account doesn't exist");
                    return;
                }

                // proceed with adding to friend list if this part is the case. the person exist in the system.
                // should have returned friendID by now
                CoreManager.Inst.FacebookMGR.Account.Friends.Add(addFriend.FriendID, new BrainPacket.ValueTypes.Friend(name, addFriend.FriendID.ToString()));
                // Marks the stored friend list for update under the account name after the new
                // friend is added to Friends.
                CoreManager.Inst.PlayerPrefsMGR.FriendListChineseVersion.SetUpdateFriendList(CoreManager.Inst.FacebookMGR.Account.Name);
                callback(true, "Friend added successfully"); // Successful in adding the friend to the database and memory.
            });
        }
    }
}
