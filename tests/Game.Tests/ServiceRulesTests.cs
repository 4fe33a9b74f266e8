using System;
using UnityEngine.Headless;
using Xunit;

namespace Game.Tests
{
    /// <summary>Rules of the game's service-side classes: the lives timer and the profile cipher.</summary>
    public class ServiceRulesTests
    {
        [Fact]
        public void ALifeComesBackAfterItsTimeStopsAtTheMaximumAndSurvivesARestart()
        {
            string dir = CoreRulesTests.NewWorld();
            UnbiasedTime.Instance.offset = TimeSpan.Zero;
            try
            {
                TimerManager timer = TimerManager.Instance;
                int max = timer.timeToFillLevel.Length;
                Assert.Equal(max, timer.lives);
                Assert.True(timer.liveCooldownTimer < TimeSpan.Zero);

                timer.loseLive();
                timer.loseLive();
                Assert.Equal(max - 2, timer.lives);
                UnbiasedTime.Instance.offset = TimeSpan.FromSeconds(timer.timeToFillLevel[max - 2] + 1);
                Engine.Step();
                Assert.Equal(max - 1, timer.lives);
                Assert.True(timer.liveCooldownTimer > TimeSpan.Zero);

                Engine.Reset(dir, 1);
                UnbiasedTime.Instance.offset += TimeSpan.FromSeconds(timer.timeToFillLevel[max - 1]);
                TimerManager restarted = TimerManager.Instance;
                Assert.Equal(max, restarted.lives);

                UnbiasedTime.Instance.offset += TimeSpan.FromDays(1);
                Engine.Step();
                Assert.Equal(max, restarted.lives);
                Assert.True(restarted.liveCooldownTimer < TimeSpan.Zero);
            }
            finally
            {
                UnbiasedTime.Instance.offset = TimeSpan.Zero;
            }
        }

        [Fact]
        public void ProfileCipherRoundTripsAndAnotherKeyCannotRead()
        {
            ProfileManager.Init("profile", "secret-one");
            string sealedText = ProfileManager.DataEncryption.Encrypt("42");
            Assert.NotEqual("42", sealedText);
            Assert.Equal("42", ProfileManager.DataEncryption.Decrypt(sealedText));

            ProfileManager.Init("profile", "secret-two");
            Assert.NotEqual("42", ProfileManager.DataEncryption.Decrypt(sealedText));
        }
    }
}
