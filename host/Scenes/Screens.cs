// The main scene's prefabs: the twelve screen controllers with their view prefabs, the TopPanel and its top-right buttons.
// Scene buttons call the views' Click_* methods, as their inspector OnClick entries do.
using System;
using System.Collections.Generic;
using BrainPacket.Mid;
using DralaTix.Core.uiManager;
using DralaTix.Misc;
using DralaTix.Prefab;
using DralaTix.Prefab.graph;
using DralaTix.Prefab.minMaxSlider;
using DralaTix.Prefab.multiPlayerSelector;
using DralaTix.Prefab.playerSelector;
using DralaTix.UI.Controller.gamePage;
using DralaTix.UI.View.gameList;
using DralaTix.UI.View.gameOver;
using DralaTix.UI.View.topPanel;
using UnityEngine;
using UnityEngine.UI;
using C = DralaTix.UI.Controller;
using V = DralaTix.UI.View;

namespace Host
{
    /// <summary>
    /// Static builders for the scene's prefab tree. Controllers pairs each screen controller with
    /// the view its helper below fills in, and TopPanel builds the panel with its four top-right
    /// buttons. The helpers set nested fields of each view, hook its buttons and toggles to the
    /// view's own handlers, and switch off the parts that start hidden.
    /// </summary>
    public static class Screens
    {
        /// <summary>
        /// Returns one Prefabs_Controllers with every screen property set. Each lambda fills the
        /// controller's view field from a helper, or from a bare Kit.Go call when the view has
        /// nothing nested. A new screen needs a property here and, if its view has parts, a helper
        /// below.
        /// </summary>
        public static Prefabs_Controllers Controllers()
        {
            return new Prefabs_Controllers
            {
                Login = Kit.Go<C.Login>("Login", c => c.Prefab_View_Login = Kit.Go<V.Login>("View_Login")),
                Login2 = Kit.Go<C.Login2>("Login2", c => c.Prefab_Login2 = Login2View()),
                Home = Kit.Go<C.Home>("Home", c => c.Prefab_View_Home = HomeView()),
                Menu = Kit.Go<C.Menu>("Menu", c => c.Prefab_View_Home = MenuView()),
                GameList = Kit.Go<C.GameList>("GameList", c => c.Prefab_View_GameList = GameListView()),
                GamePage = Kit.Go<C.GamePage>("GamePage", c => { c.Prefab_View_GameOver = GamePageView(); c.GameDescriptions = Descriptions(); }),
                GameOver = Kit.Go<C.GameOver>("GameOver", c => c.Prefab_View_GameOver = GameOverView()),
                Pause = Kit.Go<C.Pause>("Pause", c => c.Prefab_View_Home = PauseView()),
                GameStatistics = Kit.Go<C.GameStatistics>("GameStatistics", c => c.Prefab_View_GameStatistics = GameStatisticsView()),
                CategoryStatistics = Kit.Go<C.CategoryStatistics>("CategoryStatistics", c => c.Prefab_View_CategoryStatistics = CategoryStatisticsView()),
                PlayerAbout = Kit.Go<C.PlayerAbout>("PlayerAbout", c => c.Prefab_View_PlayerAbout = Kit.Go<V.PlayerAbout>("View_PlayerAbout")),
                PlayerAbout2 = Kit.Go<C.PlayerAbout2>("PlayerAbout2", c => c.Prefab_View_PlayerAbout2 = Kit.Go<V.PlayerAbout2>("View_PlayerAbout2",
                    v => v.Prefab_FriendItem = Kit.Go<PlayerItemSelect>("FriendItem", i => Clicks(i, i.Click_Button)))),
            };
        }

        /// <summary>
        /// Menu, Options and Friends are built with Button as the type. Profile is built as
        /// Button_Profile and gets its Button added in the lambda.
        /// </summary>
        public static GameObject TopPanel()
        {
            return Kit.Go<V.TopPanel>("TopPanel", t =>
            {
                t.PrefabTopRightButtons.Menu = Kit.Go<Button>("Button_Menu");
                t.PrefabTopRightButtons.Profile = Kit.Go<Button_Profile>("Button_Profile", p => p.gameObject.AddComponent<Button>());
                t.PrefabTopRightButtons.Options = Kit.Go<Button>("Button_Options");
                t.PrefabTopRightButtons.Friends = Kit.Go<Button>("Button_Friends");
            });
        }

        // GamePage's text per game: what the game trains, in English and Chinese.
        private static List<GameDescription> Descriptions()
        {
            // Builds one entry per GameEnum value, in Enum.GetValues order, which is ascending by
            // underlying value.
            List<GameDescription> list = new List<GameDescription>();
            foreach (GameEnum g in Enum.GetValues(typeof(GameEnum)))
            {
                GameCategory cat = g.GetGameCategoryByGame();
                // Concatenating the enum values uses their member names. For example, a game Foo
                // in category Bar gives "Foo trains your Bar.". The Chinese text instead takes the
                // names from GetGameName and ChineseMisc.GetCategoryName.
                list.Add(new GameDescription { GameEnum = g, Description = g + " trains your " + cat + ".",
                    DescriptionChinese = g.GetGameName() + "訓練你的" + ChineseMisc.GetCategoryName(cat) + "。" });
            }
            return list;
        }

        private static GameObject Login2View()
        {
            // A single Item prefab is made here and handed to all three birthday drop-downs, so
            // their Prefab_Item fields share one object.
            GameObject item = Kit.Go<BrineRex.Prefab.dropDownScrollMenu.Item>("Item");
            return Kit.Go<V.Login2>("View_Login2", v =>
            {
                // Each level passes its own transform as the parent of the next. The nesting runs
                // view, then Box_CreateAccount, then BirthdayItem, then the year, month and day
                // menus, so this order cannot be changed.
                v.Box_CreateAccount = Kit.Child<V.login2.Box_CreateAccount>(v.transform, "Box_CreateAccount", b =>
                    b.BirthdayItem = Kit.Child<V.login2.BirthdayItem>(b.transform, "BirthdayItem", d =>
                    {
                        d.YearItem = Dropdown(d.transform, "YearItem", item);
                        d.MonthItem = Dropdown(d.transform, "MonthItem", item);
                        d.DayItem = Dropdown(d.transform, "DayItem", item);
                    }));
            });
        }

        /// <summary>
        /// Sets up one scroll drop-down under parent, with ItemHeight 80 and DefaultItemString
        /// "--". It adds a Button to the menu's own object whose click calls Click_MainButton.
        /// </summary>
        private static BrineRex.Prefab.DropDownScrollMenu Dropdown(Transform parent, string name, GameObject item)
        {
            return Kit.Child<BrineRex.Prefab.DropDownScrollMenu>(parent, name, m =>
            {
                m.Prefab_Item = item;
                m.ItemHeight = 80;
                m.DefaultItemString = "--";
                // This uses AddComponent directly rather than Clicks, so a new Button is added
                // even if the object already has one.
                m.gameObject.AddComponent<Button>().onClick.AddListener(m.Click_MainButton);
            });
        }

        private static GameObject HomeView()
        {
            return Kit.Go<V.Home>("View_Home", v =>
            {
                // Button_Answer must be assigned before Clicks runs on it, because Clicks adds its
                // listener to that stored Button.
                v.NewsOfTheDay = Kit.Child<V.home.NewsOfTheDay>(v.transform, "NewsOfTheDay", n => { n.Button_Answer = Kit.Child<Button>(n.transform, "Button_Answer"); Clicks(n.Button_Answer, n.Click_AnswerButton); });
                v.LoadingScreen = Kit.Child<LoadingScreen>(v.transform, "LoadingScreen");
                // The panel is hidden only after its fields and listener are set, so it starts
                // inactive but fully wired.
                v.NewsOfTheDay.gameObject.SetActive(false);
            });
        }

        private static GameObject MenuView()
        {
            return Kit.Go<V.Menu>("View_Menu", v =>
            {
                // Folder_Normal is assigned first because the four buttons and both toggles are
                // looked up under it. Folder_Credits sits beside it under the view and starts
                // hidden.
                v.Folder_Normal = Kit.Child<RectTransform>(v.transform, "Folder_Normal");
                v.Button_Profile = Clicks(Kit.Child<Button>(v.Folder_Normal, "Button_Profile"), v.Click_Profile);
                v.Button_RateGame = Clicks(Kit.Child<Button>(v.Folder_Normal, "Button_RateGame"), v.Click_RateGame);
                v.Button_Credits = Clicks(Kit.Child<Button>(v.Folder_Normal, "Button_Credits"), v.Click_Credits);
                v.Button_InviteFriends = Clicks(Kit.Child<Button>(v.Folder_Normal, "Button_InviteFriends"), v.Click_InviteFriends);
                // Toggles pass their new bool to the view through onValueChanged. Clicks only
                // wires a Button's onClick, so it is not used for them.
                v.Toggle_Sound = Kit.Child<Toggle>(v.Folder_Normal, "Toggle_Sound", t => t.onValueChanged.AddListener(v.Click_Sound));
                v.Toggle_Vibrate = Kit.Child<Toggle>(v.Folder_Normal, "Toggle_Vibrate", t => t.onValueChanged.AddListener(v.Click_Vibrate));
                v.Folder_Credits = Kit.Child<RectTransform>(v.transform, "Folder_Credits");
                v.Folder_Credits.gameObject.SetActive(false);
            });
        }

        private static GameObject PauseView()
        {
            return Kit.Go<V.Pause>("View_Pause", v =>
            {
                // These three buttons are wired but not stored on the view; of this view's
                // controls, only the two toggles are kept in fields.
                Clicks(Kit.Child<Button>(v.transform, "Button_Resume"), v.Click_Resume);
                Clicks(Kit.Child<Button>(v.transform, "Button_Restart"), v.Click_Restart);
                Clicks(Kit.Child<Button>(v.transform, "Button_Exit"), v.Click_Exit);
                v.Toggle_Sound = Kit.Child<Toggle>(v.transform, "Toggle_Sound", t => t.onValueChanged.AddListener(v.Click_ToggleSound));
                v.Toggle_Vibrate = Kit.Child<Toggle>(v.transform, "Toggle_Vibrate", t => t.onValueChanged.AddListener(v.Click_ToggleVibrate));
            });
        }

        private static GameObject GameListView()
        {
            return Kit.Go<V.GameList>("View_GameList", v =>
            {
                v.ItemHeight = 300;
                v.Color_BG = new Color(0.2f, 0.4f, 0.8f);
                // Clicks returns the Button it was given, so i.Button is assigned inside the call
                // and also gets the item's Click listener.
                v.Prefab_GameItem = Kit.Go<GameItem>("GameItem", i => Clicks(i.Button = Kit.Child<Button>(i.transform, "Button"), i.Click));
                // Folder_Mid must exist before ScrollRect, and ScrollRect before GameItemFolder,
                // since each is looked up under the one before. The GridLayoutGroup goes on
                // GameItemFolder.
                v.Folder_Mid = Kit.Stretch(Kit.Child<RectTransform>(v.transform, "Folder_Mid"));
                v.ScrollRect = Kit.Child<ScrollRect>(v.Folder_Mid, "ScrollRect");
                v.GameItemFolder = Kit.Child<RectTransform>(v.ScrollRect.transform, "GameItemFolder");
                v.GridLayoutGroup = v.GameItemFolder.gameObject.AddComponent<GridLayoutGroup>();
                v.SearchPanel = Kit.Child<SearchPanel>(v.transform, "SearchPanel", p =>
                {
                    p.Color_Disabled = new Color(0.5f, 0.5f, 0.5f);
                    // One filter item per GameCategory value, named after the member, for example
                    // SearchFilterItem_Bar. In C# 5 and later, each foreach iteration has its own
                    // cat, so every item keeps its own category even if the lambda runs later.
                    foreach (GameCategory cat in Enum.GetValues(typeof(GameCategory)))
                    {
                        p.SearchFilterItems.Add(Kit.Child<SearchFilterItem>(p.transform, "SearchFilterItem_" + cat, i =>
                        {
                            i.GameCategory = cat;
                            Clicks(i.gameObject.AddComponent<Button>(), i.Click_Button);
                        }));
                    }
                });
            });
        }

        private static GameObject GamePageView()
        {
            return Kit.Go<V.GamePage>("View_GamePage", v =>
            {
                v.History = Kit.Child<V.gamePage.History>(v.transform, "History", h =>
                {
                    // The Bar prefab is built with Kit.Go rather than under the History's
                    // transform. BarSpace is 4, and exactly two marks, Mark0 and Mark1, are
                    // stored.
                    h.Prefab_Bar = Kit.Go<V.gamePage.history.Bar>("Bar");
                    h.BarSpace = 4;
                    h.Marks = new[] { Kit.Child<V.gamePage.history.Mark>(h.transform, "Mark0"), Kit.Child<V.gamePage.history.Mark>(h.transform, "Mark1") };
                });
                // Reuses the public Bar helper. Image_Error is not assigned in this method; it is
                // read from the PercentileRankBar component and switched off.
                v.PercentileRankBar = Kit.Child<V.gamePage.PercentileRankBar>(v.transform, "PercentileRankBar", p => p.Bar = Bar(p.transform, "Bar"));
                v.PercentileRankBar.Image_Error.gameObject.SetActive(false);
            });
        }

        /// <summary>
        /// Public, so other builders can use it. Returns the Bar under parent, with its Fill child
        /// passed through Kit.Stretch. GamePage's percentile bar and every category item use it.
        /// </summary>
        public static Bar Bar(Transform parent, string name)
        {
            return Kit.Child<Bar>(parent, name, b => b.Fill = Kit.Stretch(Kit.Child<RectTransform>(b.transform, "Fill")));
        }

        private static GameObject GameOverView()
        {
            return Kit.Go<V.GameOver>("View_GameOver", v =>
            {
                // Both buttons have enabled set to false and get no listeners here, so they do not
                // react to clicks until other code enables them.
                v.Button_Reset = Kit.Child<Button>(v.transform, "Button_Reset", b => b.enabled = false);
                v.Button_Continue = Kit.Child<Button>(v.transform, "Button_Continue", b => b.enabled = false);
                v.TextPopupList = Kit.Child<TextPopupList>(v.transform, "TextPopupList", l =>
                {
                    l.TextStayTime = 1.5f;
                    l.Prefab_TextObject = Kit.Go<DralaTix.Prefab.textPopupList.TextPopupObject>("TextObject");
                });
                v.HighscorePanel = Kit.Child<HighscorePanel>(v.transform, "HighscorePanel", p =>
                {
                    // Exactly five rows, each pairing Text_Score{i} with Text_Ago{i}, from
                    // Text_Score0 to Text_Score4. The array length and the loop bound must change
                    // together.
                    p.HighscoreItems = new HighscorePanel.HighscoreItem[5];
                    for (int i = 0; i < 5; i++)
                    {
                        p.HighscoreItems[i] = new HighscorePanel.HighscoreItem
                        {
                            Text_Score = Kit.Child<TMPro.TextMeshProUGUI>(p.transform, "Text_Score" + i),
                            Text_Ago = Kit.Child<TMPro.TextMeshProUGUI>(p.transform, "Text_Ago" + i),
                        };
                    }
                });
                v.RankThing = Kit.Child<RankThing>(v.transform, "RankThing", r =>
                {
                    r.Color_Increase = Color.green;
                    r.Color_Decrease = Color.red;
                    r.Color_None = Color.white;
                });
                // These four objects are read from RankThing, not assigned here. All are switched
                // off, so the rank area starts without loading icons or error text.
                foreach (GameObject hidden in new[] { v.RankThing.LoadingIcon_Both, v.RankThing.LoadingIcon_Placement, v.RankThing.Text_Error_Both.gameObject, v.RankThing.Text_Error_Placement.gameObject })
                {
                    hidden.SetActive(false);
                }
            });
        }

        private static GameObject GameStatisticsView()
        {
            return Kit.Go<V.GameStatistics>("View_GameStatistics", v =>
            {
                v.MultiPlayerSelector = Kit.Child<MultiPlayerSelector>(v.transform, "MultiPlayerSelector", s =>
                {
                    // Up to five players can be selected, with items 150 high and eight per page.
                    s.MaxSelectionCount = 5;
                    s.ItemHeight = 150;
                    s.ItemCountPerPage = 8;
                    s.Ref.Prefab_FriendItem = Kit.Go<PlayerItemSelect>("FriendItem", i => Clicks(i, i.Click_Button));
                    Clicks(Kit.Child<Button>(s.transform, "Button_Done"), s.Click_Cancel);
                });
                v.FilterScreen = Kit.Child<V.gameStatistics.FilterScreen>(v.transform, "FilterScreen", f =>
                {
                    f.Color_Focused = Color.white;
                    f.Color_Unfocused = new Color(0.5f, 0.5f, 0.5f);
                    f.MinMaxSlider_AgeGroup = Kit.Child<MinMaxSlider>(f.transform, "MinMaxSlider_AgeGroup", m =>
                    {
                        // All three handles point back at the same slider, and each learns its
                        // role from _HandleEnum.
                        m.MidHandle = Handle(m, "MidHandle", MinMaxSlider._HandleEnum.Mid);
                        m.LeftHandle = Handle(m, "LeftHandle", MinMaxSlider._HandleEnum.Left);
                        m.RightHandle = Handle(m, "RightHandle", MinMaxSlider._HandleEnum.Right);
                    });
                    Clicks(Kit.Child<Button>(f.transform, "Button_GraphType"), f.Click_GraphType);
                    Clicks(Kit.Child<Button>(f.transform, "Button_Done"), f.Click_Done);
                });
                // Both graph prefabs call Graph with their own transform, so each gets its own
                // Graph child. Graph_Median also gets one MaterialItem per Gender value, each with
                // its own new dot and line materials.
                v.GraphPrefabs.Rankscore = Kit.Go<Graph_PluginA>("Graph_Rankscore", g => g.Graph = Graph(g.transform));
                v.GraphPrefabs.Median = Kit.Go<Graph_Median>("Graph_Median", g =>
                {
                    g.Graph = Graph(g.transform);
                    foreach (Gender gender in Enum.GetValues(typeof(Gender)))
                    {
                        g.MaterialItems.Add(new Graph_Median.MaterialItem { Gender = gender, Mat_Dot = new Material(), Mat_Line = new Material() });
                    }
                });
            });
        }

        /// <summary>
        /// Adds an AspectRatioFitter with aspectRatio 0.5, which is width over height, so a handle
        /// 40 high is 20 wide. It also adds a Handle component that refers back to the slider and
        /// its role.
        /// </summary>
        private static Button Handle(MinMaxSlider slider, string name, MinMaxSlider._HandleEnum which)
        {
            return Kit.Child<Button>(slider.transform, name, b =>
            {
                b.gameObject.AddComponent<AspectRatioFitter>().aspectRatio = 0.5f;
                Handle h = b.gameObject.AddComponent<Handle>();
                h.MinMaxSlider = slider;
                h.HandleEnum = which;
            });
        }

        /// <summary>
        /// Sets MarkXPerPixel and MarkYPerPixel to 150 each. Gives the graph separate MarkX and
        /// MarkY prefabs and an InnerGraph child passed through Kit.Stretch.
        /// </summary>
        private static Graph Graph(Transform parent)
        {
            return Kit.Child<Graph>(parent, "Graph", g =>
            {
                Kit.Stretch(g.transform);
                g.MarkXPerPixel = 150;
                g.MarkYPerPixel = 150;
                g.Prefab_MarkX = Kit.Go<DralaTix.Prefab.graph.Mark>("MarkX");
                g.Prefab_MarkY = Kit.Go<DralaTix.Prefab.graph.Mark>("MarkY");
                g.InnerGraph = Kit.Child<InnerGraph>(g.transform, "InnerGraph", i => Kit.Stretch(i.transform));
            });
        }

        private static GameObject CategoryStatisticsView()
        {
            return Kit.Go<V.CategoryStatistics>("View_CategoryStatistics", v =>
            {
                // The literal 0 converts to any enum, so the overall item's category is whichever
                // GameCategory has the underlying value zero, named or not. If a member has that
                // value, it also gets its own item in the loop below.
                v.CategoryItem_Overall = CategoryItem(v.transform, "CategoryItem_Overall", 0);
                foreach (GameCategory cat in Enum.GetValues(typeof(GameCategory)))
                {
                    v.CategoryItems.Add(CategoryItem(v.transform, "CategoryItem_" + cat, cat));
                }
                v.FacebookFriendList = Kit.Child<PlayerSelector>(v.transform, "FacebookFriendList", s =>
                {
                    s.ItemHeight = 150;
                    s.ItemCountPerPage = 8;
                    // This selector uses PlayerItem with a Button_Cancel, while GameStatistics
                    // uses PlayerItemSelect. Both are wired the same way through the Component
                    // overload of Clicks.
                    s.Ref.Prefab_FriendItem = Kit.Go<PlayerItem>("FriendItem", i => Clicks(i, i.Click_Button));
                    Clicks(Kit.Child<Button>(s.transform, "Button_Cancel"), s.Click_Cancel);
                });
                // The assignment expression is typed Button, so the Button overload of Clicks is
                // chosen, and the field is set in the same statement.
                Clicks(v.Button_ChangePlayer = Kit.Child<Button>(v.transform, "Button_ChangePlayer"), v.Click_SeeFriendList);
                // The online, offline and error parts are each fetched once and switched off right
                // after, so the screen starts with none of them showing.
                v.FolderButton_Online = Kit.Child<RectTransform>(v.transform, "FolderButton_Online").gameObject;
                v.FolderButton_Online.SetActive(false);
                v.FolderButton_Offline = Kit.Child<TMPro.TextMeshProUGUI>(v.transform, "FolderButton_Offline");
                v.FolderButton_Offline.gameObject.SetActive(false);
                v.ShowHide_Error = Kit.Child<DralaTix.GameMisc.ShowHide>(v.transform, "ShowHide_Error");
                v.ShowHide_Error.gameObject.SetActive(false);
            });
        }

        /// <summary>
        /// Sets the item's category and builds its Bar child through the shared Bar helper.
        /// </summary>
        private static V.categoryStatistics.CategoryItem CategoryItem(Transform parent, string name, GameCategory cat)
        {
            return Kit.Child<V.categoryStatistics.CategoryItem>(parent, name, i => { i.GameCategory = cat; i.Bar = Bar(i.transform, "Bar"); });
        }

        // A scene button whose OnClick entry calls `click` (a method of an object in the same prefab, so copies call their own).
        private static Button Clicks(Button b, UnityEngine.Events.UnityAction click)
        {
            // AddListener appends to the listeners already there, so wiring the same button twice
            // makes one press run both handlers.
            b.onClick.AddListener(click);
            return b;
        }

        /// <summary>
        /// Any component not typed as Button comes here. It reuses the Button found by
        /// GetComponent, or adds one, then wires it through the Button overload.
        /// </summary>
        private static void Clicks(Component c, UnityEngine.Events.UnityAction click)
        {
            Clicks(c.GetComponent<Button>() ?? c.gameObject.AddComponent<Button>(), click);
        }
    }
}
