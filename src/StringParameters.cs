/// <summary>
/// Holds string keys grouped into regions named for shared keys, saved data, scenes, sounds and
/// tracking, as const and static fields with no behaviour of their own. Const values are copied
/// into calling code when it is compiled, while the static fields are writable, so an assignment at
/// run time changes the key that every later reader sees. Several fields share one value, so code
/// cannot tell them apart by value alone.
/// </summary>
public class StringParameters
{
    #region Share Key
    
    /// <summary>
    /// The const fields in this region are fixed at compile time; if a value here changes, callers
    /// in other assemblies keep the old text until they are rebuilt.
    /// </summary>
    public const string CHECK_LOSE_FIRST_LEVEl = "CHECK_LOSE_FIRST_LEVEl";

    public const string CHECK_LOSE_THREE_LEVEl = "CHECK_LOSE_THREE_LEVEl";

    public const string LOSE_LEVL_NO_RESET = "LOSE_LEVL_NO_RESET";

    /// <summary>
    /// The stored text is spelled differently from the constant's name, so a saved entry only
    /// matches when it is read through this constant, not through a retyped name.
    /// </summary>
    public const string CHECK_TIME_LOSE = "CHEKC_TIME_LOSE";

    /// <summary>
    /// Mixed-case text that does not spell the constant's name; case-sensitive stores need it
    /// exactly as written.
    /// </summary>
    public const string CHEK_TIME_COME_BACK = "CHekc_COMe_back";

    public const string CHECK_ONE_DAY = "CheckOneDay";

    /// <summary>
    /// Unlike its neighbours, this key contains spaces.
    /// </summary>
    public const string CHECK_SPEND_GOLD = "Check spend gold";

    public const string CHECK_THREE_DAY = "CheckThreeDay";

    public const string CHECK_BUY_MOVE_15 = "CHECK_BUY_MOVE_15";

    public const string CHECK_BUY_MOVE_10 = "CHECK_BUY_MOVE_10";

    public const string CHECK_BUY_SALE_BOOSTER = "CHECK_BUY_SALE_BOOSTER";

    /// <summary>
    /// NumberLose and Sale use mixed case and carry no CHECK prefix, unlike most const keys in this
    /// region.
    /// </summary>
    public const string NUMBER_LOSE = "NumberLose";

    public const string Sale = "Sale";
    #endregion
    /// <summary>
    /// A plain static field rather than const, so its value can be reassigned at run time.
    /// </summary>
    public static string LINK_GAME_ANDROID = "https://play.google.com/store/apps/details?id=com.candy.blast.mania.sugar.fever.crash";


    #region DataSource Key
    /// <summary>
    /// From here on the fields are static and not readonly; an assignment anywhere changes the key
    /// for all code that reads the field afterwards.
    /// </summary>
    public static string highestLevelPassed = "highestLevelPassed";
    public static string star = "star";
    public static string score = "score";
    public static string recentLevel = "recentLevel";
    public static string latestTimerSaved = "latestTimerSaved";
    public static string timeCountered = "timeCountered";
    /// <summary>
    /// The field name and the stored key differ: currentGolds reads and writes under "totalGolds".
    /// </summary>
    public static string currentGolds = "totalGolds";
    public static string currentLives = "currentLives";
    public static string soundEffect = "soundEffect";
    /// <summary>
    /// Likewise, backgroudMusic maps to the key "bgmEffect".
    /// </summary>
    public static string backgroudMusic = "bgmEffect";
    public static string infinityLiveStatus = "infinityLiveStatus";
    public static string infinityLiveRemainningTime = "infinityLiveRemainningTime";
    #endregion

    #region Scenes
    /// <summary>
    /// loadingScene, the sound key Loading and LoadingScreen below all hold "Loading", so comparing
    /// values cannot tell which was meant.
    /// </summary>
    public static string loadingScene = "Loading";
    public static string gamePlay = "GamePlay";
    public static string levelMap = "LevelMap";
    /// <summary>
    /// Region labels have no effect on the values; isSyncUserDataToServer and the entries after it
    /// are grouped under Scenes only by that label.
    /// </summary>
    public static string isSyncUserDataToServer = "isSyncUserDataToServer";
    public static string FINISHED_RATE_GAME = "FINISHED_RATE_GAME";
    /// <summary>
    /// LOSE_LEVEL stores "LoseLevel" while LOSE_THREE_LEVEL stores its own name, and the const
    /// CHECK_LOSE keys above are different strings again.
    /// </summary>
    public static string LOSE_LEVEL = "LoseLevel";

    public static string LOSE_THREE_LEVEL = "LOSE_THREE_LEVEL";

    public static string CheckFirstPurchase = "CheckFirstPurchase";
    public static string CheckStarterpack = "CheckStarterpack";
    #endregion

    #region Sound Key
    public static string Loading = "Loading";
    public static string LoadingSplash = "LoadingSplash";
    public static string BGStartMenu = "BGStartMenu";
    public static string Buttonclick = "Buttonclick";
    public static string Popup_open = "Popup_open";
    public static string Popup_close = "Popup_close";
    public static string Goldfx = "Goldfx";
    public static string heartfx = "heartfx";
    public static string Giftopen = "Giftopen";
    public static string Wheel = "Wheel";
    public static string Notification = "Notification";
    public static string MapBG = "MapBG";
    /// <summary>
    /// The Fxobject keys come in pairs for 1 to 4, one ending in 1 and one in n, giving eight
    /// separate strings.
    /// </summary>
    public static string Fxobject11 = "Fxobject11";
    public static string Fxobject1n = "Fxobject1n";
    public static string Fxobject21 = "Fxobject21";
    public static string Fxobject2n = "Fxobject2n";
    public static string Fxobject31 = "Fxobject31";
    public static string Fxobject3n = "Fxobject3n";
    public static string Fxobject41 = "Fxobject41";
    public static string Fxobject4n = "Fxobject4n";
    public static string BGgameplay1 = "BGgameplay1";
    public static string BGgameplay2 = "BGgameplay2";
    public static string BGgameplay3 = "BGgameplay3";
    public static string Target = "Target";
    public static string Victory = "Victory";
    /// <summary>
    /// Star holds the same text as _Star below, and it differs from the saved-data key star only in
    /// case, just as Score differs from score.
    /// </summary>
    public static string Star = "Star";
    public static string Score = "Score";
    public static string Lose = "Lose";

    #region Effect Gameplay
    /// <summary>
    /// This Effect Gameplay region sits inside the Sound Key region; the nesting only groups the
    /// fields.
    /// </summary>
    public static string Start = "Start";
    public static string swap = "swap";
    public static string Drop = "Drop";
    public static string explosion = "explosion";
    public static string hint = "hint";
    public static string endexplosion = "endexplosion";
    public static string Suffle = "Suffle";
    public static string shovel = "shovel";
    public static string Toaster = "Toaster";
    public static string Rollingpin = "Rollingpin";
    public static string lighting = "lighting";
    public static string firemachine = "firemachine";
    public static string SEmove = "SEmove";
    public static string icebroken = "icebroken";
    public static string beeswaxbroken = "beeswaxbroken";
    public static string lidbroken = "lidbroken";
    public static string jellybroken = "jellybroken";
    public static string topping = "topping";
    public static string enemyshock = "enemyshock";
    public static string enemydie = "enemydie";
    public static string enemysmile = "enemysmile";
    public static string spidersneezing = "spidersneezing";
    /// <summary>
    /// The six praise keys from Excellent to Incredible are separate strings, each matching its
    /// field name.
    /// </summary>
    public static string Excellent = "Excellent";
    public static string Great = "Great";
    public static string Wonderful = "Wonderful";
    public static string Fantastic = "Fantastic";
    public static string Awesome = "Awesome";
    public static string Incredible = "Incredible";
    public static string FiveMoveLeft = "FiveMoveLeft";
    public static string SECompleted = "SECompleted";
    public static string BakingDash = "BakingDash";
    public static string TargetCompleted = "TargetCompleted";
    public static string BoosterSelect = "BoosterSelect";
    /// <summary>
    /// FireMachine differs from firemachine above only in case, so the two are separate keys
    /// wherever comparison is case-sensitive.
    /// </summary>
    public static string FireMachine = "FireMachine";
    public static string StarCompleted = "StarCompleted";
    #endregion
    #endregion

    #region Tracking Key

    #region Action screen_tracking

    /// <summary>
    /// The tracking keys below are plain strings, and many repeat across screens, so a single value
    /// such as "Open" does not identify its screen on its own.
    /// </summary>
    public static string ScreenAction_Tracking = "Screen";

    #region Loading screen
    public static string LoadingScreen = "Loading";
    /// <summary>
    /// Loading_Open, StartMenu_Open and Roadmap_Open all hold "Open".
    /// </summary>
    public static string Loading_Open = "Open";
    #endregion

    #region StartMenu screen
    public static string StartMenuScreen = "StartMenu";
    public static string StartMenu_Open = "Open";
    public static string Click_PlayBTN = "PlayBTNClick";
    public static string Click_FacebookBTN = "FacebookBTNClick";
    public static string Click_SettingBTNStartMenuScreen = "SettingBTNClick";
    public static string Click_MoregameBTN = "MoregameBTNClick";
    #endregion

    #region Roadmap screen
    /// <summary>
    /// RoadmapUI and LevelSelect both hold "Roadmap".
    /// </summary>
    public static string RoadmapUI = "Roadmap";
    public static string Roadmap_Open = "Open";
    public static string Gold_Click = "GoldClick";
    public static string Gold_Open = "GoldOpen";
    public static string Lives_Click = "LivesClick";
    public static string Lives_Open = "LivesOpen";
    public static string Messenges_Click = "MessengesClick";
    public static string Message_Open = "MessageOpen";
    public static string FBFriends_Click = "FBFriendsClick";
    public static string FBFriends_Open = "FBFriendsOpen";
    public static string MapProgress_Click = "MapProgressClick";
    public static string MapProgress_Open = "MapProgressOpen";
    public static string HotDeal_Click = "HotDealClick";
    public static string HotDeal_Open = "HotDealOpen";
    public static string Click_NewBrarirex = "ClickNewBrarirex";
    /// <summary>
    /// Click_SettingBTNRoadmapUI and Click_SettingBTNStartMenuScreen hold different texts, so the
    /// two buttons stay distinct by value.
    /// </summary>
    public static string Click_SettingBTNRoadmapUI = "SettingRoadmapClick";
    public static string Click_DictionaryBTN = "ClickDictionaryBTN";
    public static string Click_QuestionBTN = "QuestionBTNClick";
    #endregion

    #region Messenger
    public static string Messenger = "Messenger";
    public static string Moregame_Tab = "MoregameTab";
    public static string Moregame_Click = "MoregameClick";
    public static string News_Tab = "NewsTab";
    public static string News_Click = "NewsClick";
    #endregion

    #region Setting
    public static string Setting = "Setting";
    public static string Off_Sound = "SoundOff";
    public static string Off_Music = "MusicOff";
    public static string Off_Notification = "NotificationOff";
    public static string Connect_facebook = "ConnectFB";
    public static string Privacy_Policy = "PrivacyPolicy";
    public static string Restore_Purchase = "RestorePurchase";
    public static string EULA = "EULA";
    #endregion

    #region Level Select
    public static string LevelSelect = "Roadmap";
    /// <summary>
    /// The value is "LevelCick", not the field name; match against this field rather than typing
    /// the text.
    /// </summary>
    public static string Click_Level_ = "LevelCick";
    #endregion


    #region Level Open
    /// <summary>
    /// LevelOpen stores "PreStart" while Open_Level_ stores "LevelOpen", so the name of one field
    /// is the value of the other.
    /// </summary>
    public static string LevelOpen = "PreStart";
    public static string Open_Level_ = "LevelOpen";
    #endregion

    #region Level Play
    /// <summary>
    /// LevelPlay and Play_Level_ hold the same text.
    /// </summary>
    public static string LevelPlay = "LevelPlay";
    public static string Play_Level_ = "LevelPlay";
    #endregion

    #endregion

    #region Action monetizations_tracking
    public static string Monetizations_Tracking = "Monetize";

    #region IAP_Gold
    /// <summary>
    /// IAP_Gold and IAP_HotDeal below both hold "IAP".
    /// </summary>
    public static string IAP_Gold = "IAP";
    /// <summary>
    /// The Gold keys run 01 to 06 in their values while the field names use 1 to 6, with six Click
    /// keys and six Buy keys.
    /// </summary>
    public static string Gold_1_Click = "Gold01Click";
    public static string Gold_2_Click = "Gold02Click";
    public static string Gold_3_Click = "Gold03Click";
    public static string Gold_4_Click = "Gold04Click";
    public static string Gold_5_Click = "Gold05Click";
    public static string Gold_6_Click = "Gold06Click";
    public static string Gold_1_Buy = "Gold01Buy";
    public static string Gold_2_Buy = "Gold02Buy";
    public static string Gold_3_Buy = "Gold03Buy";
    public static string Gold_4_Buy = "Gold04Buy";
    public static string Gold_5_Buy = "Gold05Buy";
    public static string Gold_6_Buy = "Gold06Buy";
    #endregion

    #region Hotdeal
    public static string IAP_HotDeal = "IAP";
    /// <summary>
    /// Five hot deals, each with a Show, a Click and a Buy key; the values use two-digit numbers.
    /// </summary>
    public static string HotDeal01_Show = "Deal01Show";
    public static string HotDeal02_Show = "Deal02Show";
    public static string HotDeal03_Show = "Deal03Show";
    public static string HotDeal04_Show = "Deal04Show";
    public static string HotDeal05_Show = "Deal05Show";
    public static string HotDeal01_Click = "Deal01Click";
    public static string HotDeal02_Click = "Deal02Click";
    public static string HotDeal03_Click = "Deal03Click";
    public static string HotDeal04_Click = "Deal04Click";
    public static string HotDeal05_Click = "Deal05Click";
    public static string HotDeal01_Buy = "Deal01Buy";
    public static string HotDeal02_Buy = "Deal02Buy";
    public static string HotDeal03_Buy = "Deal03Buy";
    public static string HotDeal04_Buy = "Deal04Buy";
    public static string HotDeal05_Buy = "Deal05Buy";
    #endregion

    #region Gold
    /// <summary>
    /// Gold_Items stores "Gold", a different text from the Gold_Click and Gold_Open keys.
    /// </summary>
    public static string Gold_Items = "Gold";
    #endregion

    #region InfinityLive
    public static string InfinityLives_Click = "InfinityLivesClick";
    public static string InfinityLives_Buy = "InfinityLivesBuy";
    #endregion

    #region Booster
    /// <summary>
    /// Four boosters, each with a Click key and a Buy key.
    /// </summary>
    public static string Booster_01_Click = "Booster01Click";
    public static string Booster_02_Click = "Booster02Click";
    public static string Booster_03_Click = "Booster03Click";
    public static string Booster_04_Click = "Booster04Click";
    public static string Booster_01_Buy = "Booster01Buy";
    public static string Booster_02_Buy = "Booster02Buy";
    public static string Booster_03_Buy = "Booster03Buy";
    public static string Booster_04_Buy = "Booster04Buy";
    /// <summary>
    /// RewardAds stores the short text "Ads", and Buy_BonusMoves stores "BonusMoves" without the
    /// Buy part.
    /// </summary>
    public static string RewardAds = "Ads";
    public static string Buy_BonusMoves = "BonusMoves";
    #endregion

    #region Lucky Wheel
    /// <summary>
    /// Lucky_Wheel_Succes stores "WheelSucces", spelled as in its name; Wheel_1 to Wheel_5 hold
    /// Wheel01 to Wheel05.
    /// </summary>
    public static string Lucky_Wheel_Click = "WheelClick";
    public static string Lucky_Wheel_Succes = "WheelSucces";
    public static string Wheel_1 = "Wheel01";
    public static string Wheel_2 = "Wheel02";
    public static string Wheel_3 = "Wheel03";
    public static string Wheel_4 = "Wheel04";
    public static string Wheel_5 = "Wheel05";
    #endregion

    #region PreStart
    /// <summary>
    /// PreStart_Booster_Click stores "PreStartClick" while LevelOpen above stores "PreStart"; these
    /// are different keys.
    /// </summary>
    public static string PreStart_Booster_Click = "PreStartClick";
    public static string PreStart_Booster_Success = "PreStartSuccess";
    #endregion

    #endregion

    #region Action social_tracking
    public static string Social_Tracking = "Social";

    #region Login
    public static string User_Login = "Login";
    public static string Network_Tracking = "Network";
    public static string User_Request = "Request";
    public static string User_Friends = "Friends";
    public static string User_Shared = "Shared";
    public static string Online_Sessions = "OnlineSessions";
    public static string Offline_Sessions = "OfflineSessions";
    public static string On_Connect = "OnConnect";
    public static string Off_Connect = "OffConnect";
    #endregion

    #region FB Ask Live
    public static string AskLives_Click = "AskLivesClick";
    public static string AskLives_Sent = "AskLivesSent";
    /// <summary>
    /// Lives_Sent ("LivesSent") and AskLives_Sent ("AskLivesSent") differ only by the Ask prefix.
    /// </summary>
    public static string Lives_Sent = "LivesSent";
    public static string Lives_Got = "LivesGot";
    #endregion

    #region FB Invite
    public static string InviteFB_Click = "InviteFBClick";
    public static string InviteFB_Sent = "InviteFBSent";
    public static string InviteFB_All = "InviteFBAll";
    /// <summary>
    /// Friend_10 is singular in both name and value, unlike Friends_01 to Friends_50, so code must
    /// use the exact field.
    /// </summary>
    public static string Friends_01 = "Friends01";
    public static string Friends_05 = "Friends05";
    public static string Friend_10 = "Friend10";
    public static string Friends_20 = "Friends20";
    public static string Friends_35 = "Friends35";
    public static string Friends_50 = "Friends50";
    #endregion

    #region Share
    public static string Share_Click = "ShareClick";
    public static string Share_Success = "ShareSuccess";
    #endregion

    #endregion


    #region Action game_balance
    /// <summary>
    /// Several fields in this region share values: Level_Play_Level_, Level_Win_Level_,
    /// Level_Failed_Level_ and Level_BuyMoves_Level_ all hold "LV", and each LevelBalance field
    /// ending in _Level_ holds "Level".
    /// </summary>
    public static string LevelBalance_WinLose = "BalanceLevel";

    #region start level
    public static string Level_Play = "LVPlay";
    public static string Level_Play_Level_ = "LV";
    #endregion

    #region win/die level
    public static string Level_Win = "LVWin";
    public static string Level_Win_Level_ = "LV";
    public static string Level_Failed = "LVFailed";
    public static string Level_Failed_Level_ = "LV";
    #endregion

    #region buy move level
    public static string Level_BuyMoves = "LVBuyMoves";
    public static string Level_BuyMoves_Level_ = "LV";
    #endregion

    #region level end
    public static string LevelBalance_Stars = "BalanceStars";
    public static string LevelBalance_Stars_Level_ = "Level";
    /// <summary>
    /// _Move stores "Moves", plural, unlike its name.
    /// </summary>
    public static string _Star = "Star";

    public static string LevelBalance_Moves = "BalanceMoves";
    public static string LevelBalance_Moves_Level_ = "Level";
    public static string _Move = "Moves";

    public static string LevelBalance_LoseReason = "BalanceLoseReason";
    public static string LevelBalance_LoseReason_Level_ = "Level";
    /// <summary>
    /// Target_20 to Target_99 are five separate keys; the numbers exist only in the text, and
    /// nothing here computes them.
    /// </summary>
    public static string Target_20 = "Target20";
    public static string Target_40 = "Target40";
    public static string Target_60 = "Target60";
    public static string Target_80 = "Target80";
    public static string Target_99 = "Target99";
    #endregion

    #region Boosters
    public static string LevelBalance_Boosters = "BalanceBoosters";
    /// <summary>
    /// These hold "BoosterType" and "Level", and "Level" is also the value of the other
    /// LevelBalance level fields.
    /// </summary>
    public static string LevelBalance_Boosters_BoosterType_ = "BoosterType";
    public static string LevelBalance_Boosters_Level_ = "Level";
    #endregion

    #region Bonus Game
    public static string BonusGame_Balance = "BonusGame";
    #endregion

    #region Game Reward

    #region Lucky Wheel
    /// <summary>
    /// Lucky_Wheel holds "Wheel", the same text as the sound key Wheel, so the two cannot be told
    /// apart by value.
    /// </summary>
    public static string Lucky_Wheel = "Wheel";
    public static string Spin_reward_ = "Reward";
    #endregion

    #region Star chest
    public static string Star_chest = "StarChest";
    /// <summary>
    /// The Available and Got texts are shared by Star_chest and Friends_Progress_Gift; only the
    /// group keys Star_chest and Friends_Progress_Gift tell them apart.
    /// </summary>
    public static string Star_chest_Available_ = "Available";
    public static string Star_chest_Got_ = "Got";
    #endregion

    #region Friends_Progress_Gift
    public static string Friends_Progress_Gift = "FriendsProgress";
    public static string Friends_Progress_Gift_Available_ = "Available";
    public static string Friends_Progress_Gift_Got_ = "Got";
    #endregion

    #endregion

    #endregion

    #endregion
}
