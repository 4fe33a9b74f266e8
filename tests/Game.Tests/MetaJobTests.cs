/*
 * Plays the full game through GameHost's text commands (wait, click, key, pause, resume, quit) and
 * checks meta features by reading the game's singletons, the active scene, enabled canvases, the
 * engine's recorded device calls, UnityPurchasing.StandIn's purchase requests and
 * LocalNotification.Scheduled. Session owns one throwaway data folder, optionally seeds saved data
 * through PlayerDataManager before the host starts, and zeroes UnbiasedTime's offset on entry and
 * on Dispose because that clock is shared by every test in the process. Most tests reach the level
 * map through ToMap; the out-of-moves test instead uses PlayJobTests.Play with a level bundle
 * opened in the dev loader.
 */
using System;
using System.IO;
using System.Linq;
using Host;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.Headless;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    /// <summary>Jobs around the levels: lives popup (4), unlimited lives (26), gold shop (34), offers (35), lucky wheel (32), settings (37), notifications (38), back button and quit (24, main menu ↔ map).</summary>
    public class MetaJobTests
    {
        /// <summary>
        /// Passed on to PlayJobTests.Play, which writes its output there.
        /// </summary>
        readonly Xunit.Abstractions.ITestOutputHelper log;
        public MetaJobTests(Xunit.Abstractions.ITestOutputHelper log) { this.log = log; }

        /// <summary>A fresh game on a temp data folder; save, when given, first writes the player's saved data through the game's own setters.</summary>
        sealed class Session : IDisposable
        {
            /// <summary>
            /// GUID-named so each session owns its folder; Dispose deletes it with everything the
            /// game saved.
            /// </summary>
            readonly string dir = Path.Combine(Path.GetTempPath(), "meta-job-" + Guid.NewGuid().ToString("N"));
            public readonly StringWriter Output = new StringWriter();
            public readonly GameHost Game;

            /// <summary>
            /// With save null the game starts on an empty folder, so gold, lives and spins are the
            /// game's defaults.
            /// </summary>
            public Session(Action<PlayerDataManager> save = null)
            {
                // Zeroed first because another test may have moved the shared clock forward (the
                // unlimited-lives test shifts it by six hours).
                UnbiasedTime.Instance.offset = TimeSpan.Zero;
                if (save != null)
                {
                    // Seeding rebuilds the engine on this folder and writes through the game's own
                    // setters before GameHost is built, so the game boots on that saved data.
                    Engine.Reset(dir, 1);
                    Engine.LogHandler = s => { };
                    save(PlayerDataManager.Instance);
                }
                Game = new GameHost(dir, 1, Output);
            }

            /// <summary>
            /// Every command must return true; the line is the failure message, so a failing
            /// command names itself. "quit" returns false, which is why tests run it through
            /// Game.Run directly.
            /// </summary>
            public void Run(params string[] lines)
            {
                foreach (string line in lines) Assert.True(Game.Run(line), line);
            }

            /// <summary>The output written since the mark (a length of Output).</summary>
            public string Since(int mark) { return Output.ToString().Substring(mark); }

            /// <summary>
            /// Pair with Since to look only at later output: with Mark 120, Since(120) returns
            /// everything written from index 120 on.
            /// </summary>
            public int Mark { get { return Output.ToString().Length; } }

            public void Dispose()
            {
                // Puts the clock back to real time before the next test, then removes the folder.
                UnbiasedTime.Instance.offset = TimeSpan.Zero;
                if (Directory.Exists(dir)) Directory.Delete(dir, true);
            }
        }

        static string Scene { get { return SceneManager.GetActiveScene().name; } }

        static int Gold { get { return PlayerDataManager.Instance.getGold(); } }

        /// <summary>
        /// A popup counts as shown only while its Canvas component is enabled, not merely while its
        /// object exists; false when no UICanvas has that name.
        /// </summary>
        static bool Shown(string panel)
        {
            UICanvas found = UnityEngine.Object.FindObjectsOfType<UICanvas>().FirstOrDefault(c => c.name == panel);
            return found != null && found.GetComponent<Canvas>().enabled;
        }

        /// <summary>Whether the map's top bar still shows that offer button.</summary>
        static bool Offer(string button)
        {
            // activeSelf reads the button's own flag, regardless of whether its parents are
            // active.
            return Build.Get<UnityEngine.UI.Button>(UiLevelMapController.Instance.uiTopPanel, button).gameObject.activeSelf;
        }

        static void ToMap(Session s)
        {
            // Five seconds for startup to reach the main menu, then Play and three seconds for the
            // map scene to load.
            s.Run("wait 5", "click Play", "wait 3");
            Assert.Equal("LevelMap", Scene);
        }

        [Fact]
        public void WithNoLivesALevelOpensTheLivesPopupAndGoldBuysUnlimitedLivesThatLastSixHours()
        {
            // Saved with 0 lives and 150 gold, enough for unlimited lives.
            using (Session s = new Session(p => { p.SaveCurrentLives(0); p.addGold(150); }))
            {
                ToMap(s);
                Assert.Equal(0, TimerManager.Instance.lives);

                // With no lives, clicking a level keeps the map scene and opens the lives popup
                // instead.
                s.Run("click Level1", "wait 3");
                Assert.Equal("LevelMap", Scene);
                Assert.True(Shown("PopupGetLive"));

                // Unlimited lives cost 150 − 50 = 100 gold and start a six-hour timer; the range
                // allows for time passed during the waits.
                s.Run("click btnBuyInfinity", "wait 1");
                Assert.Equal(50, Gold);
                Assert.True(PlayerDataManager.Instance.getInfinityLiveStatus());
                Assert.InRange(TimerManager.Instance.infinityCooldownTimer.TotalHours, 5.9, 6.0);
                // A second purchase while unlimited lives are active charges nothing: gold stays
                // 50.
                s.Run("click btnBuyInfinity", "wait 1");
                Assert.Equal(50, Gold);

                // The level opens with 0 lives because unlimited lives are active.
                s.Run("click Level1", "wait 3");
                Assert.Equal("GamePlay", Scene);
                Assert.Equal(0, TimerManager.Instance.lives);
                // Restored on the scene load, the item keeps counting down in the level.
                Assert.InRange(TimerManager.Instance.infinityCooldownTimer.TotalHours, 5.9, 6.0);

                // Moving the shared clock 6 h 1 min ahead expires the item; one frame-step later
                // the status is off and the remaining time is negative.
                UnbiasedTime.Instance.offset = TimeSpan.FromHours(6) + TimeSpan.FromMinutes(1);
                s.Run("wait 1");
                Assert.False(PlayerDataManager.Instance.getInfinityLiveStatus());
                Assert.True(TimerManager.Instance.infinityCooldownTimer < TimeSpan.Zero);
            }
        }

        [Fact]
        public void UnlimitedLivesWithTooLittleGoldOpenTheGoldShopAndChargeNothing()
        {
            // 60 gold is below the 100 that unlimited lives cost.
            using (Session s = new Session(p => { p.SaveCurrentLives(0); p.addGold(60); }))
            {
                ToMap(s);
                s.Run("click Level1", "wait 1", "click btnBuyInfinity", "wait 1");
                Assert.True(Shown("PopupGetGold"));
                Assert.Equal(60, Gold);
                Assert.False(PlayerDataManager.Instance.getInfinityLiveStatus());

                // Closing both popups and clicking the level again brings the lives popup back;
                // the map stays active since lives are still 0.
                s.Run("click btnCloseGold", "click btnCloseLives", "wait 1", "click Level1", "wait 3");
                Assert.Equal("LevelMap", Scene);
                Assert.True(Shown("PopupGetLive"));
            }
        }

        [Fact]
        public void AGoldPackIsGrantedNeitherUnpaidNorWhenItsReceiptFailsValidation()
        {
            using (Session s = new Session())
            {
                ToMap(s);
                // Clicking a pack only sends its product id to the store; no gold is added without
                // a completed payment.
                s.Run("click btnAddGold", "wait 1", "click btnPackage1", "wait 1");
                Assert.Equal(new[] { "package_1" }, UnityPurchasing.StandIn.PurchaseRequests);
                Assert.Equal(0, Gold);

                // The store reports this one paid; PaymentListener's receipt check still refuses it
                // (no store keys), so MCPaymentManager grants nothing.
                UnityPurchasing.StandIn.AllowNextPurchaseForTest();
                // The store reports this purchase paid, yet gold stays 0.
                s.Run("click btnPackage3", "wait 1");
                Assert.Equal(0, Gold);
            }
        }

        [Fact]
        public void FirstPurchaseAndStarterPackOffersOpenFromTheMapAndAskTheStoreForTheirProducts()
        {
            using (Session s = new Session())
            {
                ToMap(s);
                s.Run("click btnFirstPurchase", "wait 1");
                Assert.True(Shown("PopupFirstPurchase"));
                s.Run("click btnBuyFirstPurchase", "wait 1");
                s.Run("click btnCloseFirstPurchase", "wait 1", "click btnStarterPack", "wait 1");
                Assert.True(Shown("PopupStarterPack"));
                s.Run("click btnBuyStarterPack", "wait 1");

                // Both offers reached the store, in click order, with their own product ids.
                Assert.Equal(new[] { "first_purchase", "starter_pack" }, UnityPurchasing.StandIn.PurchaseRequests);
                Assert.Equal(0, Gold);
                // Nothing completed, so both offer buttons stay on the map's top bar.
                Assert.True(Offer("btnFirstPurchase"));
                Assert.True(Offer("btnStarterPack"));
            }
        }

        [Fact]
        public void TheWheelGivesOneFreeSpinADayAndOffersAnAdInsteadOfASecond()
        {
            using (Session s = new Session())
            {
                ToMap(s);
                s.Run("click btnWheel", "wait 1");
                PopupWheelLuckySpin wheel = UnityEngine.Object.FindObjectOfType<PopupWheelLuckySpin>();
                // A fresh save has its free spin, so the button reads "Free".
                Assert.Equal("Free", wheel.btnSpinTitle.text);

                // Four seconds let the wheel stop and pay out.
                s.Run("click btnSpin", "wait 4");
                // The first day's free spin lands on one ClearOneBlock booster.
                Assert.Equal(1, PlayerDataManager.Instance.getBooster((int)MasterChief.BoosterType.ClearOneBlock));
                // The reward entry at index 4 is the one shown for this spin.
                Assert.True(wheel.listReward[4].activeSelf);
                // The free spin is used up: the spin counter drops to 0.
                Assert.Equal(0, PlayerDataManager.Instance.getSpinning());

                // With no free spin left the wheel does not turn; the ads panel is offered
                // instead, and no booster or gold is given.
                s.Run("click btnSpin", "wait 4");
                Assert.False(wheel.wheel.IsSpinning);
                Assert.True(wheel.AdsPanel.activeSelf);
                Assert.Equal(1, PlayerDataManager.Instance.getBooster((int)MasterChief.BoosterType.ClearOneBlock));
                Assert.Equal(0, Gold);
            }
        }

        [Fact]
        public void ANewDayBringsTheFreeSpinBack()
        {
            // Saved: the free spin used, on another day than today.
            string otherDay = (DateTime.Today.DayOfYear % 365 + 1).ToString();
            // Saves the free spin as used on a different day of the year: DayOfYear % 365 + 1
            // turns day 100 into 101, day 365 into 1 and day 366 into 2, never today's number.
            using (Session s = new Session(p => { p.setSpinning(0); CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetString("DayOfYear", otherDay); }))
            {
                ToMap(s);
                s.Run("click btnWheel", "wait 1");
                PopupWheelLuckySpin wheel = UnityEngine.Object.FindObjectOfType<PopupWheelLuckySpin>();
                Assert.Equal("Free", wheel.btnSpinTitle.text);

                s.Run("click btnSpin", "wait 4");
                // The restored free spin pays out, then the counter is 0 again.
                Assert.True(wheel.PanelReward.activeSelf);
                Assert.Equal(0, PlayerDataManager.Instance.getSpinning());
                s.Run("click btnSpin", "wait 4");
                Assert.True(wheel.AdsPanel.activeSelf);
            }
        }

        [Fact]
        public void SettingsTurnMusicAndSoundOffAndOpenTheEula()
        {
            using (Session s = new Session())
            {
                // Settings are opened from the main menu, with no trip to the map.
                s.Run("wait 5", "click btnSetting", "wait 1", "click btnSettings", "wait 1");
                Assert.True(Shown("PopupGetSetting"));
                PopupGetSetting settings = UnityEngine.Object.FindObjectOfType<PopupGetSetting>();
                Assert.True(settings.musicOn.activeSelf && !settings.musicOff.activeSelf);
                Assert.True(settings.seOn.activeSelf && !settings.seOff.activeSelf);

                // Clicking the "on" object mutes music only; sound effects stay on until seOn is
                // clicked.
                s.Run("click musicOn");
                Assert.True(AudioController.MusicMuted);
                Assert.False(AudioController.SfxMuted);
                s.Run("click seOn");
                Assert.True(AudioController.SfxMuted);

                s.Run("click btnEULA");
                // Opening the EULA goes through Application.OpenURL, which the engine records as
                // "OpenURL <url>" among its device calls.
                Assert.Contains("OpenURL " + settings.EULA_URL, Engine.DeviceCalls);
            }
        }

        [Fact]
        public void GoingToTheBackgroundSchedulesRemindersComingBackClearsThemQuittingSchedulesThem()
        {
            using (Session s = new Session())
            {
                // Going to the background schedules the reminders.
                s.Run("wait 5", "pause");
                const int day = 86400;
                // Notifications 1 to 6 are due in 12 hours, 1, 3, 7, 15 and 30 days (delays in
                // seconds).
                Assert.Equal(new long[] { day / 2, day, 3 * day, 7 * day, 15 * day, 30 * day },
                    Enumerable.Range(1, 6).Select(id => LocalNotification.Scheduled.Single(n => n.id == id).delay));
                // The wheel has never been spun, so its reminder is due at once.
                LocalNotification.Notification wheel = LocalNotification.Scheduled.Single(n => n.id == 8);
                Assert.Equal("Lucky wheel is ready! Spin it now?", wheel.message);
                // The wheel reminder is due at once; the range allows for up to a second passing.
                Assert.InRange(wheel.delay, 0, 1);

                // Returning to the foreground cancels every scheduled reminder.
                s.Run("resume");
                Assert.Empty(LocalNotification.Scheduled);

                // quit returns false and schedules the reminders again, seven in all.
                Assert.False(s.Game.Run("quit"));
                Assert.Equal(7, LocalNotification.Scheduled.Count);
            }
        }

        [Fact]
        public void OutOfLivesWithTheWheelWaitingTheLastReminderComesAnHourAfterTheNextLife()
        {
            // Saved with 0 lives and the ads wait flag set.
            using (Session s = new Session(p => { p.SaveCurrentLives(0); CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool("isWaitedForAds", true); }))
            {
                s.Run("wait 5", "pause");
                LocalNotification.Notification lives = LocalNotification.Scheduled.Single(n => n.id == 7);
                Assert.Equal("Match me!", lives.message);
                // The lives reminder is due an hour after the first refill time; the 10-second
                // margin allows for time passed since startup.
                Assert.InRange(lives.delay, TimerManager.Instance.timeToFillLevel[0] + 3600 - 10, TimerManager.Instance.timeToFillLevel[0] + 3600);
            }
        }

        [Fact]
        public void ALifeLostInALevelComesBackAfterFifteenMinutesOfGameTime()
        {
            using (Session s = new Session())
            {
                ToMap(s);
                // Opening level 1, making one swap and quitting through the menu costs a life: 5
                // becomes 4.
                s.Run("click Level1", "wait 3", "click btnPlay", "wait 2", "swap 2 1 down", "wait 3", "click btnMenu", "click btnQuitLevel", "wait 3");
                Assert.Equal(4, TimerManager.Instance.lives);
                // 900 s is the 15 minutes of game time after which one life refills.
                s.Run("wait 900");
                Assert.Equal(5, TimerManager.Instance.lives);
            }
        }

        [Fact]
        public void TheClockGoesOnFromTheLastRunOnTheSameDataSoALostLifeComesBackInTime()
        {
            using (Session s = new Session())
            {
                ToMap(s);
                // The extra minute on the map makes the carried-over clock visible; quit ends the
                // host and writes its state.
                s.Run("wait 60", "click Level1", "wait 3", "click btnPlay", "wait 2", "swap 2 1 down", "wait 3", "click btnMenu", "click btnQuitLevel", "wait 3");
                Assert.False(s.Game.Run("quit"));

                // A new host on the same data folder with no seeding: it must read the lost life
                // and the running cooldown saved by the first run.
                GameHost restarted = new GameHost(Application.persistentDataPath, 1, s.Output);
                restarted.Run("wait 5");
                Assert.Equal(4, TimerManager.Instance.lives);
                // The cooldown resumes where it stopped (between 14 and 15 minutes left) instead
                // of restarting, and 900 s later the life is back.
                Assert.InRange(TimerManager.Instance.liveCooldownTimer.TotalMinutes, 14, 15);
                restarted.Run("wait 900");
                Assert.Equal(5, TimerManager.Instance.lives);
            }
        }

        [Fact]
        public void OutOfLivesGoingToTheBackgroundPrintsTheLivesAndTheWheelReminders()
        {
            using (Session s = new Session(p => p.SaveCurrentLives(0)))
            {
                s.Run("wait 5");
                int mark = s.Mark;
                s.Run("pause");
                // The lives reminder's delay is a four-digit number of seconds beginning with 4
                // (4000 to 4999); the wheel reminder, id 8, has delay 0.
                Assert.Matches(@"device: SendNotification 7 4\d\d\d Match me!", s.Since(mark));
                Assert.Contains("device: SendNotification 8 0 Lucky wheel is ready! Spin it now?", s.Since(mark));
            }
        }

        [Fact]
        public void BackOnTheMapClosesTheOpenPopupThenReturnsToTheMainMenu()
        {
            using (Session s = new Session())
            {
                ToMap(s);
                s.Run("click btnAddLives", "wait 1");
                Assert.True(Shown("PopupGetLive"));

                // The first Escape only closes the open popup; the second leaves the map for the
                // main menu.
                s.Run("key Escape", "wait 1");
                Assert.False(Shown("PopupGetLive"));
                Assert.Equal("LevelMap", Scene);

                s.Run("key Escape", "wait 3");
                Assert.Equal("MainMenu", Scene);
                s.Run("click Play", "wait 3");
                Assert.Equal("LevelMap", Scene);
            }
        }

        [Fact]
        public void BackClosesStackedPopupsOneAtATimeAPopupReopenedAtOnceStaysUpAndBackWhileALevelLoadsIsHarmless()
        {
            using (Session s = new Session())
            {
                ToMap(s);
                // Too little gold for unlimited lives: the gold shop opens over the lives popup.
                s.Run("click btnAddLives", "wait 1", "click btnBuyInfinity", "wait 1");
                Assert.True(Shown("PopupGetGold"));
                s.Run("key Escape", "wait 1");
                Assert.False(Shown("PopupGetGold"));
                Assert.True(Shown("PopupGetLive"));
                s.Run("key Escape", "wait 1");
                Assert.False(Shown("PopupGetLive"));
                Assert.Equal("LevelMap", Scene);

                // Closed and opened again within its 0.4 s fade-out, the popup stays up.
                s.Run("click btnAddLives", "wait 1", "click btnCloseLives", "wait 0.2", "click btnAddLives", "wait 1");
                Assert.True(Shown("PopupGetLive"));
                s.Run("key Escape", "wait 1");
                Assert.False(Shown("PopupGetLive"));

                // Back while the level loads does nothing.
                int mark = s.Mark;
                // Escape right after clicking the level, while it loads, throws nothing and the
                // level still opens.
                s.Run("click Level1", "key Escape", "wait 3");
                Assert.DoesNotContain("Exception:", s.Since(mark));
                Assert.Equal("GamePlay", Scene);
            }
        }

        [Fact]
        public void BackAtTheOutOfMovesPanelShowsTheResultAlsoOnTheNextLevel()
        {
            // "LoadLevelSetting" starts the game in the dev loader instead of the main menu.
            using (PlayJobTests.Play p = new PlayJobTests.Play(log, 1, "LoadLevelSetting"))
            {
                // The dev loader's bundle: levels 1 and 2 with one move each.
                Func<string, JObject> level = file =>
                {
                    // Reads the shipped level file, limits it to one move and wraps it as a named
                    // LevelSetting entry for the bundle.
                    JObject data = JObject.Parse(File.ReadAllText(Path.Combine(Resources.DataRoot, "Map", file + ".json")));
                    data["limitMoves"] = 1;
                    return new JObject { ["name"] = file, ["type"] = "LevelSetting", ["data"] = data };
                };
                string bundle = MoreJobTests.Bundle(p.Dir, "one-move.bundle", level("Level001"), level("Level002"));
                // Retry loads level 1 as the map does; its tutorial move is its last: back at the out-of-moves panel shows the result.
                p.Run("open " + bundle, "wait 3", "click btnSlideRetry", "wait 3", "click btnPlay", "wait 2", "swap 2 1 down", "wait 5");
                // The one move is spent, so the out-of-moves panel is up; Escape there opens the
                // result panel.
                Assert.True(PlayJobTests.Shown(UIController.Instance.preEndPanel));
                p.Run("key Escape", "wait 2");
                Assert.True(PlayJobTests.Shown(UIController.Instance.gameOverPanel));

                // On to level 2 and its one move: back shows the result again, and does not restart the level.
                p.Run("pick levelDropdown 1", "click btnTestPlay", "wait 3", "click btnPlay", "wait 2");
                // The first move that makes a match, written as a command by its ToString.
                p.Run(PlayJobTests.Moves(PlayJobTests.Play.Gc).First(m => m.Matches).ToString(), "wait 5");
                Assert.True(PlayJobTests.Shown(UIController.Instance.preEndPanel));
                int mark = p.Out.ToString().Length;
                p.Run("key Escape", "wait 2");
                // No "[scene Loading]" after the mark: Escape did not restart level 2.
                Assert.DoesNotContain("[scene Loading]", p.Out.ToString().Substring(mark));
                Assert.True(PlayJobTests.Shown(UIController.Instance.gameOverPanel));
            }
        }

        [Fact]
        public void BackInALevelRestartsItBeforeAMoveAndAfterOneAsksBeforeQuittingTheGame()
        {
            using (Session s = new Session())
            {
                ToMap(s);
                s.Run("click Level1", "wait 3", "click btnPlay", "wait 2");
                int mark = s.Mark;
                // Before any move, Escape reloads the level (the output shows "[scene Loading]")
                // and lands back on its pre-start panel.
                s.Run("key Escape", "wait 3");
                Assert.Contains("[scene Loading]", s.Since(mark));
                Assert.Equal("GamePlay", Scene);
                Assert.True(Shown("PreStartPanel"));

                s.Run("click btnPlay", "wait 2", "swap 2 1 down", "wait 3");
                // The one swap has been counted: 19 moves remain.
                Assert.Equal(19, (int)GameController.Instance.Moves);
                s.Run("key Escape", "wait 1");
                Assert.True(Shown("PopupQuit"));
                // Answering No closes the quit popup without quitting, so no Quit device call is
                // recorded.
                s.Run("click btnNo", "wait 1");
                Assert.False(Shown("PopupQuit"));
                Assert.DoesNotContain("Quit", Engine.DeviceCalls);

                // Escape again and btnQuit do quit: the engine records a Quit call, and no command
                // reported an error.
                s.Run("key Escape", "wait 1", "click btnQuit");
                Assert.Contains("Quit", Engine.DeviceCalls);
                Assert.DoesNotContain("error:", s.Output.ToString());
            }
        }
    }
}
