// The main scene, as Unity loads it at the start: the root Canvas with UIManager's folders, the EventSystem,
// and the CoreManager object with its ten managers, their prefabs and settings. CoreManager.Start runs on the first frame.
using System;
using System.Collections.Generic;
using System.Reflection;
using BrainPacket.Mid;
using DralaTix.Core;
using DralaTix.Core.uiManager;
using DralaTix.GameMisc;
using DralaTix.Prefab;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
    public static class MainScene
    {
        // SecurityManager's inspector salt (the hash of each rankscore in PlayerPrefs mixes it in).
        public const string Salt = "dralatix-salt";
        /// <summary>
        /// Height, in canvas units, of the ad strip that rises from the bottom edge.
        /// </summary>
        public const float AdPanelHeight = 150f;

        public static CoreManager Build(bool showAds = false, bool isChineseVersion = false)
        {
            // Game scenes are registered before any object is built.
            GameScenes.RegisterAll();

            // The root Canvas is the parent of every UI folder. Later siblings draw over earlier
            // ones, so the build order below is the stacking order: background, UI area, ad panel,
            // loading screen.
            RectTransform canvas = StandIn.Create<Canvas>("Canvas").GetComponent<RectTransform>();
            RectTransform background = Folder(canvas, "Background");
            Kit.Stretch(Kit.Child<Image>(background, "Image").transform);
            // Image_Tint is stretched over Image and, built after it, draws on top.
            Kit.Stretch(Kit.Child<Image>(background, "Image_Tint").transform);
            RectTransform uiArea = Folder(canvas, "Folder_UIArea");
            RectTransform mid = Folder(uiArea, "Folder_Mid");
            // TopPanel is built after Mid, so it draws above the middle content.
            RectTransform topPanel = Folder(uiArea, "Folder_TopPanel");
            // The ad panel spans the holder's bottom edge at full width with its pivot at the
            // bottom centre, so the sizeDelta height makes a 150-unit strip rising from the
            // bottom.
            RectTransform adPanel = Kit.Child<RectTransform>(Folder(canvas, "AdPanelHolder"), "Folder_AdPanel", a =>
            {
                a.anchorMin = Vector2.zero;
                a.anchorMax = new Vector2(1f, 0f);
                a.pivot = new Vector2(0.5f, 0f);
                a.sizeDelta = new Vector2(0f, AdPanelHeight);
            });
            RectTransform banner = Kit.Stretch(Kit.Child<Image>(adPanel, "Banner").transform);
            LoadingScreen loading = Kit.Child<LoadingScreen>(canvas, "LoadingScreen", l =>
            {
                Kit.Stretch(l.transform);
                l.ShowHide = l.gameObject.AddComponent<ShowHide>();
                l.ShowHide.Animator = l.gameObject.AddComponent<Animator>();
            });
            // The loading screen starts hidden; UIManager receives it as its LoadingScreen.
            loading.gameObject.SetActive(false);
            EventSystem eventSystem = StandIn.Create<EventSystem>("EventSystem");

            // The CoreManager is a root object (null parent), separate from the Canvas, and each
            // manager below is one of its children.
            return StandIn.Create<CoreManager>("CoreManager", null, core =>
            {
                core.IsStartedFromMainScene = true;
                core.ShallLog = true;
                core.ShowAds = showAds;
                core.IsChineseVersion = isChineseVersion;
                core.ExitIfHacker = false;
                Transform t = core.transform;
                // PlayerPrefsManager is created first because the SoundManager and
                // RateStoreManager wiring reads core.PlayerPrefsMGR. If it were created after
                // them, they would get null.
                core.PlayerPrefsMGR = Kit.Child<PlayerPrefsManager>(t, "PlayerPrefsManager");
                core.GameStatMGR = Kit.Child<GameStatManager>(t, "GameStatManager", m => m.CoreMGR = core);
                core.FacebookMGR = Kit.Child<FacebookManager>(t, "FacebookManager", m => m.CoreMGR = core);
                core.NetMGR = Kit.Child<NetManager>(t, "NetManager");
                core.MiscMGR = Kit.Child<MiscManager>(t, "MiscManager");
                core.SecurityMGR = Kit.Child<SecurityManager>(t, "SecurityManager", m =>
                {
                    m.SaltToken = Salt;
                    // The hashed text: rankscore, game, id, salt (SecurityManager's Add*ToBuffer, in that order).
                    m.SetHashingEvent.AddListener(m.AddScoreToBuffer);
                    m.SetHashingEvent.AddListener(m.AddGameEnumToBuffer);
                    m.SetHashingEvent.AddListener(m.AddIDToBuffer);
                    m.SetHashingEvent.AddListener(m.AddSaltToBuffer);
                });
                core.SoundMGR = Kit.Child<SoundManager>(t, "SoundManager", m =>
                {
                    m.PPMGR = core.PlayerPrefsMGR;
                    // Every public field of the four sound groups gets its own sound prefab, named
                    // Sound_ plus the field name, with an AudioSource holding an empty AudioClip.
                    // A field whose type cannot hold a GameObject makes SetValue throw.
                    foreach (object group in new object[] { m.Prefabs_Core, m.Prefabs_Other, m.Prefabs_Spell, m.Prefabs_Click })
                    {
                        foreach (FieldInfo f in group.GetType().GetFields())
                        {
                            f.SetValue(group, Kit.Go<AudioDestroyer>("Sound_" + f.Name, a => (a.AudioSource = a.gameObject.AddComponent<AudioSource>()).clip = new AudioClip()));
                        }
                    }
                });
                core.RateStoreMGR = Kit.Child<RateStoreManager>(t, "RateStoreManager", m =>
                {
                    m.PlayerPrefsMGR = core.PlayerPrefsMGR;
                    m.Prefab_PromptBox = Kit.Go<RatePromptBox>("RatePromptBox");
                    // The build is marked with the GooglePlay store value. The loop still adds one
                    // StoreURL for every store value, each path using the lower-cased store name.
                    m.StoreEnumBuildVersion = RateStoreManager._StoreEnum.GooglePlay;
                    foreach (RateStoreManager._StoreEnum store in Enum.GetValues(typeof(RateStoreManager._StoreEnum)))
                    {
                        m.StoreURLs.Add(new RateStoreManager.StoreURL { StoreEnum = store, URL = "https://store.example/" + store.ToString().ToLower() + "/dralatix" });
                    }
                });
                // UIManager receives the canvas, folders, EventSystem and loading screen built
                // above. It also gets one sprite for each GameCategory and each GameEnum, named
                // after its enum value.
                core.UIMGR = Kit.Child<UIManager>(t, "UIManager", m =>
                {
                    m.CoreMGR = core;
                    m.RectT_Canvas = canvas;
                    m.Folder_TopPanel = topPanel;
                    m.Folder_Mid = mid;
                    m.Folder_AdPanel = adPanel;
                    m.Folder_UIArea = uiArea;
                    m.Background = background;
                    m.Banner = banner;
                    m.EventSystem = eventSystem;
                    m.LoadingScreen = loading;
                    m.Prefabs_Controllers = Screens.Controllers();
                    m.Prefabs_Misc.TopPanel = Screens.TopPanel();
                    m.GameCatSprites = new List<GameCatSprite>();
                    foreach (GameCategory cat in Enum.GetValues(typeof(GameCategory)))
                    {
                        m.GameCatSprites.Add(new GameCatSprite { GameCategory = cat, Sprite = Sprite(cat.ToString()) });
                    }
                    m.GameItemInfos = new List<GameItemInfo>();
                    foreach (GameEnum game in Enum.GetValues(typeof(GameEnum)))
                    {
                        m.GameItemInfos.Add(new GameItemInfo { GameEnum = game, Sprite = Sprite(game.ToString()) });
                    }
                });
                // AdsManager is built after UIManager so that core.UIMGR is already set when it is
                // read here; BigAdIntervalMinutes is 3.
                core.AdsMGR = Kit.Child<AdsManager>(t, "AdsManager", m =>
                {
                    m.UIMGR = core.UIMGR;
                    m.BigAdIntervalMinutes = 3f;
                });
            });
        }

        private static RectTransform Folder(Transform parent, string name)
        {
            // A folder is an empty RectTransform stretched over its parent.
            return Kit.Stretch(Kit.Child<RectTransform>(parent, name));
        }

        private static Sprite Sprite(string name)
        {
            // The type is written as UnityEngine.Sprite because this class's Sprite method hides
            // the type name here. The sprite is a 1×1 texture with a centred pivot, named after
            // `name`.
            Sprite s = UnityEngine.Sprite.Create(new Texture2D(1, 1), new Rect(0f, 0f, 1f, 1f), new Vector2(0.5f, 0.5f));
            s.name = name;
            return s;
        }
    }
}
