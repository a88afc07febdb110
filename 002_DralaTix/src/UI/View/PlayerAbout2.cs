/*
 * A profile panel slides in from a given direction, shows name and age, and lists the friends in
 * playerInfos as selectable items. Adding a friend by account name and deleting the selected
 * friends are both handed to caller callbacks, which answer with a success flag and a message.
 * Both buttons stay disabled until that answer comes back. On success the list is rebuilt from
 * playerInfos, so the caller must change that same list before answering. Destruct disables the
 * buttons and destroys the panel once it has slid out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DralaTix.GameMisc;
using DralaTix.Misc;
using DralaTix.Prefab.multiPlayerSelector;
using DralaTix.Prefab.playerSelector;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace DralaTix.UI.View
{
    /// <summary>
    /// Profile of the Chinese version: name, age and the friend list, where friends are added by account name and selected ones deleted.
    /// </summary>
    public class PlayerAbout2 : MonoBehaviour
    {
        public RectTransform RectT;

        public TextMeshProUGUI Text_Name;
        public TextMeshProUGUI Text_Age;
        public TextMeshProUGUI Text_Message;

        public RectTransform Folder_Friends;
        public GameObject Prefab_FriendItem;
        public InputField InputField_AddFriend;
        public Button Button_AddFriend;
        public Button Button_DeleteFriends;

        /// <summary>
        /// The caller's list, held by reference; each item's Index points into it, so any change to
        /// the list needs UpdateFriendList to keep the two in step.
        /// </summary>
        private List<PlayerInfo> playerInfos;
        private List<PlayerItemSelect> friendItems = new List<PlayerItemSelect>();
        private Action<PlayerInfo[], Action<bool, string>> onPlayersDeleted;
        private Action<string, Action<bool, string>> click_AddFriend;

        public void Construct(Direction tweenFromDir, float tweenTime, string name, int age, HashSet<char> allowedChars,
            List<PlayerInfo> playerInfos, Action<PlayerInfo[], Action<bool, string>> onPlayersDeleted,
            Action<string, Action<bool, string>> click_AddFriend)
        {
            RectT.SetOuterParentPosition(tweenFromDir);
            RectT.Tween_MoveToMiddle(tweenTime);

            this.playerInfos = playerInfos;
            this.onPlayersDeleted = onPlayersDeleted;
            this.click_AddFriend = click_AddFriend;

            Text_Name.text = "名字: " + name;
            Text_Age.text = "年齡: " + age;
            Text_Message.text = string.Empty;

            // A character outside allowedChars maps to '\0', which the InputField drops instead of
            // inserting.
            InputField_AddFriend.onValidateInput = (text, charIndex, addedChar) => allowedChars.Contains(addedChar) ? addedChar : '\0';
            Button_AddFriend.onClick.AddListener(Click_AddFriend);
            Button_DeleteFriends.onClick.AddListener(Click_DeleteFriends);

            UpdateFriendList();
        }

        public void Destruct(Direction toDirection, float tweenTime)
        {
            SetButtonsInteractable(false);
            RectT.Tween_MoveToEdge(toDirection, tweenTime, LeanTweenType.easeOutQuad, () => Destroy(this.gameObject));
        }

        private void UpdateFriendList()
        {
            // Destroy takes effect at the end of the frame, so the old items are cleared from
            // friendItems at once but vanish from Folder_Friends a little later.
            foreach (PlayerItemSelect item in friendItems)
            {
                Destroy(item.gameObject);
            }
            friendItems.Clear();

            for (int i = 0; i < playerInfos.Count; i++)
            {
                PlayerItemSelect item = Prefab_FriendItem.InstantiateUI<PlayerItemSelect>(Folder_Friends);
                // The item's list position i becomes its Index, which Click_DeleteFriends maps
                // back to playerInfos; the item's click callback does nothing.
                item.Construct(playerInfos[i].Name, playerInfos[i].Portrait, i, (index) => { });
                friendItems.Add(item);
            }
        }

        private void Click_AddFriend()
        {
            // An empty name returns silently, with no message and no change to the buttons.
            if (InputField_AddFriend.text == string.Empty) return;

            SetButtonsInteractable(false);
            click_AddFriend(InputField_AddFriend.text, (success, message) =>
            {
                SetButtonsInteractable(true);
                Text_Message.text = message;
                if (success)
                {
                    InputField_AddFriend.text = string.Empty;
                    UpdateFriendList();
                }
            });
        }

        private void Click_DeleteFriends()
        {
            // Items 0 and 2 selected give the array { playerInfos[0], playerInfos[2] }.
            PlayerInfo[] selectedPlayers = friendItems.Where(item => item.IsSelected).Select(item => playerInfos[item.Index]).ToArray();
            // With nothing selected, no callback runs and the buttons stay enabled.
            if (selectedPlayers.Length == 0) return;

            SetButtonsInteractable(false);
            onPlayersDeleted(selectedPlayers, (success, message) =>
            {
                SetButtonsInteractable(true);
                Text_Message.text = message;
                if (success)
                {
                    UpdateFriendList();
                }
            });
        }

        private void SetButtonsInteractable(bool interactable)
        {
            Button_AddFriend.interactable = interactable;
            Button_DeleteFriends.interactable = interactable;
        }
    }
}
