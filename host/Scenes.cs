/*
 * Builds each scene's object tree in code, because the game scripts expect scene roots to exist
 * when they start. Register maps every build index and name to a builder. A builder lays down a
 * camera, usually the per-scene managers and a canvas, then the components the scripts look up,
 * and fills their fields with created children, blank sprites, loaded data assets and buttons
 * wired to script methods by name. Sub-builders return the popups they make, so callers can link
 * popups to each other, and that makes their call order matter. Each top-level builder ends with
 * Finish, and Dev adds the dev tools to the map and level scenes.
 */
using System;
using System.Collections.Generic;
using ALLATRO.Sdk.Services.Ads;
using ALLATRO.Sdk.Services.Manager;
using ALLATRO.Sdk.Services.Payment;
using BoosterType = MasterChief.BoosterType;
using MasterChief;
using TMPro;
using UnityEngine;
using I2.MiniGames;
using UnityEngine.Headless;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using static Host.Build;

namespace Host
{
    /// <summary>
    /// The scene builders, by the build indices and names the game's code loads: each creates the
    /// root objects the scene's code looks for and wires what a job needs beyond a blank placeholder.
    /// </summary>
    public static class Scenes
    {
        /// <summary>A dev run (started on another scene): the map and the levels also hold the dev tools.</summary>
        public static bool Dev;

        /// <summary>Registers every scene with the engine.</summary>
        public static void Register()
        {
            // Each index must match the build index the game's code loads, because a scene is
            // reached by its number as well as its name.
            Engine.RegisterScene(0, "Splash", Splash);
            Engine.RegisterScene(1, "Loading", Loading);
            Engine.RegisterScene(2, "MainMenu", MainMenu);
            // No builder is registered for build index 3, so the list jumps from the main menu at
            // 2 to the level map at 4.
            Engine.RegisterScene(4, "LevelMap", LevelMap);
            Engine.RegisterScene(5, "GamePlay", GamePlay);
            Engine.RegisterScene(6, "LoadLevelSetting", LoadLevelSetting);
        }

        /// <summary>
        /// Every scene builder except the splash calls this first, so each scene has exactly one
        /// object tagged MainCamera.
        /// </summary>
        static void Camera()
        {
            GameObject go = Obj("Main Camera");
            // The MainCamera tag lets code that asks the engine for the main camera find this
            // object.
            go.tag = "MainCamera";
            // The camera sits at z = -10, looking toward +z, so objects at z = 0 (the grid, the
            // board pieces) are in front of it.
            go.transform.position = new Vector3(0f, 0f, -10f);
            UnityEngine.Camera cam = go.AddComponent<UnityEngine.Camera>();
            cam.orthographic = true;
            // In an orthographic Unity camera this is half the visible height in world units, so
            // the view is 12.8 units tall.
            cam.orthographicSize = 6.4f;
        }

        /// <summary>
        /// The canvas is made with UiObj, not Obj, so that it and its children are UI objects, and
        /// every popup and button in a scene hangs under it.
        /// </summary>
        static GameObject Canvas(string name = "Canvas")
        {
            GameObject go = UiObj(name);
            go.AddComponent<UnityEngine.Canvas>();
            return go;
        }

        /// <summary>The per-scene managers the code reaches as singletons that are not created on demand.</summary>
        static void Managers()
        {
            // This and MCNetworkManager are reached as singletons that nothing creates on demand,
            // so each scene that needs them builds them here before its scripts start.
            LoadingManager m = Obj("LoadingManager").AddComponent<LoadingManager>();
            // The panel is created inactive (the false argument), so it stays out of sight until
            // the loading manager turns it on.
            m.panel = UiObj("panel", m.transform, false);
            Obj("MCNetworkManager").AddComponent<MCNetworkManager>();
        }

        /// <summary>
        /// 0: the splash and the objects that live for the whole run and that nothing creates on its
        /// own: GameManager with its data assets, the SDK object with its ad service (started at
        /// launch), the payment managers, offline notifications and PurchaseManager with its
        /// unlimited-lives item.
        /// </summary>
        static void Splash()
        {
            // The splash builds the same per-scene managers as the other scenes, then adds the
            // objects that must live for the whole run.
            Camera();
            Managers();
            GameObject splash = Obj("Splash");
            // The splash script on this object drives what happens next, which presumably includes
            // moving on to the loading scene.
            splash.AddComponent<MiralioStudioSplashScript>();

            // GameManager gets its config and data assets from Resources here, so any asset
            // missing from Resources under these exact names leaves the matching field null.
            GameManager gm = Obj("GameManager").AddComponent<GameManager>();
            gm.gameConfig = Resources.Load<GameConfig>("GameConfig");
            gm.iapConfig = Resources.Load<IapConfig>("IapConfig");
            gm.enemyData = Resources.Load<EnemyDataCollection>("EnemyDataCollection");
            gm.textTutorial = Resources.Load<TextCollection>("TextCollection");
            // Art fills the loaded sprite asset with blank sprites before GameManager is given it,
            // so lookups by chip or block type find an entry.
            gm.SpriteCollection = Art(Resources.Load<SpriteColectiion>("SpriteColectiion"));
            // Exactly three blank sprites, turned into the array type the field holds.
            gm.tippingSprites = Blanks("tipping", 3).ToArray();

            // The ad manager, the SDK object and the Unity Ads controller share one object and
            // point at each other. The SDK's adsManager and the controller's back-reference are
            // both set to this same AdManager instance.
            AdManager ads = Obj("SdkManager").AddComponent<AdManager>();
            ads.gameObject.AddComponent<SdkManager>().adsManager = ads;
            ads.unityAds = ads.gameObject.AddComponent<UnityAdsController>();
            ads.unityAds.adsManager = ads;

            // The product list is built from the enum, not from store data: one product for every
            // ProductIdType value.
            PaymentManager payment = Obj("PaymentManager").AddComponent<PaymentManager>();
            payment.productList = new List<InAppProduct>();
            foreach (ProductIdType id in Enum.GetValues(typeof(ProductIdType)))
                payment.productList.Add(new InAppProduct { productId = id.ToString().ToLowerInvariant(), iosAppStoreId = id.ToString().ToLowerInvariant(), productType = ProductType.Consumable });
            // MCPaymentManager is a child of the PaymentManager object, so the two are created and
            // destroyed together.
            Child<MCPaymentManager>("MCPaymentManager", payment.transform);

            Obj("NotificationOffline").AddComponent<NotificationOffline>();
            // The unlimited-lives item comes from a prefab that this builder only hands over.
            Obj("PurchaseManager").AddComponent<PurchaseManager>().itemInfinityLive = Prefabs.InfinityLive;
            Finish();
        }

        /// <summary>The sprites the asset holds (blank art): previews per chip and block type, buttons, boosters.</summary>
        static SpriteColectiion Art(SpriteColectiion s)
        {
            // Fresh dictionaries replace whatever the loaded asset held, so every enum value maps
            // to a blank sprite. For example, a new ChipType value gets an entry on its next run
            // without any edit here.
            s.previewChipSprites = new Dictionary<ChipType, Sprite>();
            foreach (ChipType t in Enum.GetValues(typeof(ChipType))) s.previewChipSprites[t] = Blank("preview" + t);
            s.blockSprites = new Dictionary<BlockType, Sprite>();
            // Block previews use the same preview-plus-name pattern as the chip previews, so a
            // chip and a block type that share a name also share a sprite name.
            foreach (BlockType t in Enum.GetValues(typeof(BlockType))) s.blockSprites[t] = Blank("preview" + t);
            // The counts (six boosters, three fish) fix the list lengths. Code that indexes past
            // them would fail.
            s.listSpriteBooster = Blanks("booster", 6);
            s.sprEnableBtnSelect = Blank("sprEnableBtnSelect");
            s.sprDisableBtnSelect = Blank("sprDisableBtnSelect");
            s.listSprFish = Blanks("fish", 3);
            return s;
        }

        /// <summary>1: the loading bar that activates the next scene.</summary>
        static void Loading()
        {
            Camera();
            GameObject canvas = Canvas();
            // The loading bar Image is a sibling of the LoadingScene component under the same
            // canvas, not its child, and is linked through the field.
            Ui<LoadingScene>("LoadingScene", canvas.transform).LoadingBar = Ui<Image>("LoadingBar", canvas.transform);
            Finish();
        }

        /// <summary>2: the main menu with Play, Facebook, the slide-out settings menu and its popups.</summary>
        static void MainMenu()
        {
            Camera();
            Managers();
            GameObject canvas = Canvas();
            MainMenuManager menu = Ui<MainMenuManager>("MainMenuManager", canvas.transform);
            Button("Play", canvas.transform, menu, "PlayGame");
            // The scene id is passed as the click's string argument, so the handler knows the
            // login was started from the main menu.
            Button fb = Button("objFB", canvas.transform, menu, "LoginOrLogoutFacebook", ((int)ScenesID.MainMenu).ToString());
            // The label is a child of the Facebook button, and the menu keeps it so it can show
            // the login state.
            menu.facebookStage = Text("facebookStage", fb.transform, "Connect");
            // Set fills the member named by the string. It is used for members the builder does
            // not assign directly, here objFB.
            Set(menu, "objFB", fb.gameObject);
            PopupInfo logout = Panel<PopupInfo>("PopupLogout", canvas.transform);
            // isAtScene marks this logout popup as placed in the scene itself.
            logout.isAtScene = true;
            Text("message", logout.transform, "Log out of Facebook?");
            Button("btnLogout", logout.transform, logout, "LogoutFacebook");
            // Close calls Show with false, the pattern every popup here uses for its close button.
            Button("btnClose", logout.transform, logout, "Show", "false");
            menu.pm = logout;
            // false builds the main-menu version of the slide menu, with its Facebook entry and no
            // retry or quit-level items.
            SlideMenu(canvas.transform, false);
            Quit(canvas.transform);
            Finish();
        }

        /// <summary>The slide-out menu (settings, Facebook) with the settings popup.</summary>
        static void SlideMenu(Transform canvas, bool inGame)
        {
            // The settings popup comes first, because the slide menu's settings button below must
            // point at it.
            PopupGetSetting settings = Panel<PopupGetSetting>("PopupGetSetting", canvas);
            settings.musicOn = Button("musicOn", settings.transform, settings, "TurnOffMusic").gameObject;
            settings.musicOff = Button("musicOff", settings.transform, settings, "TurnOnMusic").gameObject;
            settings.seOn = Button("seOn", settings.transform, settings, "TurnOffSFX").gameObject;
            settings.seOff = Button("seOff", settings.transform, settings, "TurnOnSFX").gameObject;
            // After the four toggle buttons are wired, each pair is set to swap its on and off
            // buttons on click.
            Swap(settings.musicOn, settings.musicOff);
            Swap(settings.seOn, settings.seOff);
            // This button also passes the main menu's id, even when the slide menu is built inside
            // a level.
            settings.facebookStage = Text("facebookStage", Button("btnSettingFacebook", settings.transform, settings, "LoginOrLogoutFacebook", ((int)ScenesID.MainMenu).ToString()).transform, "Connect");
            Button("btnEULA", settings.transform, settings, "OpenEULAPage");
            Button("btnPolicy", settings.transform, settings, "OpenPolicyPage");
            Button("btnRestore", settings.transform, settings, "RestoreProduct");
            Button("btnCloseSetting", settings.transform, settings, "Show", "false");

            GameObject root = UiObj("SlideMenu", canvas);
            GameObject items = UiObj("SlideMenuItems", root.transform);
            SlideMenuPanel slide = items.AddComponent<SlideMenuPanel>();
            slide.isInGame = inGame;
            // The settings button and the background share StartMoving, so tapping outside the
            // open menu toggles it the same way the button does.
            slide.btnSetting = Button("btnSetting", root.transform, slide, "StartMoving").gameObject;
            Set(slide, "background", Button("slideBackground", root.transform, slide, "StartMoving").gameObject);
            // The background starts hidden, so it only covers the screen while the menu is out.
            Get<GameObject>(slide, "background").SetActive(false);
            slide.moreGamePanel = UiObj("moreGamePanel", root.transform, false);
            // This item opens the settings popup built above, not the slide panel.
            Button("btnSettings", items.transform, settings, "Show", "true");
            // In a level the menu offers retry and quit-level. On the main menu it offers Facebook
            // login instead.
            if (inGame)
            {
                Button("btnSlideRetry", items.transform, slide, "Reset");
                Button("btnSlideQuitLevel", items.transform, slide, "QuitLevel");
            }
            else Button("btnSlideFacebook", items.transform, slide, "Login", ((int)ScenesID.MainMenu).ToString());
            // The slide panel keeps its own music and sfx indicators, created active and separate
            // from the settings popup's buttons.
            slide.musicOn = UiObj("musicOn", root.transform);
            slide.musicOff = UiObj("musicOff", root.transform);
            slide.sfxOn = UiObj("sfxOn", root.transform);
            slide.sfxOff = UiObj("sfxOff", root.transform);
        }

        /// <summary>An on/off pair of buttons: a click on either also hides it and shows the other, as the scene wires them.</summary>
        static void Swap(GameObject on, GameObject off)
        {
            // Trace for the on button: the first call hides on (false, since b is not off) and the
            // second shows off (true). For the off button the calls show on and hide off. Either
            // click flips the pair.
            foreach (GameObject b in new[] { on, off })
            {
                // Also adds a second action to a button that already exists. Here it calls
                // SetActive with the string "True" or "False" produced by bool.ToString.
                Also(b.GetComponent<Button>(), on, "SetActive", (b == off).ToString());
                Also(b.GetComponent<Button>(), off, "SetActive", (b == on).ToString());
            }
        }

        static void Quit(Transform canvas)
        {
            // The quit popup is built in both the main menu and the level scene.
            PopupQuit quit = Panel<PopupQuit>("PopupQuit", canvas);
            Text("message", quit.transform, "Do you want to quit?");
            Button("btnQuit", quit.transform, quit, "QuitGame");
            // "No" only closes the popup.
            Button("btnNo", quit.transform, quit, "Show", "false");
        }

        /// <summary>
        /// 4: the level map: one LevelElement per level file (its button "LevelN" opens level N),
        /// the lives and gold widgets, the top offers bar, the get-lives / gold-shop popups and the
        /// Facebook friends popups (ask lives, invite, inbox, friends progress) and the world map's star chests.
        /// </summary>
        static void LevelMap()
        {
            Camera();
            Managers();
            GameObject canvas = Canvas();
            // MapLoader and its scroll view share the same content transform, which holds the
            // level elements, the avatar and the world-map chest stops.
            MapLoader loader = Ui<MapLoader>("MapLoader", canvas.transform);
            ScrollRect scroll = Ui<ScrollRect>("scrollRect", loader.transform);
            RectTransform content = (RectTransform)UiObj("content", scroll.transform).transform;
            scroll.content = content;
            loader.scrollRect = scroll;
            loader.content = content;
            // The number of level elements is the number of LevelSetting assets under
            // Resources/Map. If there are none, the array is empty and no level buttons exist.
            int levels = Resources.LoadAll<LevelSetting>("Map").Length;
            loader.levelElements = new LevelElement[levels];
            for (int i = 0; i < levels; i++)
            {
                // Names are 1-based: i = 0 builds LevelElement1 with button Level1 and label 1.
                LevelElement el = Ui<LevelElement>("LevelElement" + (i + 1), content);
                el.buttonSelectLevel = Button("Level" + (i + 1), el.transform, el, "onItemLevelClicked");
                // Every level button starts not clickable, so unlocking levels is left to the
                // map's own code.
                el.buttonSelectLevel.interactable = false;
                el.levelText = Text("levelText", el.buttonSelectLevel.transform, (i + 1).ToString());
                el.stars = new List<Image>();
                // Three star images per level, named star0 to star2.
                for (int s = 0; s < 3; s++) el.stars.Add(Ui<Image>("star" + s, el.transform));
                el.activedStar = Blank("activedStar");
                el.Effect = UiObj("Effect", el.transform, false);
                loader.levelElements[i] = el;
            }
            // The avatar marker sits in the scroll content, so it scrolls with the levels.
            loader.target = Ui<Image>("avatarTarget", content).transform;
            loader.coating = UiObj("coating", loader.transform, false);
            loader.effect = UiObj("effect", loader.transform, false);

            // The get-lives popup is built before the top bar, because the top bar's add-lives
            // button and the gold shop link both need it.
            PopupGetLive getLive = Panel<PopupGetLive>("PopupGetLive", canvas.transform);
            // The Facebook lives button and buttonASk both call InviteOrLoginFacebook, and the
            // first one's label is stored as facebookStage.
            Set(getLive, "facebookStage", Text("facebookStage", Button("btnFacebookLives", getLive.transform, getLive, "InviteOrLoginFacebook").transform, "Connect"));
            getLive.buttonASk = Button("buttonASk", getLive.transform, getLive, "InviteOrLoginFacebook").gameObject;
            Button("btnBuyInfinity", getLive.transform, getLive, "purchaseInfinityLive");
            Button("btnCloseLives", getLive.transform, getLive, "Show", "false");
            // This popup owns the level map's gold shop, which the top bar's add-gold button
            // opens.
            getLive.goldPanel = GoldShop(canvas.transform);
            loader.GiveLivePopup = getLive.gameObject;
            // The LevelMapManager is created here only so its popupGetLive member can point at
            // this popup.
            Set(Ui<LevelMapManager>("LevelMapManager", canvas.transform), "popupGetLive", getLive);

            GameObject top = UiObj("TopPanel", canvas.transform);
            UiTopPanel offers = top.AddComponent<UiTopPanel>();
            // The offer buttons have no click target here, so only UiTopPanel's own code can give
            // them one.
            Set(offers, "btnFirstPurchase", Button("btnFirstPurchase", top.transform));
            Set(offers, "btnStarterPack", Button("btnStarterPack", top.transform));
            // The lives widget's two labels hold the remaining lives and the refill timer.
            TimerInstance lives = Ui<TimerInstance>("Lives", top.transform);
            lives.liveRemainingUI = Text("liveRemainingUI", lives.transform);
            lives.timerTextUI = Text("timerTextUI", lives.transform);
            GoldInstance gold = Ui<GoldInstance>("Gold", top.transform);
            gold.goldLabel = Text("goldLabel", gold.transform);
            Button("btnAddLives", top.transform, getLive, "Show", "true");
            Button("btnAddGold", top.transform, getLive.goldPanel, "Show", "true");

            // The wheel needs the get-lives popup, so it comes after that popup.
            Wheel(canvas.transform, getLive);
            // The ask-friends list is made with isAsk true and stored on the get-lives popup as
            // its invite popup.
            Set(getLive, "invitePopup", FriendsPopup("PopupAskFriends", canvas.transform, true));
            Inbox(canvas.transform);
            // A second, invite-only friends list is built here just for the friends-progress
            // popup.
            FriendsProgress(canvas.transform, getLive, FriendsPopup("PopupInviteFriends", canvas.transform, false));
            UiLevelMapController offerUi = Ui<UiLevelMapController>("UiLevelMapController", canvas.transform);
            offerUi.uiTopPanel = offers;
            // Both offer popups send their buy clicks to offerUi, so the controller must exist
            // before they are built.
            offerUi.firstPurchasePopup = Offer("FirstPurchase", canvas.transform, offerUi);
            offerUi.starterPackPopup = Offer("StarterPack", canvas.transform, offerUi);
            // WorldMap reuses the loader's scroll view and content, so it has to run after the
            // loader is filled.
            WorldMap(canvas.transform, loader);
            // The hack button is only built on dev runs and calls HackAllLevel on a Hacker made on
            // the spot.
            if (Dev) Button("btnHackAllLevel", canvas.transform, Ui<Hacker>("Hacker", canvas.transform), "HackAllLevel");
            Finish();
        }

        /// <summary>
        /// The world map (opened by btnWorldMap; its badge counts the chests to claim): four pages of
        /// 30 levels (0-based minLevel..maxLevel) with 1, 2, 3, 3 chests, each chest's scroll stop on
        /// the level map (Map1..Map4), and there a road chest per chest (btnChestM_C) that claims its
        /// booster; the last chest of each page gives the last reward.
        /// </summary>
        static void WorldMap(Transform canvas, MapLoader loader)
        {
            // The world-map panel scrolls the same ScrollRect as the level map.
            SlideWorldMap map = Panel<SlideWorldMap>("SlideWorldMap", canvas);
            map.scroll = loader.scrollRect;
            map.content = loader.content;
            map._animator = Ui<Animator>("worldMapSlide", map.transform);
            Button("btnCloseWorldMap", map.transform, map, "Show", "false");
            Button open = Button("btnWorldMap", canvas, map, "Show", "true");
            map.NotifyPanel = UiObj("NotifyPanel", open.transform, false);
            map.NotifyText = Text("NotifyText", map.NotifyPanel.transform);
            map.listPoint = new List<Vector3>();
            GameObject rewardPanel = UiObj("ChestRewardPanel", canvas, false);
            // There are four hidden reward views, chestReward0 to chestReward3, shared by every
            // road chest.
            List<GameObject> rewards = Hidden("chestReward", rewardPanel.transform, 4);
            SharingPanel sharing = Ui<SharingPanel>("chestSharing", rewardPanel.transform);
            sharing.ButtonShare = Button("btnShareChest", sharing.transform, sharing, "ShareFacebook").gameObject;
            LevelChest[] stops = new LevelChest[4];
            // Trace for m = 2: scroll point y = 1/3, page WorldMap2 named "Map 2", levels 30 to
            // 59, two chests.
            for (int m = 1; m <= 4; m++)
            {
                // The point's y runs 0, 1/3, 2/3, 1 across the four maps, so page m maps to a
                // normalized scroll position.
                map.listPoint.Add(new Vector3(0f, (m - 1) / 3f, 0f));
                stops[m - 1] = Ui<LevelChest>("Map" + m, loader.content);
                WorldMapElement page = Ui<WorldMapElement>("WorldMap" + m, map._animator.transform);
                page.slideWorldMap = map;
                page.MapIndex = m;
                page.MapName = "Map " + m;
                page.minLevel = (m - 1) * 30;
                // Each page covers 30 zero-based levels: m = 4 gives 90 to 119.
                page.maxLevel = m * 30 - 1;
                page.mapNameText = Text("mapNameText", page.transform);
                page.starMapInformation = Text("starMapInformation", page.transform);
                page.Chest = Prefabs.WorldMapChest;
                page.ChestParent = UiObj("chests", page.transform).transform;
                page.chestElements = new List<ChestElement>();
                // This gives 1, 2, 3 and 3 chests, nine in all.
                int chests = m == 1 ? 1 : m == 2 ? 2 : 3;
                for (int c = 1; c <= chests; c++)
                {
                    // Each chest's stop value is (m-1)*0.25 + c*0.08. For m = 3, c = 2 that is 0.5
                    // + 0.16 = 0.66.
                    stops[m - 1].listChest.Add((m - 1) * 0.25f + c * 0.08f);
                    // The road chest is named btnChestM_C (btnChest3_2 for the example above) and
                    // placed under its map's stop in the scroll content.
                    RoadMapChest road = Ui<RoadMapChest>("btnChest" + m + "_" + c, stops[m - 1].transform);
                    // Clicks makes the whole chest object clickable, calling ClaimReward, instead
                    // of adding a separate button.
                    Clicks(road.gameObject, road, "ClaimReward");
                    road.mapIndex = m;
                    road.chestIndex = c;
                    road.worldMap = page;
                    road.RewardPanel = rewardPanel;
                    road.listReward = rewards;
                    road.sharingPanel = sharing;
                    // Only the highest-numbered chest of each page is marked last: c = 1 on page
                    // 1, c = 3 on pages 3 and 4.
                    road.isLast = c == chests;
                }
            }
            // The four stops are kept in fixed fields as well as the array, in map order.
            map.Map1 = stops[0];
            map.Map2 = stops[1];
            map.Map3 = stops[2];
            map.Map4 = stops[3];
        }

        /// <summary>The lucky wheel: reward weights per thousand, a 4-hour ad-spin cooldown, six reward views.</summary>
        static void Wheel(Transform canvas, PopupGetLive getLive)
        {
            PopupWheelLuckySpin popup = Panel<PopupWheelLuckySpin>("PopupWheelLuckySpin", canvas);
            // These six fields add up to 400+200+200+100+90+10 = 1000, so 20 gold carries 40% of
            // the total weight.
            popup._20Gold = 400; popup._1BoosterBua = 200; popup._1Life = 200;
            popup._1boosterCanBot = 100; popup._3Move = 90; popup._InfinityLife = 10;
            // 4 * 3600 = 14400 seconds, the four-hour ad-spin cooldown.
            popup.timeRemaining = 4 * 3600;
            popup.getLive = getLive;
            popup.wheel = Ui<PrizeWheel>("wheel", popup.transform);
            // The slot weights are the same six numbers, also summing to 1000. Their order sets
            // which slot gets which weight.
            popup.wheel.slotWeights = new List<float> { 100, 90, 400, 200, 200, 10 };
            // The popup learns that a spin has ended through this listener, which is added here in
            // code, not in an asset.
            popup.wheel.OnFinishSpinning.AddListener(popup.OnWheelSpinningFinish);
            popup.btnSpinTitle = Text("btnSpinTitle", Button("btnSpin", popup.transform, popup, "StartSpin").transform);
            popup.btnWatchVideo = Button("btnWatchVideo", popup.transform, popup, "TryWatchVideo");
            Button("btnCloseWheel", popup.transform, popup, "Show", "false");
            popup.AdsPanel = UiObj("AdsPanel", popup.transform, false);
            popup.PanelReward = UiObj("PanelReward", popup.transform, false);
            popup.listReward = new List<GameObject>();
            // Six hidden reward views, reward0 to reward5, one for each slot.
            for (int i = 0; i < 6; i++) popup.listReward.Add(UiObj("reward" + i, popup.PanelReward.transform, false));
            // The share offer comes up with the reward panel (it puts itself on the back stack when shown).
            popup.sharingPanel = Ui<SharingPanel>("sharingPanel", popup.PanelReward.transform);
            // The share button's click goes to the sharing panel itself, not to the wheel popup.
            popup.sharingPanel.ButtonShare = Button("btnShareWheel", popup.sharingPanel.transform, popup.sharingPanel, "ShareFacebook").gameObject;
            // The wheel is opened from a canvas-level button.
            Button("btnWheel", canvas, popup, "Show", "true");
        }

        /// <summary>
        /// A friends list: the friends who play (isAsk: ask them for or send them lives) or those to
        /// invite, one row with a toggle each, select-all, and the send buttons (off until the list is in).
        /// </summary>
        static PopupSendFriendInvite FriendsPopup(string name, Transform canvas, bool isAsk)
        {
            // This builder is called twice on the map (ask and invite) and once in the level
            // scene, each time making a separate popup.
            PopupSendFriendInvite p = Panel<PopupSendFriendInvite>(name, canvas);
            p.isAsk = isAsk;
            p.ItemFriend = Prefabs.FriendRow;
            // The list root starts hidden, and rows are made from the shared friend-row prefab.
            p.ListFriendInvite = UiObj("ListFriendInvite", p.transform, false);
            p.chooseInviteFriend = new List<Toggle>();
            // The toggle's name includes the popup's name, so the ask and invite copies don't
            // clash. The bool the toggle passes is ignored.
            p.selectAll = Tick("selectAll" + name, p.transform, on => p.OnSelectEvenChange());
            p.needToBeWaitObject = new List<GameObject> { p.selectAll.gameObject };
            // With isAsk the popup gets btnAskFriend and btnSendFriend, otherwise only
            // btnInviteFriend. All of them are added to the wait list with select-all.
            foreach (string send in isAsk ? new[] { "AskFriend", "SendFriend" } : new[] { "InviteFriend" })
                p.needToBeWaitObject.Add(Button("btn" + send, p.transform, p, send).gameObject);
            // The close button's name is also made unique by the popup's name.
            Button("btnClose" + name, p.transform, p, "Show", "false");
            return p;
        }

        /// <summary>The inbox (opened by btnInbox): lives friends sent or asked for, a ticked row each, accepted together.</summary>
        static void Inbox(Transform canvas)
        {
            PopupMessage inbox = Panel<PopupMessage>("PopupMessage", canvas);
            inbox.ItemFriend = Prefabs.FriendRow;
            // Request rows go under this hidden list, and their toggles are collected in
            // requestFriendToggleList.
            inbox.ListFriendRequest = UiObj("ListFriendRequest", inbox.transform, false);
            inbox.requestFriendToggleList = new List<Toggle>();
            inbox.MessageContent = UiObj("MessageContent", inbox.transform);
            inbox.MessageContentChild = UiObj("MessageContentChild", inbox.MessageContent.transform);
            // Select-all and the accept button sit in the inner content object, while the connect
            // button sits one level up, so the two groups can be shown separately.
            inbox.selectAll = Tick("selectAllRequests", inbox.MessageContentChild.transform, on => inbox.OnSelectEvenChange());
            // Only select-all is in the wait list here, not the accept button.
            inbox.needToBeWaitObject = new List<GameObject> { inbox.selectAll.gameObject };
            inbox.Send = Button("btnAcceptRequests", inbox.MessageContentChild.transform, inbox, "ReceiveRequestAndApply");
            inbox.ButtonConnectFacebook = Button("btnInboxFacebook", inbox.MessageContent.transform, inbox, "LoginFacebook").gameObject;
            Button("btnCloseInbox", inbox.transform, inbox, "Show", "false");
            // The badge (request count) sits on the button that opens the inbox.
            inbox.NotifyPanel = UiObj("NotifyPanel", Button("btnInbox", canvas, inbox, "Show", "true").transform, false);
            // The badge text is a child of the hidden badge, so it is only seen when the badge is.
            inbox.NotifyText = Text("NotifyText", inbox.NotifyPanel.transform);
        }

        /// <summary>
        /// Friends progress (opened by btnFriends): a reward button per number of friends who joined
        /// (built locked; the popup opens those reached), the reward panel with its share offer, invite.
        /// </summary>
        static void FriendsProgress(Transform canvas, PopupGetLive getLive, PopupSendFriendInvite invite)
        {
            PopupFriendsProgress p = Panel<PopupFriendsProgress>("PopupFriendsProgress", canvas);
            // The range value is handed to the popup as it stands.
            p.range = 50;
            p.getLive = getLive;
            // Invite opens the invite list passed in, built by LevelMap for this popup.
            p.btnInvite = Button("btnInviteFriends", p.transform, invite, "Show", "true").gameObject;
            p.btnConnect = Button("btnConnectFriends", p.transform, p, "LoginFacebook").gameObject;
            p.PanelReward = UiObj("PanelFriendReward", p.transform, false);
            // Six hidden reward views, friendReward0 to friendReward5, matching the six buttons
            // below.
            p.listReward = Hidden("friendReward", p.PanelReward.transform, 6);
            p.listBtnReward = new List<Button>();
            for (int i = 0; i < 6; i++)
            {
                // Each button passes its index as a string, "0" to "5", so ClaimReward knows which
                // reward was tapped.
                p.listBtnReward.Add(Button("btnFriendReward" + i, p.transform, p, "ClaimReward", i.ToString()));
                // All six start locked. The popup unlocks the ones reached.
                p.listBtnReward[i].interactable = false;
            }
            p.sharingPanel = Ui<SharingPanel>("friendSharing", p.PanelReward.transform);
            // Only this share panel is given a share image here.
            p.sharingPanel.shareImage = Blank("shareImage");
            p.sharingPanel.ButtonShare = Button("btnShareFacebook", p.sharingPanel.transform, p.sharingPanel, "ShareFacebook").gameObject;
            Button("btnCloseFriends", p.transform, p, "Show", "false");
            // The badge sits on the button that opens the popup, as with the inbox.
            p.NotifyPanel = UiObj("NotifyPanel", Button("btnFriends", canvas, p, "Show", "true").transform, false);
            p.NotifyText = Text("NotifyText", p.NotifyPanel.transform);
        }

        /// <summary>A toggle (off) whose change calls onChange.</summary>
        static Toggle Tick(string name, Transform parent, UnityEngine.Events.UnityAction<bool> onChange)
        {
            GameObject go = UiObj(name, parent);
            // Every toggle here also gets an Image on the same object.
            go.AddComponent<Image>();
            Toggle t = go.AddComponent<Toggle>();
            // The listener is added in code, so it is called on every value change, including
            // changes the code makes itself.
            t.onValueChanged.AddListener(onChange);
            return t;
        }

        /// <summary>A one-product offer popup (first purchase / starter pack) with its buy and close buttons.</summary>
        static PopupGetGold Offer(string name, Transform canvas, UiLevelMapController ui)
        {
            // The popup is named PopupFirstPurchase or PopupStarterPack after the offer name.
            PopupGetGold popup = Panel<PopupGetGold>("Popup" + name, canvas);
            // Buy goes to the map controller's BuyFirstPurchase or BuyStarterPack method, not to
            // the popup.
            Button("btnBuy" + name, popup.transform, ui, "Buy" + name);
            Button("btnClose" + name, popup.transform, popup, "Show", "false");
            return popup;
        }

        /// <summary>The gold shop: one button per package (store purchases answer unpaid).</summary>
        static PopupGetGold GoldShop(Transform canvas)
        {
            PopupGetGold shop = Panel<PopupGetGold>("PopupGetGold", canvas);
            // Buttons btnPackage1 to btnPackage6 call PurchasePackage1 to PurchasePackage6 on the
            // shop.
            for (int i = 1; i <= 6; i++) Button("btnPackage" + i, shop.transform, shop, "PurchasePackage" + i);
            Button("btnCloseGold", shop.transform, shop, "Show", "false");
            return shop;
        }

        /// <summary>
        /// 5: a level: GameController (pooler, grid, targets), UIController with every panel it
        /// shows, the HUD, the booster bar (one toggle per booster type), the camera over the board.
        /// </summary>
        static void GamePlay()
        {
            Camera();
            Managers();
            // The parabola mover is one of the scene's roots, created before the canvas and the
            // game controller.
            Obj("ParabolaMovement").AddComponent<ParabolaMovement>();
            GameObject canvas = Canvas();

            // The top panel is built first, because the score counter, the menu and both
            // controllers refer to it.
            TopUIPanel top = Panel<TopUIPanel>("TopUIPanel", canvas.transform, true);
            Text score = Text("score", top.transform, "0");
            Set(top, "score", score);
            top.moves = Text("moves", top.transform);
            Set(top, "level", Text("level", top.transform));
            TextManager counter = Ui<TextManager>("textManager", top.transform);
            // The counter animates the same score text that the top panel holds, linearly over
            // half a second.
            counter.text = score;
            counter.duration = 0.5f;
            counter.type = LeanTweenType.linear;
            Set(top, "textManager", counter);
            Set(top, "scoreBar", Ui<EnergyBar>("scoreBar", top.transform));
            List<RectTransform> stars = new List<RectTransform>();
            // Three star positions, star0 to star2, plus three hidden star effects, effStar0 to
            // effStar2.
            for (int i = 0; i < 3; i++) stars.Add((RectTransform)UiObj("star" + i, top.transform).transform);
            Set(top, "stars", stars);
            GameObject[] effStar = new GameObject[3];
            for (int i = 0; i < 3; i++) effStar[i] = UiObj("effStar" + i, top.transform, false);
            Set(top, "effStar", effStar);
            Set(top, "warningMove", UiObj("warningMove", top.transform, false));
            // The pause menu is made and linked to the top panel before btnMenu opens it through
            // OpenMenu.
            MenuPanel menu = Panel<MenuPanel>("MenuPanel", canvas.transform);
            Button("btnQuitLevel", menu.transform, menu, "QuitLevel");
            Button("btnContinue", menu.transform, menu, "Show", "false");
            Set(top, "menuPanel", menu);
            Button("btnMenu", top.transform, top, "OpenMenu");

            TargetController targets = Ui<TargetController>("TargetController", top.transform);
            OrderView normal = Ui<OrderView>("targetNomarl", targets.transform);
            normal.targetList = new List<SimpleTarget>();
            // The normal order view gets three target prefabs, target0 to target2, created by
            // Prefabs.Target under it.
            for (int i = 0; i < 3; i++) normal.targetList.Add(Prefabs.Target("target" + i, normal.transform));
            targets.targetNomarl = normal;
            // The list of order views starts empty, and its layout parent is a horizontal row.
            Set(targets, "orderViewList", new List<OrderView>());
            GameObject orderViews = UiObj("orderViewListGo", targets.transform);
            orderViews.AddComponent<HorizontalLayoutGroup>();
            Set(targets, "orderViewListGo", orderViews);
            Set(targets, "targetScore", UiObj("targetScore", targets.transform, false));
            Set(targets, "txtScoreTarget", Text("txtScoreTarget", targets.transform));

            GameController gc = Obj("GameController").AddComponent<GameController>();
            // chipHighlight and the other gameplay objects with a null parent are hidden root
            // objects, not UI.
            Set(gc, "chipHighlight", Obj("chipHighlight", null, false).transform);
            gc.Pooler = Prefabs.Pooler;
            gc.boosterData = Resources.Load<BoosterCollection>("BoosterCollection");
            // Every booster in the loaded collection gets a blank icon named icon plus its name.
            // This changes the loaded asset's entries.
            foreach (BoosterData d in gc.boosterData.boosterDict.Values) d.iconBooster = Blank("icon" + d.nameBooster);
            GameObject grid = Obj("Grid");
            // The grid is placed 0.6 units below the camera's center.
            grid.transform.position = new Vector3(0f, -0.6f, 0f);
            Set(gc, "grid", grid);
            Set(gc, "targetController", targets);
            Set(gc, "panelBooster", Obj("panelBooster", null, false));
            gc.topUIPanel = top;
            gc.objHandBooster = Obj("objHandBooster", null, false);
            gc.handTutorial = Obj("handTutorial", null, false);
            // The hand animation and its Animator share the tutorial hand object, and the animator
            // is handed over through the ani member.
            Set(gc.handTutorial.AddComponent<HandAnimation>(), "ani", gc.handTutorial.AddComponent<Animator>());
            gc.objNoMatches = UiObj("objNoMatches", canvas.transform, false);
            // The level scene has its own gold shop, separate from the level map's.
            gc.popupGetGold = GoldShop(canvas.transform);

            UIController ui = Obj("UIController").AddComponent<UIController>();
            ui.topUIPanel = top;
            ui.preStartPanel = PreStart(canvas.transform);
            ui.preEndPanel = PreEnd(canvas.transform);
            // The game-over ranking reuses the prestart ranking's invite list, so PreStart must be
            // built before GameOver.
            ui.gameOverPanel = GameOver(canvas.transform, ui.preStartPanel.playFabRankingLoader.inviteFriend);
            ui.boosterPanel = Boosters(canvas.transform);
            ui.objBackingDash = UiObj("objBackingDash", canvas.transform, false);
            // The rate popup's three buttons call its rate, never-rate and close methods.
            ui.popupRate = Panel<PopupRateGame>("PopupRateGame", canvas.transform);
            Button("btnRate", ui.popupRate.transform, ui.popupRate, "BtnRateGame");
            Button("btnNeverRate", ui.popupRate.transform, ui.popupRate, "ButtonNeverRate");
            Button("btnCloseRate", ui.popupRate.transform, ui.popupRate, "BtnCloseRate");
            ui.sucggestUseBoosterPanel = Panel<SucggestUseBoosterPanel>("SucggestUseBoosterPanel", canvas.transform);
            ui.buyPrestartBooster = Panel<BuyPrestartBooster>("BuyPrestartBooster", canvas.transform);
            // Four blank booster images for the buy popup.
            ui.buyPrestartBooster.listImgBooter = Blanks("prestartBooster", 4);
            // The tutorial, quit popup and slide menu come after the controller's panels. The
            // slide menu is built with its in-level items.
            Tutorial(canvas.transform);
            Quit(canvas.transform);
            SlideMenu(canvas.transform, true);
            if (Dev)
            {
                // The dev level picker: its dropdown lists the loaded levels; play the chosen one, or back to the bundle loader.
                TestLevelPanel test = Ui<TestLevelPanel>("TestLevelPanel", canvas.transform);
                // The dev picker is built only on dev runs. Its play button calls NextLevel and
                // its back button returns to the bundle loader.
                Button("btnTestPlay", test.transform, test, "NextLevel");
                Button("btnTestBack", test.transform, test, "BackToSelectAssetBundle");
            }
            Finish();
        }

        static List<TargetItem> TargetItems(Transform parent)
        {
            List<TargetItem> list = new List<TargetItem>();
            // Three target items, targetItem0 to targetItem2, shared by the prestart, pre-end and
            // game-over panels.
            for (int i = 0; i < 3; i++) list.Add(Ui<TargetItem>("targetItem" + i, parent));
            return list;
        }

        static List<GameObject> Hidden(string name, Transform parent, int n)
        {
            List<GameObject> list = new List<GameObject>();
            // n hidden UI children named name0 up to name(n-1). For n = 3 and name star: star0,
            // star1, star2.
            for (int i = 0; i < n; i++) list.Add(UiObj(name + i, parent, false));
            return list;
        }

        /// <summary>The level's opening panel: goals, stars, pre-start boosters and the play button.</summary>
        static PreStartPanel PreStart(Transform canvas)
        {
            PreStartPanel p = Panel<PreStartPanel>("PreStartPanel", canvas);
            Set(p, "title", Text("title", p.transform));
            // Goals use the shared three target items, and stars use three hidden objects.
            Set(p, "targetList", TargetItems(p.transform));
            Set(p, "starList", Hidden("star", p.transform, 3));
            // Four blank booster sprites in an array, while three booster elements are built
            // below.
            Set(p, "spriteBoosters", Blanks("preStartBooster", 4).ToArray());
            Set(p, "btnPlay", Button("btnPlay", p.transform, p, "Play").gameObject);
            // Closing the opening panel goes back to the level map.
            Button("btnClosePreStart", p.transform, p, "GotoLevelMap");
            List<ElementPrestartBooster> boosters = new List<ElementPrestartBooster>();
            // The casts give types 1, 2 and 3, so the value 0 is never built. Each name uses the
            // enum value's name, or its digits if the value has no name.
            for (int i = 1; i <= 3; i++)
            {
                ElementPrestartBooster e = Ui<ElementPrestartBooster>("prestartBooster" + (PreStartBoosterType)i, p.transform);
                // Each element stores its type, its select button and a hidden tick mark.
                Set(e, "type", (PreStartBoosterType)i);
                Set(e, "btnSelectBooster", Button("btnPrestart" + (PreStartBoosterType)i, e.transform));
                Set(e, "objTick", UiObj("objTick", e.transform, false));
                boosters.Add(e);
            }
            Set(p, "listPrestartBooster", boosters);
            // The free-booster popup points back at the opening panel, and the panel's
            // btnFreeBooster opens it.
            PreStartBoosterPanel free = Panel<PreStartBoosterPanel>("PreStartBoosterPanel", canvas);
            free.startPanel = p;
            free.ImageBoosters = Blanks("freeBooster", 4).ToArray();
            free.btnWatchVideo = Button("btnWatchVideoBooster", free.transform, free, "TryWatchVideo");
            Button("btnCloseFreeBooster", free.transform, free, "Show", "false");
            Set(p, "btnFreeBooster", Button("btnFreeBooster", p.transform, free, "Show", "true").gameObject);
            // This ranking gets its own invite list. GamePlay later hands it to the game-over
            // ranking as well.
            p.playFabRankingLoader = Ranking("ranking", p.transform, true, FriendsPopup("PopupInviteFriends", canvas, false), "btnRankingInvite");
            return p;
        }

        /// <summary>The friends' ranking at this level; its last item (a copy of the hidden AddButton addName) opens the invite list.</summary>
        static PlayFabRankingLoader Ranking(string name, Transform parent, bool isPrestart, PopupSendFriendInvite invite, string addName)
        {
            PlayFabRankingLoader ranking = Ui<PlayFabRankingLoader>(name, parent);
            ranking.isPrestart = isPrestart;
            // A canvas group on the ranking object lets its code fade or block the whole list at
            // once.
            ranking.canvasGroup = ranking.gameObject.AddComponent<CanvasGroup>();
            ranking.rectScroll = Ui<ScrollRect>(name + "Scroll", ranking.transform);
            ranking.Content = UiObj(name + "Content", ranking.rectScroll.transform);
            ranking.FriendItem = Prefabs.FriendScoreRow;
            ranking.inviteFriend = invite;
            // The add button opens the invite list and starts hidden, as the ranking summary
            // describes.
            ranking.AddButton = Button(addName, ranking.transform, invite, "Show", "true").gameObject;
            ranking.AddButton.SetActive(false);
            return ranking;
        }

        /// <summary>Out of moves: buy five more, watch an ad for them (the panel adds that click itself) or give up.</summary>
        static PreEndPanel PreEnd(Transform canvas)
        {
            PreEndPanel p = Panel<PreEndPanel>("PreEndPanel", canvas);
            Set(p, "targetList", TargetItems(p.transform));
            // Buying moves goes straight to AddMoreMove, while the watch-video button gets no
            // target here.
            Button("btnAddMoves", p.transform, p, "AddMoreMove");
            Set(p, "btnWatchVideo", Button("btnWatchVideoMoves", p.transform));
            Button giveUp = Button("btnGiveUp", p.transform, p, "GoToGameOver");
            // Giving up calls GoToGameOver and also hides this panel.
            Also(giveUp, p, "Show", "false");
            return p;
        }

        /// <summary>The result panel: next / replay / retry / map; a win shows the friends' ranking with the score just made.</summary>
        static GameOverPanel GameOver(Transform canvas, PopupSendFriendInvite invite)
        {
            GameOverPanel p = Panel<GameOverPanel>("GameOverPanel", canvas);
            // The result stars and targets are built like the opening panel's.
            Set(p, "starList", Hidden("star", p.transform, 3));
            Set(p, "targetList", TargetItems(p.transform));
            GameObject effect = UiObj("victoryEffect", p.transform, false);
            Set(p, "victoryEffect", effect);
            // The ranking comes up with the win's effect, once the result is shown (the score just made is in the cloud by then).
            Set(p, "RankingPanel", Ranking("RankingPanel", effect.transform, false, invite, "btnResultRankingInvite").gameObject);
            Set(p, "objTargetScore", UiObj("objTargetScore", p.transform, false));
            Transform buttons = UiObj("GroupBtn", p.transform).transform;
            Set(p, "GroupBtn", buttons.gameObject);
            Set(p, "nextButton", Button("nextButton", buttons, p, "NextLevel").gameObject);
            Set(p, "replayButton", Button("replayButton", buttons, p, "Replay").gameObject);
            // The replay and retry buttons both call Replay. They are separate objects, so the
            // panel can show one or the other.
            Set(p, "retryButton", Button("retryButton", buttons, p, "Replay").gameObject);
            // Close goes back to the level map, as in the opening panel.
            Set(p, "btnClose", Button("btnClose", p.transform, p, "GotoLevelMap").gameObject);
            return p;
        }

        /// <summary>The in-level booster bar: one toggle per booster type, sharing one buy popup.</summary>
        static BoosterPanel Boosters(Transform canvas)
        {
            BoosterPanel panel = Ui<BoosterPanel>("BoosterPanel", canvas);
            ToggleGroup group = panel.gameObject.AddComponent<ToggleGroup>();
            // With allowSwitchOff set, all booster toggles can be off at once, so no booster has
            // to be selected.
            group.allowSwitchOff = true;
            Set(panel, "toggleGroup", group);
            Set(panel, "imgPanel", panel.gameObject.AddComponent<Image>());
            BuyBooster buy = Panel<BuyBooster>("BuyBooster", canvas);
            buy.boosterConfig = Resources.Load<BoosterConfig>("BoosterConfig");
            // The buy popup shares the bar's toggle group.
            Set(buy, "toggleGroup", group);
            Button("btnBuyBooster", buy.transform, buy, "ClickBuyBooster");
            Button("btnCloseBuyBooster", buy.transform, buy, "Show", "false");
            List<Booster> boosters = new List<Booster>();
            // The loop covers every BoosterType from ClearOneBlock through Monster, in value
            // order, so the toggle order follows the enum.
            for (int t = (int)BoosterType.ClearOneBlock; t <= (int)BoosterType.Monster; t++)
            {
                GameObject go = UiObj("booster" + (BoosterType)t, panel.transform);
                go.AddComponent<Image>();
                Toggle toggle = go.AddComponent<Toggle>();
                toggle.group = group;
                Booster b = go.AddComponent<Booster>();
                Set(b, "type", (BoosterType)t);
                Set(b, "countText", Ui<TMP_Text>("countText", go.transform));
                Set(b, "popUpBuyBooster", buy);
                Set(b, "canvasGroup", go.AddComponent<CanvasGroup>());
                Set(b, "animator", go.AddComponent<Animator>());
                // Each toggle's change goes to its booster's Select, added in code.
                toggle.onValueChanged.AddListener(b.Select);
                boosters.Add(b);
            }
            Set(panel, "boosterList", boosters);
            // The buy popup indexes its list by booster type: slot 0 (None) has no toggle.
            List<Booster> byType = new List<Booster> { null };
            // With null first, each booster sits at its enum value as long as ClearOneBlock is the
            // value right after None.
            byType.AddRange(boosters);
            Set(buy, "boosterList", byType);
            return panel;
        }

        /// <summary>
        /// The early levels' tutorial: a dimmed background, the guide that slides in to pos1 and its dialog (fading in,
        /// with the step's text, the per-level images and the OK button), all hidden until a level's step shows them.
        /// </summary>
        static void Tutorial(Transform canvas)
        {
            UITutorial tut = Ui<UITutorial>("UITutorial", canvas);
            GameObject bg = UiObj("bg", tut.transform, false);
            bg.AddComponent<Image>();
            // Both the background and the dialog start fully transparent (alpha 0) and hidden.
            bg.AddComponent<CanvasGroup>().alpha = 0f;
            Set(tut, "bg", bg);
            Transform pos1 = UiObj("pos1", tut.transform).transform;
            // pos1 is placed at a fixed position, and the guide slides in to it.
            pos1.position = new Vector3(-1.5f, -3.5f, 0f);
            Set(tut, "pos1", pos1);
            Set(tut, "Character", UiObj("Character", tut.transform, false));
            GameObject dialog = UiObj("Dialog", tut.transform, false);
            CanvasGroup fade = dialog.AddComponent<CanvasGroup>();
            fade.alpha = 0f;
            // The dialog's animation component fades through the same canvas group that starts at
            // alpha 0.
            Set(dialog.AddComponent<AnimationDialog>(), "canvasGroup", fade);
            Set(tut, "Dialog", dialog);
            Set(tut, "txtContentCenter", Text("txtContentCenter", dialog.transform));
            foreach (string img in new[] { "imgLevel31", "imgLevel48", "imgLevel49", "imgLevel70", "imgLevel80", "imgLevel81", "imgTutPhaohoa",
                "imgTutPhaohoaX", "imgTutPhaBlockSocola", "imgTutTenLua", "imgTutTopping", "imgTutBanhquy", "imgTutBang", "imgTutJelly" })
                Set(tut, img, UiObj(img, dialog.transform, false));
            Button ok = Button("btnOkeTut", dialog.transform);
            // The OK button is hidden and has no click target here.
            ok.gameObject.SetActive(false);
            Set(tut, "btnOkeTut", ok);
        }

        /// <summary>Dev scene: pick a level asset bundle file.</summary>
        static void LoadLevelSetting()
        {
            Camera();
            GameObject canvas = Canvas();
            // The loader's logger is a text on the same canvas. This dev scene builds no managers.
            Ui<SettingLoader>("SettingLoader", canvas.transform).logger = Text("logger", canvas.transform);
            Finish();
        }
    }
}
