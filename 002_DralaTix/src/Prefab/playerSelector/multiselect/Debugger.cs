/*
 * Test harness for MultiPlayerSelector. Start fills it with seven dummy players, two of them
 * preselected, and wires callbacks that log the result; pressing Space opens the selector.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DralaTix.Prefab.playerSelector;
using UnityEngine;

namespace DralaTix.Prefab.playerSelector.multiselect
{
    public class Debugger : MonoBehaviour
    {
        public MultiPlayerSelector FacebookMultiFriendSelector;

        void Start()
        {
            List<PlayerInfo> playerInfos = new List<PlayerInfo>();
            playerInfos.Add(new PlayerInfo(1, "Alpha", FacebookMultiFriendSelector.Ref.Sprite_DefaultPortrait));
            playerInfos.Add(new PlayerInfo(2, "Bravo", FacebookMultiFriendSelector.Ref.Sprite_DefaultPortrait));
            playerInfos.Add(new PlayerInfo(3, "Charlie", FacebookMultiFriendSelector.Ref.Sprite_DefaultPortrait));
            playerInfos.Add(new PlayerInfo(4, "Delta", FacebookMultiFriendSelector.Ref.Sprite_DefaultPortrait));
            playerInfos.Add(new PlayerInfo(5, "Echo", FacebookMultiFriendSelector.Ref.Sprite_DefaultPortrait));
            playerInfos.Add(new PlayerInfo(6, "Foxtrot", FacebookMultiFriendSelector.Ref.Sprite_DefaultPortrait));
            playerInfos.Add(new PlayerInfo(7, "Golf", FacebookMultiFriendSelector.Ref.Sprite_DefaultPortrait));

            HashSet<PlayerInfo> selectedPlayers = new HashSet<PlayerInfo>();
            // Preselects Bravo and Golf; whether their highlights show on the first page depends
            // on ItemCountPerPage.
            selectedPlayers.Add(playerInfos[1]);
            selectedPlayers.Add(playerInfos[6]);

            // MaxSelectionCount is not set here, so the cap comes from the component's serialized
            // value.
            FacebookMultiFriendSelector.Construct2(playerInfos, selectedPlayers,
                OnClickDone, LoadPlayerPortrait, GetPlayerPortrait);
        }

        void OnClickDone(PlayerInfo[] playerInfos)
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("PlayersSelected:\n");

            foreach (var item in playerInfos)
            {
                // Names are appended with no separator, so picking Bravo and Golf logs the header,
                // a newline, then "BravoGolf".
                builder.Append(item.Name);
            }

            MyDebug.Log(builder.ToString());
        }

        /// <summary>
        /// Nothing to load, since GetPlayerPortrait always returns the default sprite.
        /// </summary>
        void LoadPlayerPortrait(int index)
        {

        }

        Sprite GetPlayerPortrait(int index)
        {
            return FacebookMultiFriendSelector.Ref.Sprite_DefaultPortrait;
        }

        void Update()
        {
            if (Input.GetKeyDown(KeyCode.Space))
            {
                // The first press builds page 0 and highlights the preselected players on it;
                // later presses reopen the last page shown.
                FacebookMultiFriendSelector.Show();
            }
        }
    }
}
