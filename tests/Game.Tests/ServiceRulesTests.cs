/*
 * Checks four service rules against a headless game: the lives timer refilling over simulated time
 * and across an engine reset, the ProfileManager cipher under two keys, a quaternion saved and
 * read back under a comma-decimal culture, and a rewarded ad shown with a callback. The clock
 * offset and the current culture are process-wide state, so each test that changes one restores it
 * in a finally block.
 */
using System;
using System.Globalization;
using ALLATRO.Sdk.PlayerPrefsHelper;
using ALLATRO.Sdk.Services.Manager;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Headless;
using Xunit;
using World = Game.Tests.SocialJobTests.World;

namespace Game.Tests
{
    /// <summary>Rules of the game's service-side classes: the lives timer, the profile cipher and saved values, the ad adapter.</summary>
    public class ServiceRulesTests
    {
        [Fact]
        public void ALifeComesBackAfterItsTimeStopsAtTheMaximumAndSurvivesARestart()
        {
            string dir = CoreRulesTests.NewWorld();
            // Starts from an unshifted clock, so the lives counts below depend only on offsets
            // this test sets.
            UnbiasedTime.Instance.offset = TimeSpan.Zero;
            try
            {
                TimerManager timer = TimerManager.Instance;
                int max = timer.timeToFillLevel.Length;
                // A fresh world starts full. A negative cooldown marks that no refill is counting
                // down.
                Assert.Equal(max, timer.lives);
                Assert.True(timer.liveCooldownTimer < TimeSpan.Zero);

                timer.loseLive();
                timer.loseLive();
                Assert.Equal(max - 2, timer.lives);
                // The offset is absolute. With two lives lost, the wait is the entry at index max
                // - 2 plus one second. For example, with five entries and three lives left, the
                // wait is entry 3 plus 1 s, which should give four lives.
                UnbiasedTime.Instance.offset = TimeSpan.FromSeconds(timer.timeToFillLevel[max - 2] + 1);
                Engine.Step();
                Assert.Equal(max - 1, timer.lives);
                // Still below the maximum, so a new cooldown must be running for the next life.
                Assert.True(timer.liveCooldownTimer > TimeSpan.Zero);

                // Reset relaunches on the same folder. The time added next covers the last missing
                // life, so the new instance has to count time that passed across the restart.
                Engine.Reset(dir, 1);
                UnbiasedTime.Instance.offset += TimeSpan.FromSeconds(timer.timeToFillLevel[max - 1]);
                TimerManager restarted = TimerManager.Instance;
                Assert.Equal(max, restarted.lives);

                // A further day must neither push lives past max nor leave a cooldown running.
                UnbiasedTime.Instance.offset += TimeSpan.FromDays(1);
                Engine.Step();
                Assert.Equal(max, restarted.lives);
                Assert.True(restarted.liveCooldownTimer < TimeSpan.Zero);
            }
            finally
            {
                // The offset belongs to the shared instance, and leaving it shifted would move the
                // clock for every later test.
                UnbiasedTime.Instance.offset = TimeSpan.Zero;
            }
        }

        [Fact]
        public void ProfileCipherRoundTripsAndAnotherKeyCannotRead()
        {
            // Init sets the key DataEncryption works with. The second Init below replaces it for
            // every later call.
            ProfileManager.Init("profile", "secret-one");
            string sealedText = ProfileManager.DataEncryption.Encrypt("42");
            Assert.NotEqual("42", sealedText);
            Assert.Equal("42", ProfileManager.DataEncryption.Decrypt(sealedText));

            ProfileManager.Init("profile", "secret-two");
            // Text sealed under the first key must not read back as the plain value under the
            // second.
            Assert.NotEqual("42", ProfileManager.DataEncryption.Decrypt(sealedText));
        }

        [Fact]
        public void ARotationSavedWhereTheDecimalSeparatorIsACommaLoadsBackTheSame()
        {
            // Kept so the finally block can put the culture back for the other tests.
            CultureInfo culture = CultureInfo.CurrentCulture;
            using (World w = new World())
            {
                try
                {
                    // The game is launched and given a second of frames before any profile value
                    // is written.
                    w.Launch();
                    w.Run("wait 1");
                    // de-DE writes 0.5 as "0,5", so the saved text must still parse back to the
                    // same components.
                    CultureInfo.CurrentCulture = new CultureInfo("de-DE");
                    Quaternion turned = new Quaternion(0.5f, -0.25f, 0.125f, 0.75f);
                    new QuaternionProfileData("rotation", Quaternion.identity).Set(turned);
                    // A second object on the same key, with identity as its default, has to report
                    // the stored rotation rather than its default.
                    Assert.Equal(turned, new QuaternionProfileData("rotation", Quaternion.identity).data);
                }
                finally
                {
                    CultureInfo.CurrentCulture = culture;
                }
            }
        }

        [Fact]
        public void AnAdAskedWithACallbackPlaysAndReportsItWasShown()
        {
            using (World w = new World())
            {
                w.Launch();
                // Up to 120 half-second waits (60 simulated seconds), stopping as soon as the ads
                // report initialized.
                for (int i = 0; i < 120 && !Advertisement.isInitialized; i++) w.Run("wait 0.5");
                // Null until the callback runs, so the assertion tells a callback that never came
                // from one that reported false.
                bool? shown = null;
                SdkManager.Instance.AdsManager.unityAds.Show(true, 1, ok => shown = ok);
                w.Run("wait 1");
                Assert.True(shown);
                // Advertisement.Shown records each placement played, so exactly one rewardedVideo
                // entry means a single play.
                Assert.Equal(new[] { "rewardedVideo" }, Advertisement.Shown);
            }
        }
    }
}
