/*
 * Runs the statistics screen for one game: it sets up the top panel, builds the statistics view
 * and feeds it graph data fetched from the server. Construct hands the view five private callbacks
 * and then draws the rankscore graph for the filter saved in player prefs. Later filter choices go
 * through Del_OnSelectNewFilter to either the rankscore or the median request. The friend list
 * built in Construct is shared by the portrait callbacks, and the watched Facebook IDs saved in
 * player prefs decide which friends get marker lines. Each network reply first checks IsDead,
 * which Click_Back sets before the view is destroyed, so replies that arrive after leaving are
 * dropped.
 */
using DralaTix.GameMisc;
using BrainPacket.ValueTypes;
using DralaTix.Misc;
using DralaTix.Prefab;
using DralaTix.Core;
using DralaTix.UI.View;
using UnityEngine;
using BrainPacket.Mid;
using System;
using System.Collections.Generic;
using BrainPacket.ToClient.Game;
using DralaTix.Prefab.playerSelector;
using System.Linq;
using DralaTix.Prefab.graph.pluginA;
using DralaTix.UI.Controller.gameStatistics;
using BrainPacket.ToClient;

namespace DralaTix.UI.Controller
{
    public class GameStatistics : BaseController
    {
        public GameObject Prefab_View_GameStatistics;

        [Disabled, SerializeField]
        TopPanel view_TopPanel;
        [Disabled, SerializeField]
        View.GameStatistics view_GameStatistics;

        [SerializeField]
        GameEnum gameEnum;

        /// <summary>
        /// Marker colours by slot: index 0 is the local player and index i+1 is the i-th watched
        /// friend, so the six entries cover the player plus five friends.
        /// </summary>
        public Color[] PlayerColors;
        [SerializeField]
        private List<PlayerInfo> friends;

        public void Construct(Direction fromDir, float tweenTime, GameEnum gameEnum, TopPanel topPanel)
        {
            this.gameEnum = gameEnum;
            this.view_TopPanel = topPanel;

            view_TopPanel.ClearTopRightButtons();
            view_TopPanel.SetButtonBackClickEvent(Click_Back);
            view_TopPanel.SetTitle(IsChinese ? (ChineseMisc.GetGameName(gameEnum) + "|統計") : (gameEnum + "|Statistics"));
            // Both handlers read view_GameStatistics, which is only assigned further down; this
            // works because they run on a later click, not here.
            view_TopPanel.AddTopRightButton(view_TopPanel.PrefabTopRightButtons.Options, () =>
            {
                SoundManager.Inst.PlaySound(SoundManager.Inst.Prefabs_Click.Click);
                view_GameStatistics.FilterScreen.Show();
            });
            view_TopPanel.AddTopRightButton(view_TopPanel.PrefabTopRightButtons.Friends, () => {
                SoundManager.Inst.PlaySound(SoundManager.Inst.Prefabs_Click.Click);
                view_GameStatistics.ShowFriendList();
            });
            if (!CoreManager.Inst.IsOnline)
            {
                // Index 1 is the Friends button, the second one added above. Offline there is no
                // friend list to choose from.
                view_TopPanel.Buttons_TopRight[1].interactable = false;
            }

            PlayerColors = new Color[6];
            PlayerColors[0] = Color.green;
            PlayerColors[1] = Color.red;
            PlayerColors[2] = Color.blue;
            PlayerColors[3] = Color.yellow;
            PlayerColors[4] = Color.cyan;
            PlayerColors[5] = new Color(1, 0, 1);

            friends = new List<PlayerInfo>();
            HashSet<PlayerInfo> selectedFriends = new HashSet<PlayerInfo>();
           
            // Friends are loaded only when online and the user_friends permission is granted;
            // otherwise both the list and the preselected set stay empty.
            if (CoreManager.Inst.IsOnline && CoreManager.Inst.FacebookMGR.Account.HasPermisson_user_friends)
            {
                foreach (var friend in CoreManager.Inst.FacebookMGR.Account.Friends)
                {
                    friends.Add(new PlayerInfo(friend.Value.ID, friend.Value.Name, CoreManager.Inst.UIMGR.Sprite_DefaultPortrait));
                }

                foreach (ulong fbID in CoreManager.Inst.PlayerPrefsMGR.FriendWatchStuff.GetFriendWatchFacebookIDs())
                {
                    // Saved watch IDs are matched to the friend list by Facebook ID, so those
                    // friends show as already selected in the view.
                    selectedFriends.Add(friends.Find(playerInfo => playerInfo.FacebookID == fbID));
                }
            }

            
            GenderAgeGroup genderAgeGroup = CoreManager.Inst.PlayerPrefsMGR.GameStatisticsFilterStuff.GenderAgeGroup;

            // The view has to exist before SetGraph_Rankscore, which calls ShowLoading on it at
            // once and CreateRankscoreGraph later.
            view_GameStatistics = Prefab_View_GameStatistics.InstantiateUI<View.GameStatistics>(UIMGR.Folder_Mid);
            view_GameStatistics.Construct(fromDir, tweenTime, friends, selectedFriends, Del_OnSelectPlayersDone, Del_LoadPlayerPortrait, Del_TryGetPlayerPortrait, genderAgeGroup, Del_OnSelectNewFilter);
            SetGraph_Rankscore(genderAgeGroup);

            UIMGR.SetBGColor(view_GameStatistics.Color_BG);
        }

        private void Click_Back()
        {
            CoreManager.Inst.SoundMGR.PlaySound(CoreManager.Inst.SoundMGR.Prefabs_Click.Click);

            // Set before the view is destroyed, so pending network callbacks return early instead
            // of drawing into it.
            IsDead = true;
            view_GameStatistics.Destruct(Direction.Right, 0.5f);
            UIMGR.SetCreateNewController<GamePage>(PrefabControls.GamePage).Construct(view_TopPanel, Direction.Left, 0.5f, gameEnum);
        }

        private void SetGraph_Rankscore(GenderAgeGroup genderAgeGroup)
        {
            // Re-enables the Friends button that SetGraph_Median turns off, but only when online.
            if (CoreManager.Inst.IsOnline)
                view_TopPanel.Buttons_TopRight[1].interactable = true;

            
            view_GameStatistics.ShowLoading(true);

            // The same array is used when the reply arrives, to pair PlayerScores[i] with
            // searchPlayers[i]. Scores are therefore taken in request order.
            ulong[] searchPlayers = CoreManager.Inst.IsOnline ? CoreManager.Inst.PlayerPrefsMGR.FriendWatchStuff.GetFriendWatchFacebookIDs() : new ulong[] { };
            
            NetManager.Game.GetRankscoreGraph(gameEnum, genderAgeGroup, searchPlayers, (gameEnum, rPacket) => {
                if (IsDead)
                    return;

                if (rPacket.HasError())
                {
                    MyDebug.LogError(rPacket.ToString());
                    // The error path draws only the message: all axis bounds are 0 and the value
                    // and marker arrays are null.
                    view_GameStatistics.CreateRankscoreGraph("Couldn't connect to server", 0, 0, 0, 0, null, null, genderAgeGroup);
                }
                else
                {
                    List<PlayerMarkLine> playerMarks = new List<PlayerMarkLine>();
                    // The local player is always the first mark and uses colour 0.
                    AddYourselfInPlayerInfoList(playerMarks);
                    
                    if (CoreManager.Inst.IsOnline)
                    {
                        for (int i = 0; i < rPacket.PlayerScores.Length; i++)
                        {
                            int rankscore = rPacket.PlayerScores[i].ValueA;
                            int score = rPacket.PlayerScores[i].ValueB;
                            ulong fbPlayerID = searchPlayers[i];
                            // Friends is keyed by Facebook ID, so the display name comes straight
                            // from the requested ID.
                            string name = CoreManager.Inst.FacebookMGR.Account.Friends[fbPlayerID].Name;
                            playerMarks.Add(new PlayerMarkLine(name, PlayerColors[i + 1], rankscore, score));
                        }
                    }

                    if (rPacket.Scores == null || rPacket.PlayerCount == null)
                    {
                        // Without distribution data, a flat line from (0,0) to (1000,0) is drawn
                        // on axes 0–1000 by 0–1, so the player marks still have a scale to sit on.
                        view_GameStatistics.CreateRankscoreGraph(string.Empty, 0, 1000, 0, 1, new Vector2[] { new Vector2(0, 0), new Vector2(1000, 0) }, playerMarks.ToArray(), genderAgeGroup);
                    }
                    else
                    {
                        List<Vector2> values = new List<Vector2>();
                        for (int i = 0; i < rPacket.PlayerCount.Length; i++)
                            values.Add(new Vector2(rPacket.Scores[i], rPacket.PlayerCount[i]));

                        // The axes span the data exactly. For example, points (800,3) and
                        // (1200,10) give minRS 800, maxRS 1200, minPC 3 and maxPC 10.
                        int minRS = (int)values.Select(item => item.x).Min();
                        int minPC = (int)values.Select(item => item.y).Min();
                        int maxRS = (int)values.Select(item => item.x).Max();
                        int maxPC = (int)values.Select(item => item.y).Max();

                        view_GameStatistics.CreateRankscoreGraph(string.Empty, minRS,  maxRS, minPC, maxPC, values.ToArray(), playerMarks.ToArray(), genderAgeGroup);
                    }
                }
            });
        }

        private void SetGraph_Median()
        {
            // Friend marks are not part of the median graph, so the Friends button is turned off
            // while it is shown.
            view_TopPanel.Buttons_TopRight[1].interactable = false;
            view_GameStatistics.ShowLoading(true);
            NetManager.Game.GetMedianGraph(gameEnum, (rPacket) =>
            {
                if (IsDead)
                    return;

                if (rPacket.HasError())
                {
                    view_GameStatistics.CreateMedianGraph( rPacket.ErrorCode.ToString(), null, -1);
                }
                else
                {
                    List<GetMedianGraph.Item> gridValues = new List<GetMedianGraph.Item>();

                    int playerMedianIndex = -1;


                    // Orders items by FromAge only. It returns -1 when A starts younger and 1
                    // otherwise, never 0.
                    int CompareGridValueSamePlayer(GetMedianGraph.Item itemA, GetMedianGraph.Item itemB)
                    {
                        if (itemA.GenderAgeGroup.FromAge < itemB.GenderAgeGroup.FromAge)
                        {
                            return -1;
                        }
                        return 1;
                    }

                    for (int i = 0; i < rPacket.Medians.Length; i++)
                    {
                        GetMedianGraph.Item value = rPacket.Medians[i];

                        // An entry counts as the player's own group only when FromAge, Gender and
                        // AgeGroupEnum all equal those of YourMedian.
                        if (rPacket.YourMedian.GenderAgeGroup.FromAge == value.GenderAgeGroup.FromAge &&
                        rPacket.YourMedian.GenderAgeGroup.Gender == value.GenderAgeGroup.Gender && 
                        rPacket.YourMedian.GenderAgeGroup.AgeGroupEnum == value.GenderAgeGroup.AgeGroupEnum)
                        {
                            // A second match logs an error and stops the loop, so any medians
                            // after it are not added.
                            if (playerMedianIndex != -1)
                            {
                                MyDebug.LogError("Player median is twice in values");
                                break;
                            }

                            playerMedianIndex = i;

                            GetMedianGraph.Item youItem = rPacket.YourMedian;
                            // The server's median for this entry is replaced by the local
                            // rankscore divided by 23 and truncated. For example, a rankscore of
                            // 2350 gives 102.
                            youItem.Median = (int)((double)CoreManager.Inst.GameStatMGR.GameStats[gameEnum].Rankscore / 23);

                            gridValues.Add(youItem);
                            continue;
                        }

                        // Keeps gridValues sorted by FromAge. For example, inserting FromAge 20
                        // into [13, 30] makes BinarySearch return ~1, so the item is inserted at
                        // 1, giving [13, 20, 30].
                        int index = gridValues.BinarySearch(value, Comparer<GetMedianGraph.Item>.Create(CompareGridValueSamePlayer));
                        if (index < 0)
                            index = ~index;
                        else
                            MyDebug.LogError("There are two medians values with same age group???");

                        gridValues.Insert(index, value);
                    }

                    List<Vector2> values = new List<Vector2>();
                    for (int i = 0; i < gridValues.Count; i++)
                    {
                        values.Add(new Vector2(gridValues[i].GenderAgeGroup.FromAge, gridValues[i].Median));
                    }

                    // Logs the server's own median for the player, multiplied back by the same
                    // factor of 23.
                    MyDebug.Log("GoalScore: " + (rPacket.YourMedian.Median * 23));

                    // playerMedianIndex stays -1 when no entry matched the player's group.
                    view_GameStatistics.CreateMedianGraph(string.Empty, gridValues.ToArray(), playerMedianIndex);
                }
            });
        }

        /// <summary>
        /// Saves the selection before the request, so later rankscore refreshes ask the server for
        /// the same friends. The callback gets either an error message and null, or an empty string
        /// and the marks.
        /// </summary>
        private void Del_OnSelectPlayersDone(PlayerInfo[] playerInfos, Action<string, PlayerMarkLine[]> callback)
        {
            ulong[] playerIDs = new ulong[playerInfos.Length];
            for (int i = 0; i < playerInfos.Length; i++)
            {
                playerIDs[i] = playerInfos[i].FacebookID;
            }

            //Save the new players in playerPrefs
            CoreManager.Inst.PlayerPrefsMGR.FriendWatchStuff.SetFriendWatchFacebookIDs(playerIDs);

            NetManager.Game.GetPlayerScores(gameEnum, playerIDs, (gameEnum, rPacket) => 
            {
                if (IsDead)
                    return;

                if (rPacket.HasError())
                {
                    MyDebug.LogError(rPacket.GetErrorString());
                    callback("Unknown Error", null);
                }
                else
                {
                    List<PlayerMarkLine> playerMarks = new List<PlayerMarkLine>();

                    AddYourselfInPlayerInfoList(playerMarks);

                    // PlayerScores[i] belongs to playerIDs[i], and friend i takes colour i+1 after
                    // the local player's colour 0.
                    for (int i = 0; i < rPacket.PlayerScores.Length; i++)
                    {
                        int rankscore = rPacket.PlayerScores[i].ValueA;
                        int score = rPacket.PlayerScores[i].ValueB;
                        string name = CoreManager.Inst.FacebookMGR.Account.Friends[playerIDs[i]].Name;
                        playerMarks.Add(new PlayerMarkLine(name, PlayerColors[i + 1], rankscore, score));
                    }

                    callback(string.Empty, playerMarks.ToArray());
                }
            });
        }

        private void Del_LoadPlayerPortrait(int index)
        {
            // The load is asynchronous. The friend's Portrait is replaced when the image arrives,
            // and until then it keeps the default portrait set in Construct.
            CoreManager.Inst.FacebookMGR.LoadFacebookProfileImage(friends[index].FacebookID, (fbID, sprite) => 
            {
                friends[index].Portrait = sprite;
            });
        }

        private Sprite Del_TryGetPlayerPortrait(int index)
        {
            // Returns whatever portrait is stored right now, so the view may get the default
            // sprite before the loaded one arrives.
            return friends[index].Portrait;
        }

        private void Del_OnSelectNewFilter(GraphType graphType, GenderAgeGroup genderAgeGroup)
        {
            // Saved even when the median graph is chosen, so Construct restores this filter on the
            // next visit.
            CoreManager.Inst.PlayerPrefsMGR.GameStatisticsFilterStuff.SetGenderAgeGroup(genderAgeGroup);

            if (graphType == GraphType.Rankscore)
            {
                SetGraph_Rankscore(genderAgeGroup);
            }
            else
            {
                // The median request takes no gender or age filter, so genderAgeGroup is not used
                // on this branch.
                SetGraph_Median();
            }
        }

        void AddYourselfInPlayerInfoList(List<PlayerMarkLine> playerMarkLines)
        {
            // Offline, the fixed label is used; online, the Facebook account name replaces it.
            string you = IsChinese ? "你" : "You";

            playerMarkLines.Add(
                new PlayerMarkLine(
                    !CoreManager.Inst.IsOnline ? you : CoreManager.Inst.FacebookMGR.Account.Name,
                    PlayerColors[0], 
                    (int)CoreManager.Inst.GameStatMGR.GameStats[gameEnum].Rankscore, 
                    CoreManager.Inst.GameStatMGR.GameStats[gameEnum].Highscore.Score));
        }
    }
}
