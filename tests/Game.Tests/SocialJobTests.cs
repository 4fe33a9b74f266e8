/*
 * Drives the headless game through the Facebook login, friends, lives requests, rankings and cloud
 * saves. It checks the outcome in the game's singletons, in the records of FB.StandIn and in the
 * Firebase database. Each test builds a World, which points GAME_SERVER at a free loopback port
 * and runs GameServer for its lifetime. The test then launches a GameHost on the world's folder
 * and feeds it script lines such as "wait 1", "click name" and "swap C R DIR". SeedCloud writes
 * saves before LogIn so the login can merge or rank them, and BestSwap with PlayToTheEnd finishes
 * a level by greedy swaps.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using ALLATRO.Sdk.Helper.FacebookHelper;
using Cat;
using Facebook.Unity;
using Firebase.Auth;
using Firebase.Database;
using Host;
using MasterChief;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Headless;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    /// <summary>The Facebook and cloud jobs (program map §3 jobs 1 returning user, 3, 7, 27-30, 33, 42) through the Facebook and Firebase stand-ins.</summary>
    public class SocialJobTests
    {
        /// <summary>A fresh world on a temp folder with the loopback server (on a free port) the connection checks ask; disposing removes both.</summary>
        internal sealed class World : IDisposable
        {
            /// <summary>
            /// A new Guid per world, so parallel or leftover worlds never share save files.
            /// </summary>
            public readonly string Dir = Path.Combine(Path.GetTempPath(), "social-job-" + Guid.NewGuid().ToString("N"));
            public readonly StringWriter Log = new StringWriter();
            /// <summary>
            /// The caller's value, read before the constructor overwrites it, so Dispose can put it
            /// back (null included).
            /// </summary>
            readonly string server = Environment.GetEnvironmentVariable("GAME_SERVER");
            GameHost game;

            public World()
            {
                // Port 0 lets the OS pick a free port. The listener is stopped right away so the
                // port is released for GameServer.
                TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                int port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
                // Set before GameServer.Start, so the address names the port just probed.
                Environment.SetEnvironmentVariable("GAME_SERVER", "http://127.0.0.1:" + port);
                GameServer.Start();
                // The frame loop holds this thread; the web answers need pool threads of their own without waiting for new ones.
                System.Threading.ThreadPool.SetMinThreads(8, 8);
            }

            /// <summary>Launches the game on the world's folder (again for a relaunch).</summary>
            public void Launch()
            {
                // A relaunch replaces the host but keeps Dir, so saved prefs and login state carry
                // over, as the returning-player test relies on.
                game = new GameHost(Dir, 1, Log);
            }

            public void Run(params string[] lines)
            {
                // A line the host refuses fails the test at once. Errors such as a click on a
                // missing button are written to Log instead (see the friends progress test), which
                // is why tests search the log for "error:".
                foreach (string line in lines) Assert.True(game.Run(line));
            }

            public void Dispose()
            {
                // The server is stopped and the variable restored before the folder goes, undoing
                // the constructor's steps.
                GameServer.Stop();
                Environment.SetEnvironmentVariable("GAME_SERVER", server);
                if (Directory.Exists(Dir)) Directory.Delete(Dir, true);
            }
        }

        static string Scene() { return SceneManager.GetActiveScene().name; }

        /// <summary>Runs simulated time in half seconds until done holds (for the answer of a loopback connection check), at most a minute.</summary>
        static void WaitUntil(World w, Func<bool> done)
        {
            // At most 120 half-second waits, 60 simulated seconds. It does not assert, so the
            // caller checks the state afterwards.
            for (int i = 0; i < 120 && !done(); i++) w.Run("wait 0.5");
        }

        /// <summary>
        /// Anna and Ben are the friends the login is expected to return, and Cara is the one the
        /// invite reaches.
        /// </summary>
        const string Anna = "1000000000000002", Ben = "1000000000000003", Cara = "1000000000000004";

        /// <summary>A player's node in the cloud database (users/ID), as FirebaseDB keeps it.</summary>
        static DataSnapshot CloudUser(string fbId)
        {
            // Blocks on Result, so the read has finished before the caller looks at children.
            return FirebaseDatabase.DefaultInstance.RootReference.Child("users").Child(fbId).GetValueAsync().Result;
        }

        /// <summary>Writes a player's cloud save as the game stores it (FirebaseDB's JSON of a UserData); scoresAndStars in pairs per level.</summary>
        static void SeedCloud(string fbId, string name, params int[] scoresAndStars)
        {
            List<FirebaseDB.LevelData> levels = new List<FirebaseDB.LevelData>();
            // Pairs are read as score, then stars. For {5000, 3, 100, 1}, i = 0 and 2 give levels
            // (5000, 3) and (100, 1). An odd last value is dropped by the i + 1 bound.
            for (int i = 0; i + 1 < scoresAndStars.Length; i += 2) levels.Add(new FirebaseDB.LevelData(scoresAndStars[i], scoresAndStars[i + 1]));
            string json = JsonConvert.SerializeObject(new FirebaseDB.UserData(fbId, name, null, levels, null, null));
            // IsCompletedSuccessfully is checked with no wait, so the write must have finished by
            // the time the call returns.
            Assert.True(FirebaseDatabase.DefaultInstance.RootReference.Child("users").Child(fbId).SetRawJsonValueAsync(json).IsCompletedSuccessfully);
        }

        /// <summary>On a launched game: as on a second launch (the menu shows its Facebook button), logs in from the main menu.</summary>
        static FbController LogIn(World w)
        {
            PlayerPrefs.SetInt("Start Game", 1); // the menu's own first-launch mark, which hides its Facebook button on the first launch
            // Waits let the menu come up before the click and the login finish after it.
            w.Run("wait 5", "click objFB", "wait 5");
            Assert.True(FbController.Instance.IsLoggedIn());
            return FbController.Instance;
        }

        static T Find<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType<T>(); }

        /// <summary>The active object of that name carrying a T, or null.</summary>
        static T Named<T>(string name) where T : Component
        {
            // FindObjectsOfType returns only active objects. The first match wins, and hidden
            // objects give null.
            foreach (T c in UnityEngine.Object.FindObjectsOfType<T>()) if (c.name == name) return c;
            return null;
        }

        static int Colour(Slot slot)
        {
            // Any missing slot, chip or Info counts as type 0, which falls outside the range
            // below.
            int t = slot == null || slot.chip == null || slot.chip.Info == null ? 0 : slot.chip.Info.itemType;
            // Types 1 to 24 fold into six colours. For example, 1, 7, 13 and 19 all give 0, and 8
            // gives 1. Anything else is -1, which BestSwap never swaps.
            return t >= 1 && t <= 24 ? (t - 1) % 6 : -1;
        }

        /// <summary>Cells in a run of three or more through (c, r) along (dc, dr) on the colour grid g; 0 if shorter.</summary>
        static int Line(int[,] g, int c, int r, int dc, int dr)
        {
            // Starts at 1 for the cell itself, then extends forward and backward while the colour
            // matches. For example, in a row 2, 2, 2, 5 with c = 1, one step each way gives 3.
            int n = 1;
            for (int i = 1; c + i * dc < g.GetLength(0) && r + i * dr < g.GetLength(1) && g[c + i * dc, r + i * dr] == g[c, r]; i++) n++;
            for (int i = 1; c - i * dc >= 0 && r - i * dr >= 0 && g[c - i * dc, r - i * dr] == g[c, r]; i++) n++;
            // Runs of one or two score nothing, so only real matches add value.
            return n >= 3 ? n : 0;
        }

        /// <summary>The matching swap clearing the most chips, yellow (level 1's goal) counted tenfold, as "swap C R DIR"; null if none.</summary>
        static string BestSwap(GameController gc)
        {
            // best starts at 0, so a swap that makes no run is never chosen and the result stays
            // null.
            int cols = gc.Setting.totalColumns, rows = gc.Setting.totalRows, best = 0;
            string move = null;
            int[,] g = new int[cols, rows];
            for (int c = 0; c < cols; c++) for (int r = 0; r < rows; r++) g[c, r] = Colour(gc.Slots[c, r]);
            for (int c = 0; c < cols; c++)
                for (int r = 0; r < rows; r++)
                    foreach (int[] d in new[] { new[] { 1, 0 }, new[] { 0, 1 } })
                    {
                        int c2 = c + d[0], r2 = r + d[1];
                        // Only neighbours to the right or above are tried, so each pair is seen
                        // once. Uncoloured cells and equal colours are skipped, since such a swap
                        // changes nothing.
                        if (c2 >= cols || r2 >= rows || g[c, r] < 0 || g[c2, r2] < 0 || g[c, r] == g[c2, r2]) continue;
                        // The swap is tried on a copy so g stays the real board for the next pair.
                        int[,] a = (int[,])g.Clone();
                        a[c, r] = g[c2, r2];
                        a[c2, r2] = g[c, r];
                        int value = 0;
                        foreach (int[] p in new[] { new[] { c, r }, new[] { c2, r2 } })
                            value += (Line(a, p[0], p[1], 1, 0) + Line(a, p[0], p[1], 0, 1)) * (a[p[0], p[1]] == 0 ? 10 : 1);
                        // Strict > keeps the first pair found on a tie. The direction (0, 1) is
                        // written "up".
                        if (value > best) { best = value; move = "swap " + c + " " + r + " " + (d[0] == 1 ? "right" : "up"); }
                    }
            return move;
        }

        /// <summary>Plays the open level with those swaps until its result panel comes up.</summary>
        static void PlayToTheEnd(World w)
        {
            GameController gc = GameController.Instance;
            // At most 200 rounds of at least two simulated seconds each, ending once the result
            // panel's Canvas is enabled.
            for (int i = 0; i < 200 && !Find<GameOverPanel>().GetComponent<Canvas>().enabled; i++)
            {
                // A swap is sent only while the state machine waits for the player. Otherwise, or
                // when no swap matches, the round just waits.
                string move = (GameState)gc.GameFsm.GetCurrentState().Id == GameState.WaitingUser ? BestSwap(gc) : null;
                w.Run(move ?? "wait 1", "wait 1");
            }
            Assert.True(Find<GameOverPanel>().GetComponent<Canvas>().enabled);
        }

        [Fact]
        public void MainMenuLoginLoadsFriendsMakesTheCloudSaveAndLogoutSignsOut()
        {
            using (World w = new World())
            {
                w.Launch();
                FbController fb = LogIn(w);
                Assert.Equal("MainMenu", Scene());
                UnityEngine.UI.Text label = Find<MainMenuManager>().facebookStage;
                // The label reads "Connect" until the login and its loading have gone through.
                WaitUntil(w, () => label.text != "Connect");
                Assert.Equal("Logout", label.text);
                Assert.Equal("Test User", fb.LoggedInUserInfo.Name);
                Assert.Equal(new[] { Anna, Ben }, fb.ListFacebookFriendID);
                Assert.True(PlayerDataManager.Instance.isLoggedInFacebookOnce());
                Assert.NotNull(FirebaseAuth.DefaultInstance.CurrentUser);
                // The login also wrote the player's cloud node, named after the Facebook user.
                Assert.Equal("Test User", CloudUser(FB.StandIn.UserId).Child("name").Value);

                // Opening objFB again while logged in shows btnLogout.
                w.Run("click objFB", "wait 1", "click btnLogout", "wait 1");
                Assert.DoesNotContain("error:", w.Log.ToString());
                Assert.False(FB.IsLoggedIn);
                Assert.False(fb.IsLoggedIn());
                Assert.Null(FirebaseAuth.DefaultInstance.CurrentUser);
                Assert.Null(FirebaseDB.Instance.user);
                // Logout clears Facebook, Firebase auth, the cloud user and the friends list
                // together.
                Assert.Empty(fb.ListFacebookFriendID);
            }
        }

        [Fact]
        public void ReturningPlayerIsLoggedInAtTheSplash()
        {
            using (World w = new World())
            {
                w.Launch();
                // The login on the first launch leaves its mark in Dir for the relaunch.
                LogIn(w);
                w.Launch();
                Assert.False(FB.IsLoggedIn); // a new run starts logged out: the login below is the splash's
                w.Run("wait 5");
                Assert.Equal("MainMenu", Scene());
                Assert.True(FbController.Instance.IsLoggedIn());
                Assert.Equal(new[] { Anna, Ben }, FbController.Instance.ListFacebookFriendID);
            }
        }

        [Fact]
        public void LoginMergesCloudAndLocalProgressKeepingTheBetterOfEach()
        {
            using (World w = new World())
            {
                w.Launch();
                PlayerDataManager data = PlayerDataManager.Instance;
                // Locally, level 0 has 1 star and 300 points and level 1 has 2 stars and 900. The
                // cloud holds 5000/3 and 100/1.
                data.saveGame(0, 1, 300);
                data.saveGame(1, 2, 900);
                SeedCloud(FB.StandIn.UserId, "Test User", 5000, 3, 100, 1);
                LogIn(w);

                // Each level keeps the better save: level 0 takes the cloud's, level 1 the local
                // one.
                Assert.Equal(new[] { 5000, 3, 900, 2 }, new[] { data.getScore(0), data.getStar(0), data.getScore(1), data.getStar(1) });
                DataSnapshot levels = CloudUser(FB.StandIn.UserId).Child("levels");
                Assert.Equal(2, levels.ChildrenCount);
                // Both levels are written back merged. Database numbers read back as long, hence
                // 5000L and the others.
                Assert.Equal(new object[] { 5000L, 3L, 900L, 2L }, new[] { levels.Child("0/score").Value, levels.Child("0/star").Value, levels.Child("1/score").Value, levels.Child("1/star").Value });
            }
        }

        [Fact]
        public void WinningWhileLoggedInPutsTheNewBestScoreInTheCloud()
        {
            using (World w = new World())
            {
                w.Launch();
                LogIn(w);
                // From the menu to the map, then level 1's intro, then into the level.
                w.Run("click Play", "wait 3", "click Level1", "wait 3", "click btnPlay", "wait 2");
                PlayToTheEnd(w);

                int score = PlayerDataManager.Instance.getScore(0), star = PlayerDataManager.Instance.getStar(0);
                // The stored best is the level's final score.
                Assert.Equal((int)GameController.Instance.Score, score);
                Assert.True(star >= 1);
                // Cast to long because the database returns whole numbers as long.
                Assert.Equal((long)score, CloudUser(FB.StandIn.UserId).Child("levels/0/score").Value);
                Assert.Equal((long)star, CloudUser(FB.StandIn.UserId).Child("levels/0/star").Value);
            }
        }

        [Fact]
        public void PreLevelRankingShowsThePlayersWithAScoreAtThatLevelBestFirst()
        {
            using (World w = new World())
            {
                w.Launch();
                // Anna scores at level 0. Ben has 0 there and scores only at level 1. The third
                // save is not one of the logged-in user's friends, despite the highest score.
                SeedCloud(Anna, "Anna Friend", 1500, 2);
                SeedCloud(Ben, "Ben Friend", 0, 0, 800, 1);
                SeedCloud("1000000000000099", "Not A Friend", 9000, 3);
                PlayerDataManager.Instance.saveGame(0, 1, 700);
                LogIn(w);
                w.Run("click Play", "wait 3", "click Level1", "wait 3");

                List<string> rows = new List<string>();
                foreach (ItemFriendScore row in Find<PlayFabRankingLoader>().Content.GetComponentsInChildren<ItemFriendScore>())
                    rows.Add(row.rank.text + " " + row.displayName.text + " " + row.score.text);
                // Only players with a score above 0 at this level appear, friends only, best
                // first. Ben and the non-friend are left out, and the player is ranked by the
                // local 700.
                Assert.Equal(new[] { "1 Anna Friend 1500", "2 Test User 700" }, rows);
                // An invite row is added under the ranking.
                Assert.NotNull(Named<UnityEngine.UI.Button>("btnRankingInvite(Clone)"));
            }
        }

        [Fact]
        public void AskingAndSendingLivesSendAppRequestsToTheChosenFriends()
        {
            using (World w = new World())
            {
                w.Launch();
                LogIn(w);
                w.Run("click Play", "wait 3", "click btnAddLives", "wait 1");
                Assert.Equal("Ask Friends", Named<UnityEngine.UI.Button>("btnFacebookLives").GetComponentInChildren<UnityEngine.UI.Text>().text);
                // Select-all ticks both friends. btnAskFriend sends the request, then
                // btnSendFriend sends lives the same way.
                w.Run("click btnFacebookLives", "wait 1", "click selectAllPopupAskFriends", "click btnAskFriend", "wait 1", "click btnSendFriend", "wait 1");
                Assert.DoesNotContain("error:", w.Log.ToString());

                Assert.Equal(2, FB.StandIn.SentRequests.Count);
                // The requests come in click order, marked by their Data.
                Assert.Equal(new[] { "liverequest", "livesend" }, FB.StandIn.SentRequests.ConvertAll(r => r.Data));
                foreach (FB.StandIn.AppRequest r in FB.StandIn.SentRequests) Assert.Equal(new[] { Anna, Ben }, r.To);
            }
        }

        [Fact]
        public void AcceptingInboxRequestsGivesALifeSendsOneBackAndDeletesThem()
        {
            using (World w = new World())
            {
                w.Launch();
                LogIn(w);
                // Anna's request gives a life and Ben's asks for one.
                FB.StandIn.SendRequestToTestUser(Anna, "Here is a life i give you :)", "livesend");
                FB.StandIn.SendRequestToTestUser(Ben, "Give me a life :)", "liverequest");
                w.Run("click Play", "wait 3");
                PlayerDataManager.Instance.loseLive(); // as a lost level would
                // Losing one life from full leaves 4, so one gift brings the lives back to 5.
                Assert.Equal(4, TimerManager.Instance.lives);

                w.Run("click btnInbox", "wait 1");
                Assert.Equal(2, Find<PopupMessage>().ListFriendRequest.GetComponentsInChildren<ItemFriend>().Length);
                w.Run("click selectAllRequests", "click btnAcceptRequests", "wait 1");
                Assert.DoesNotContain("error:", w.Log.ToString());

                // Only Anna's gift adds a life, and the timer and saved lives agree.
                Assert.Equal(5, TimerManager.Instance.lives);
                Assert.Equal(5, PlayerDataManager.Instance.getCurrentLives());
                Assert.Empty(FB.StandIn.Inbox);
                FB.StandIn.AppRequest back = Assert.Single(FB.StandIn.SentRequests);
                Assert.Equal("livesend", back.Data);
                // Ben's ask is answered with a single livesend to Ben only, and both inbox
                // requests are deleted.
                Assert.Equal(new[] { Ben }, back.To);
                // Passing true also counts inactive rows, so the list must really be empty, not
                // just hidden.
                Assert.Empty(Find<PopupMessage>().ListFriendRequest.GetComponentsInChildren<ItemFriend>(true));
            }
        }

        [Fact]
        public void FriendsAskedForALifeAnswerWithOneThatTheInboxListsAndAccepts()
        {
            using (World w = new World())
            {
                w.Launch();
                LogIn(w);
                w.Run("click Play", "wait 3");
                PlayerDataManager.Instance.loseLive();
                // Lives go from 5 to 3, so the two answers accepted below fill them back to 5.
                PlayerDataManager.Instance.loseLive(); // as two lost levels would
                w.Run("click btnAddLives", "wait 1", "click btnFacebookLives", "wait 1", "click selectAllPopupAskFriends", "click btnAskFriend", "wait 1",
                    "click btnCloseLives", "wait 1", "click btnInbox", "wait 1");

                ItemFriend[] rows = Find<PopupMessage>().ListFriendRequest.GetComponentsInChildren<ItemFriend>();
                // After the ask, both friends answer, and each row shows its name with liveType 1.
                Assert.Equal(new[] { "Anna Friend 1", "Ben Friend 1" }, Array.ConvertAll(rows, r => r.friendName.text + " " + r.liveType));
                w.Run("click selectAllRequests", "click btnAcceptRequests", "wait 1");
                Assert.DoesNotContain("error:", w.Log.ToString());
                Assert.Equal(5, TimerManager.Instance.lives);
                Assert.Empty(FB.StandIn.Inbox);
            }
        }

        [Fact]
        public void InvitingSendsAnAppRequestToTheFriendsWhoDoNotPlay()
        {
            using (World w = new World())
            {
                w.Launch();
                LogIn(w);
                // The invite list is reached from the friends popup. Select-all ticks everyone
                // offered there.
                w.Run("click Play", "wait 3", "click btnFriends", "wait 1", "click btnInviteFriends", "wait 1",
                    "click selectAllPopupInviteFriends", "click btnInviteFriend", "wait 1");
                Assert.DoesNotContain("error:", w.Log.ToString());

                FB.StandIn.AppRequest invite = Assert.Single(FB.StandIn.SentRequests);
                // Only Cara is offered, since Anna and Ben already play.
                Assert.Equal(new[] { Cara }, invite.To);
                Assert.Equal("Come and play with me!", invite.Message);
                // An invite carries an empty Data, unlike the lives requests.
                Assert.Equal("", invite.Data);
            }
        }

        /// <summary>With Anna and Ben's cloud saves (the stand-in's two friends who play), logs in, opens the map at 4 lives and the friends progress popup.</summary>
        static void OpenFriendsProgress(World w)
        {
            w.Launch();
            LogIn(w);
            w.Run("click Play", "wait 3");
            // Losing a life leaves 4, so a reward life has room to show.
            PlayerDataManager.Instance.loseLive(); // as a lost level would
            w.Run("click btnFriends", "wait 1");
        }

        [Fact]
        public void FriendsProgressGivesTheRewardReachedOnceAndRecordsItInTheCloud()
        {
            using (World w = new World())
            {
                OpenFriendsProgress(w);
                Assert.Equal("2 friends joined the game", Find<PopupFriendsProgress>().friendAmount.text);
                Assert.Equal(4, TimerManager.Instance.lives);

                // Reward 0 is clicked twice and reward 1 once. The second click must not add
                // another life.
                w.Run("click btnFriendReward0", "wait 1", "click btnFriendReward0", "wait 1", "click btnFriendReward1", "wait 1");
                Assert.Equal(5, TimerManager.Instance.lives);
                Assert.True(PlayerDataManager.Instance.getFriendRewardProgresAtIndex(0));
                Assert.False(PlayerDataManager.Instance.getFriendRewardProgresAtIndex(1));
                // Reward 1's button is not active, so its click is logged as an error rather than
                // failing Run.
                Assert.Contains("error: no active button or toggle named 'btnFriendReward1'", w.Log.ToString());
                // After the claim, the cloud node invites/0/invite holds 0.
                Assert.Equal(0L, CloudUser(FB.StandIn.UserId).Child("invites/0/invite").Value);
            }
        }

        [Fact]
        public void SharingARewardPostsAPhotoAfterAskingToPublish()
        {
            using (World w = new World())
            {
                OpenFriendsProgress(w);
                w.Run("click btnFriendReward0", "wait 1", "click btnShareFacebook", "wait 1");
                Assert.DoesNotContain("error:", w.Log.ToString());

                Assert.Equal("photo", Assert.Single(FB.StandIn.Shares).Kind);
                // The share asks for publish_actions first, and the token keeps that permission
                // afterwards.
                Assert.Contains("publish_actions", AccessToken.CurrentAccessToken.Permissions);
                // The sending flag is cleared once the post has finished.
                Assert.False(FbController.Instance.IsSendingDataToFacebook);
            }
        }

        [Fact]
        public void TheInboxOpenedLoggedOutShowsItsEmptyState()
        {
            using (World w = new World())
            {
                w.Launch();
                // No LogIn here, so the inbox opens logged out.
                w.Run("wait 5", "click Play", "wait 3", "click btnInbox", "wait 1");
                PopupMessage inbox = Find<PopupMessage>();
                Assert.True(inbox.ButtonConnectFacebook.activeSelf);
                Assert.True(inbox.MessageEmpty.activeSelf);
                // With nothing to load, the loading indicator stays hidden.
                Assert.False(inbox.Indicator.activeSelf);
            }
        }

        [Fact]
        public void AnAcceptWhoseDeleteFailsLeavesNothingForTheNextAccept()
        {
            using (World w = new World())
            {
                w.Launch();
                LogIn(w);
                FB.StandIn.SendRequestToTestUser(Anna, "Here is a life i give you :)", "livesend");
                w.Run("click Play", "wait 3", "click btnInbox", "wait 1");
                PopupMessage inbox = Find<PopupMessage>();
                // Anna's request is gone (taken on another device) before it is accepted here: its delete fails, and the inbox closes on the failure popup.
                FB.StandIn.Inbox.Clear();
                w.Run("click selectAllRequests", "click btnAcceptRequests", "wait 1");
                // Shown is checked through PlayJobTests.Shown. The failed delete closed the inbox.
                Assert.False(PlayJobTests.Shown(inbox));
                Assert.Contains("[panel PopupInfo", w.Log.ToString());
                // Later checks look only at log text written after this point, so the earlier
                // popup does not count.
                int mark = w.Log.ToString().Length;

                // With Ben's request listed and none ticked, an accept deletes nothing and the inbox stays open.
                FB.StandIn.SendRequestToTestUser(Ben, "Give me a life :)", "liverequest");
                w.Run("click btnInbox", "wait 1", "click btnAcceptRequests", "wait 1");
                Assert.True(PlayJobTests.Shown(inbox));
                Assert.DoesNotContain("[panel PopupInfo", w.Log.ToString().Substring(mark));
                // Nothing ticked means nothing deleted, so Ben's request remains.
                Assert.Single(FB.StandIn.Inbox);
            }
        }
    }
}
