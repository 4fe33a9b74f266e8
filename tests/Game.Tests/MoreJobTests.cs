/*
 * Drives the game through scripted "click", "wait" and "key" commands on a Play or World harness,
 * then asserts on the game state, saved prefs, balances and the list of ads shown. The tests cover
 * ad rewards, the loss-based easing of refills, a developer level loader and a developer wipe key.
 * Most tests share RunOutOfMovesOnLevelFour, which leaves level 4 in PreGameOver with the ad
 * service ready. They also share WaitUntil, which polls in simulated half seconds. Several tests
 * compare Advertisement.Shown as a whole list of placement names, so its contents at the start of
 * a test matter.
 */
using System;
using System.Collections.Generic;
using System.IO;
using CodeStage.AntiCheat.ObscuredTypes;
using MasterChief;
using Newtonsoft.Json.Linq;
using SugarFactory;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Xunit.Abstractions;
using Play = Game.Tests.PlayJobTests.Play;
using World = Game.Tests.SocialJobTests.World;

namespace Game.Tests
{
    /// <summary>Ad jobs 10, 18, 21, 32 (through the Unity Ads stand-in), adaptive difficulty 41, dev level loader 45 and the dev wipe key 46.</summary>
    public class MoreJobTests
    {
        /// <summary>
        /// xUnit's per-test output; it is passed to every Play, and the wheel test writes the World
        /// log to it.
        /// </summary>
        readonly ITestOutputHelper log;
        public MoreJobTests(ITestOutputHelper log) { this.log = log; }

        /// <summary>
        /// Casts the id of the FSM's current state to GameState; it reads GameController.Instance,
        /// so it only works while a gameplay scene has a controller.
        /// </summary>
        static GameState State { get { return (GameState)GameController.Instance.GameFsm.GetCurrentState().Id; } }

        /// <summary>
        /// Delegates to PlayJobTests.Shown so every test class judges panel visibility the same
        /// way.
        /// </summary>
        static bool Shown(UICanvas panel) { return PlayJobTests.Shown(panel); }

        /// <summary>
        /// Returns an object of type T from the loaded scenes, or null if there is none, so call it
        /// only after the scene's wait has run.
        /// </summary>
        static T Find<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType<T>(); }

        /// <summary>Runs simulated half seconds until done holds (web answers come on their own threads), at most a minute.</summary>
        static void WaitUntil(Action<string> run, Func<bool> done)
        {
            // Stops as soon as done holds, after at most 120 half-second waits (60 simulated
            // seconds); the Assert then fails the test instead of letting it go on in a stale
            // state.
            for (int i = 0; i < 120 && !done(); i++) run("wait 0.5");
            Assert.True(done());
        }

        /// <summary>
        /// Level 4 until out of moves, with the ad service (which a level starts) ready: opened from the main menu
        /// (levels 1-3 saved as passed) or, with retry, from its result panel; then played away from the cream.
        /// </summary>
        static void RunOutOfMovesOnLevelFour(Play p, bool retry = false)
        {
            // Records the current output length so the IndexOf below only matches a PreStartPanel
            // line printed after this point, not one left from an earlier level in the same Play.
            int mark = p.Out.ToString().Length;
            if (retry) p.Run("click retryButton");
            else
            {
                // Saves index 2 as reached so levels 1-3 count as passed; "wait 3" gives the map
                // time to load before Level4 is clicked.
                PlayerDataManager.Instance.saveLevelReached(2);
                p.Run("click Play", "wait 3", "click Level4");
            }
            // Waits for both the panel line and Advertisement.IsReady, because the level starts
            // the ad service and the later ad buttons need it.
            WaitUntil(s => p.Run(s), () => p.Out.ToString().IndexOf("[panel PreStartPanel]", mark) >= 0 && Advertisement.IsReady());
            p.Run("click btnPlay", "wait 1");
            // AwayFromCream spends the moves without meeting the goal, so the level must end in
            // PreGameOver; the final half second lets the end panel appear.
            PlayJobTests.PlayOut(p, PlayJobTests.AwayFromCream);
            Assert.Equal(GameState.PreGameOver, State);
            p.Run("wait 0.5");
        }

        [Fact]
        public void OutOfMovesAnAdGivesFiveMovesAndTheThirdAdOfTheDayIsTheLast()
        {
            using (new World())
            using (Play p = new Play(log))
            {
                // Two of the day's three ads already watched today (the panel's own saved counter).
                PlayerPrefs.SetInt("ShowAdsMove", 2);
                // Marks the daily counter as reset now, so it is still the same day and the saved
                // 2 is not cleared.
                PlayerPrefs.SetString("CheckNewDayResetMove", DateTime.Now.ToString());
                RunOutOfMovesOnLevelFour(p);
                GameController gc = GameController.Instance;
                Assert.True(Shown(UIController.Instance.preEndPanel));

                p.Run("click btnWatchVideoMoves", "wait 0.5");
                // Right after the click the ad has not finished, so moves are still 0; one more
                // second plays it and adds the 5 moves.
                Assert.Equal(0, (int)gc.Moves);
                p.Run("wait 1");
                Assert.Equal(new[] { "rewardedVideo" }, Advertisement.Shown);
                Assert.Equal(5, (int)gc.Moves);
                Assert.Equal(GameState.WaitingUser, State);
                Assert.False(Shown(UIController.Instance.preEndPanel));
                // The watched ad raises the day's counter from 2 to 3, the daily limit.
                Assert.Equal(3, PlayerPrefs.GetInt("ShowAdsMove"));

                // Out of moves again the same day: the ad button is off.
                PlayJobTests.PlayOut(p, PlayJobTests.AwayFromCream);
                p.Run("wait 2");
                Assert.True(Shown(UIController.Instance.gameOverPanel));
                // Remembers the ad count so the retry can be shown to play no further ad.
                int ads = Advertisement.Shown.Count;
                RunOutOfMovesOnLevelFour(p, true);
                Assert.True(Shown(UIController.Instance.preEndPanel));
                p.Run("click btnWatchVideoMoves", "wait 2");
                // The harness prints this error when the named button is inactive, which proves
                // the fourth ad of the day is refused.
                Assert.Contains("error: no active button or toggle named 'btnWatchVideoMoves'", p.Out.ToString());
                Assert.Equal(0, (int)GameController.Instance.Moves);
                Assert.Equal(ads, Advertisement.Shown.Count);
            }
        }

        [Fact]
        public void TheFirstGameOverEverShowsAnInterstitialThenEveryThirdOne()
        {
            using (new World())
            using (Play p = new Play(log))
            {
                List<int> shownAt = new List<int>();
                for (int gameOver = 1; gameOver <= 4; gameOver++)
                {
                    // The first game over opens level 4 from the main menu; later ones retry from
                    // the result panel.
                    RunOutOfMovesOnLevelFour(p, gameOver > 1);
                    int before = Advertisement.Shown.Count;
                    p.Run("click btnGiveUp", "wait 0.5");
                    Assert.Equal(GameState.GameOver, State);
                    Assert.True(Shown(UIController.Instance.gameOverPanel));
                    // Notes which game overs added an ad, giving the pattern 1 and 4 checked after
                    // the loop.
                    if (Advertisement.Shown.Count > before) shownAt.Add(gameOver);
                    // The game-over panel is still up 1.5 seconds later, so the interstitial does
                    // not replace it.
                    p.Run("wait 1.5");
                    Assert.True(Shown(UIController.Instance.gameOverPanel));
                }
                Assert.Equal(new[] { 1, 4 }, shownAt);
                // Both interstitials use the "video" placement, unlike the "rewardedVideo"
                // placement of the reward ads.
                Assert.Equal(new[] { "video", "video" }, Advertisement.Shown);
            }
        }

        [Fact]
        public void AnAdBeforeALevelStartsItWithTheLevelsBoosterForFree()
        {
            using (new World())
            using (Play p = new Play(log))
            {
                // Opens level 1 without pressing play, so it waits at the pre-start panel that the
                // moveCount check reads.
                p.OpenLevel(1, false);
                // The panel shows the level's 20 moves.
                Assert.Equal("20", Host.Build.Get<Text>(UIController.Instance.preStartPanel, "moveCount").text);
                WaitUntil(s => p.Run(s), () => Advertisement.IsReady());
                PreStartBoosterPanel free = Find<PreStartBoosterPanel>();
                p.Run("click btnFreeBooster", "wait 0.5");
                Assert.True(Shown(free));

                p.Run("click btnWatchVideoBooster");
                // Waits until the ad has actually been shown; the extra wait and Settle let the
                // reward start the level.
                WaitUntil(s => p.Run(s), () => Advertisement.Shown.Count > 0);
                p.Run("wait 1.5");
                p.Settle();
                Assert.Equal(new[] { "rewardedVideo" }, Advertisement.Shown);
                Assert.False(Shown(free));
                Assert.False(Shown(UIController.Instance.preStartPanel));
                Assert.Equal(GameState.WaitingUser, State);
                // Level 1's booster is the rainbow chip; the player's own stock is untouched.
                Assert.Equal(1, PlayJobTests.Specials(GameController.Instance, (int)ChipType.SevenColor, (int)ChipType.SevenColor));
                // The free booster comes from the ad, so the saved Candy7mau stock stays at 3.
                Assert.Equal(3, PlayerDataManager.Instance.GetNumberPrestartBooster((int)PreStartBoosterType.Candy7mau));
                // The booster adds no moves; level 1 still has its 20.
                Assert.Equal(20, (int)GameController.Instance.Moves);
            }
        }

        [Fact]
        public void AWheelAdGivesASpinThenTheCooldownBlocksAdSpinsForFourHours()
        {
            using (World w = new World())
            {
                try
                {
                    w.Launch();
                    w.Run("wait 5", "click Play");
                    // Polls until the map scene is active, as the scene load after "click Play"
                    // can take longer than a fixed wait.
                    WaitUntil(s => w.Run(s), () => SceneManager.GetActiveScene().name == "LevelMap");
                    // The day's free spin first; the ad service started with the program, so the same
                    // showing of the wheel takes the ad spin.
                    w.Run("click btnWheel", "wait 1", "click btnSpin", "wait 4");
                    PopupWheelLuckySpin wheel = Find<PopupWheelLuckySpin>();
                    PlayerDataManager data = PlayerDataManager.Instance;
                    // After the day's free spin the button asks for an ad to earn the next spin.
                    Assert.Equal("Get Spin", wheel.btnSpinTitle.text);

                    w.Run("click btnWatchVideo");
                    WaitUntil(s => w.Run(s), () => wheel.btnSpinTitle.text == "Spin");
                    w.Run("click btnSpin", "wait 4");
                    Assert.Equal(new[] { "rewardedVideo" }, Advertisement.Shown);
                    // The first ad spin lands on one Teeth booster and starts the 4-hour cooldown.
                    Assert.True(wheel.listReward[0].activeSelf);
                    Assert.Equal(1, data.getBooster((int)BoosterType.Teeth));
                    // A countdown just under four hours replaces the title once the ad spin is
                    // used.
                    Assert.StartsWith("3:59:", wheel.btnSpinTitle.text);

                    // During the cooldown an ad still plays, but earns no spin.
                    w.Run("click btnWatchVideo");
                    WaitUntil(s => w.Run(s), () => Advertisement.Shown.Count == 2);
                    w.Run("wait 2", "click btnSpin", "wait 4");
                    // The spin click does nothing in the cooldown: the wheel is idle, balances are
                    // unchanged and the ad counter stays at 1.
                    Assert.False(wheel.wheel.IsSpinning);
                    Assert.Equal(1, data.getBooster((int)BoosterType.Teeth));
                    Assert.Equal(0, data.getGold());
                    Assert.Equal(5, TimerManager.Instance.lives);
                    Assert.Equal(1, ObscuredPrefs.GetInt("watchAdsCountered"));

                    // Moves the game's unbiased clock four hours and one minute ahead so the
                    // cooldown has expired.
                    UnbiasedTime.Instance.offset = TimeSpan.FromHours(4) + TimeSpan.FromMinutes(1);
                    w.Run("wait 1");
                    Assert.Equal("Get Spin", wheel.btnSpinTitle.text);
                    w.Run("click btnWatchVideo");
                    WaitUntil(s => w.Run(s), () => wheel.btnSpinTitle.text == "Spin");
                    w.Run("click btnSpin", "wait 4");
                    // The second ad spin keeps its roll (seed 1: a life) and restarts the cooldown.
                    Assert.Equal(2, ObscuredPrefs.GetInt("watchAdsCountered"));
                    // Lives go from 5 to 6, the life won by the second ad spin.
                    Assert.Equal(6, TimerManager.Instance.lives);
                    Assert.StartsWith("3:59:", wheel.btnSpinTitle.text);
                    Assert.DoesNotContain("error:", w.Log.ToString());
                }
                finally
                {
                    // The finally block runs even when an assert fails; it keeps the World log and
                    // resets the clock offset so later tests see real time.
                    log.WriteLine(w.Log.ToString());
                    UnbiasedTime.Instance.offset = TimeSpan.Zero;
                }
            }
        }

        /// <summary>Colour (chip type 1..6) of every simple chip on the board with its ItemInfo (a refill gets a new one).</summary>
        static Dictionary<ItemInfo, int> SimpleChips(GameController gc)
        {
            // Keyed by ItemInfo: a chip that only fell keeps its key, while a refilled chip brings
            // a new one, which lets the caller spot refills.
            Dictionary<ItemInfo, int> chips = new Dictionary<ItemInfo, int>();
            foreach (Slot s in gc.Slots)
                if (s.chip.Info.itemType >= 1 && s.chip.Info.itemType <= 6) chips[s.chip.Info] = s.chip.Info.itemType;
            return chips;
        }

        [Fact]
        public void AfterSixLossesRefillsSkipTheTwoSwappedOutColoursAndTheBoardStaysFull()
        {
            using (Play p = new Play(log))
            {
                // Recorded losses (not reset by a win); past five, with no easing time saved, type 2 applies at once.
                PlayerDataManager.Instance.SetNumberLoseNoResetLevel(0, 6);
                p.OpenLevel(1);
                GameController gc = GameController.Instance;
                Assert.True(gc.iSMakeEasyLevelType2);

                int refills = 0;
                // At most five moves, ending early if the level leaves WaitingUser.
                for (int move = 0; move < 5 && State == GameState.WaitingUser; move++)
                {
                    Dictionary<ItemInfo, int> before = SimpleChips(gc);
                    PlayJobTests.PlayOut(p, m => 0, 1);
                    // Every slot holds a chip after the move, so skipping the two colours never
                    // leaves gaps.
                    foreach (Slot s in gc.Slots) Assert.NotNull(s.chip);
                    // Each move picks two colours other than the yellow goal that its refills turn into yellow.
                    byte a1 = Host.Build.Get<byte>(gc, "chipA1"), a2 = Host.Build.Get<byte>(gc, "chipA2");
                    Assert.NotEqual(a1, a2);
                    foreach (KeyValuePair<ItemInfo, int> chip in SimpleChips(gc))
                        if (!before.ContainsKey(chip.Key))
                        {
                            refills++;
                            Assert.NotEqual(a1, chip.Value);
                            Assert.NotEqual(a2, chip.Value);
                        }
                }
                // Requires at least 10 refilled chips so the colour checks above did not pass on
                // an empty set.
                Assert.True(refills >= 10, refills + " refills");
            }
        }

        /// <summary>A level asset bundle file as the AssetBundle stand-in reads it, holding the given assets.</summary>
        internal static string Bundle(string dir, string file, params JObject[] assets)
        {
            string path = Path.Combine(dir, file);
            // A JSON object named "levels" whose assets array holds the given entries; the path is
            // returned for OpenFile.
            File.WriteAllText(path, new JObject { ["name"] = "levels", ["assets"] = new JArray(assets) }.ToString());
            return path;
        }

        [Fact]
        public void TheDevLoaderPlaysTheFirstLevelOfAChosenBundleAndRefusesOtherFiles()
        {
            using (Play p = new Play(log))
            {
                JObject data = JObject.Parse(File.ReadAllText(Path.Combine(Resources.DataRoot, "Map", "Level002.json")));
                // Thirteen moves mark the loaded level, so the later Moves check proves this
                // bundle's level is the one played.
                data["limitMoves"] = 13;
                JObject level = new JObject { ["name"] = "Custom", ["type"] = "LevelSetting", ["data"] = data };
                string good = Bundle(p.Dir, "good.bundle", level);
                // This bundle loads but holds only a GameConfig asset, giving the "no level
                // setting" message.
                string none = Bundle(p.Dir, "none.bundle", new JObject { ["name"] = "config", ["type"] = "GameConfig", ["data"] = new JObject() });
                string broken = Path.Combine(p.Dir, "broken.bundle");
                // Text that is not JSON, which gives the "failed to load" message.
                File.WriteAllText(broken, "not a bundle");

                // The dev scene, loaded by name as the host's --scene does.
                SceneManager.LoadScene("LoadLevelSetting");
                p.Run("wait 1");
                UI_FileBrowser browser = Find<UI_FileBrowser>(); // the file picker: OpenFile is the player choosing a file
                Text logger = Find<SettingLoader>().logger;

                browser.OpenFile(broken);
                p.Run("wait 1");
                Assert.Equal("Failed to load Asset Bundle!\n Choose other asset bundle!!!", logger.text);
                browser.OpenFile(none);
                p.Run("wait 1");
                Assert.Equal("NO level setting in this Asset Bundle!\n Choose other Asset Bundle!!!", logger.text);
                Assert.Equal("LoadLevelSetting", SceneManager.GetActiveScene().name);
                // After both refusals the scene and the 50 built-in levels are unchanged.
                Assert.Equal(50, GameManager.Instance.levelInfoList.Length);

                browser.OpenFile(good);
                p.Run("wait 3");
                Assert.Equal("GamePlay", SceneManager.GetActiveScene().name);
                // The good bundle replaces the level list with its single level.
                Assert.Equal("Custom", Assert.Single(GameManager.Instance.levelInfoList).name);
                Assert.Equal(13, (int)GameController.Instance.Moves);
                Assert.True(Shown(UIController.Instance.preStartPanel));
                p.Run("click btnPlay", "wait 1");
                // It is played as level 1, whose guided tutorial needs level 1's layout to take a swap.
                Assert.Equal(MasterChief.GameState.WaitingUser, PlayJobTests.Play.State);
            }
        }

        [Fact]
        public void KeyDWipesTheSavedProgressInADevRunOnly()
        {
            using (Play p = new Play(log))
            {
                PlayerDataManager data = PlayerDataManager.Instance;
                // Saves level 0 with 3 stars and a score of 5000, then adds 50 gold.
                data.saveGame(0, 3, 5000);
                data.addGold(50);
                p.Run("key D");
                // In a normal run key D changes nothing: level 0 is still reached and the gold is
                // kept.
                Assert.Equal(0, data.getLevelReached());
                Assert.Equal(50, data.getGold());
            }
            // This Play starts in the LoadLevelSetting scene, which makes it a dev run where key D
            // applies.
            using (Play p = new Play(log, 1, "LoadLevelSetting"))
            {
                PlayerDataManager data = PlayerDataManager.Instance;
                data.saveGame(0, 3, 5000);
                data.addGold(50);
                data.updateBooster((int)BoosterType.Teeth, 2);
                Assert.Equal(0, data.getLevelReached());

                p.Run("key D");
                // The wipe sets level reached to -1 (none) and zeroes stars, score, gold and
                // boosters.
                Assert.Equal(-1, data.getLevelReached());
                Assert.Equal(0, data.getStar(0));
                Assert.Equal(0, data.getScore(0));
                Assert.Equal(0, data.getGold());
                Assert.Equal(0, data.getBooster((int)BoosterType.Teeth));
            }
        }

        [Fact]
        public void OutOfMovesOnceTheSalesDayIsOverFiveMovesCostTheFullPrice()
        {
            using (new World())
            using (Play p = new Play(log))
            {
                // A move sale whose 24-hour window opened 25 hours ago, and 20 gold.
                PlayerDataManager data = PlayerDataManager.Instance;
                data.SaveSale(true);
                // The sale window started 25 hours ago, one hour past its 24, so the sale has
                // ended.
                data.SetStartCheckOneDay(DateTime.Now.AddHours(-25).ToString());
                // Adds the difference, so gold is exactly 20 whatever the starting balance was.
                data.addGold(20 - data.getGold());
                RunOutOfMovesOnLevelFour(p);
                Assert.True(Shown(UIController.Instance.preEndPanel));

                p.Run("click btnAddMoves", "wait 0.5");
                Assert.False(data.GetSale());
                // The purchase clears the ended sale and costs 15 gold at full price: 20 - 15 = 5
                // left, for 5 moves.
                Assert.Equal(5, data.getGold());
                Assert.Equal(5, (int)GameController.Instance.Moves);
            }
        }
    }
}
