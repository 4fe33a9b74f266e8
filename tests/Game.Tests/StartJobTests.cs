/*
 * Drives a GameHost through text commands from the splash screen to a level's first move, and
 * reads its log and the GameController singleton to check the result. The log must name each scene
 * and the pre-start panel and hold no error line. A single swap must then change the board, raise
 * the score and use exactly one move. The host works in a fresh temporary directory that is
 * removed whatever the outcome.
 */
using System;
using System.IO;
using System.Text;
using Host;
using Xunit;

namespace Game.Tests
{
    /// <summary>The start job through the host's own scene builders and commands: splash to a first move.</summary>
    public class StartJobTests
    {
        /// <summary>
        /// Fingerprints the board with one token per slot: "-" for an empty slot, else item type
        /// plus instance id. A chip replaced by a new one of the same type still changes the
        /// string.
        /// </summary>
        static string Chips(GameController gc)
        {
            StringBuilder sb = new StringBuilder();
            foreach (Slot slot in gc.Slots)
                sb.Append(slot.chip == null ? "-" : slot.chip.Info.itemType + "#" + slot.chip.GetInstanceID()).Append(' ');
            return sb.ToString();
        }

        [Fact]
        public void SplashToLevelOneAndAMatchingSwap()
        {
            // A new GUID per run keeps this directory apart from any other run's.
            string dir = Path.Combine(Path.GetTempPath(), "start-job-" + Guid.NewGuid().ToString("N"));
            StringWriter output = new StringWriter();
            try
            {
                GameHost game = new GameHost(dir, 1, output);
                // Each command must be accepted. The waits between clicks let the next scene come
                // up before its button is clicked.
                foreach (string line in new[] { "wait 5", "click Play", "wait 3", "click Level1", "wait 3", "click btnPlay", "wait 2" })
                    Assert.True(game.Run(line));
                string log = output.ToString();
                Assert.DoesNotContain("error:", log);
                foreach (string shown in new[] { "[scene Splash]", "[scene MainMenu]", "[scene LevelMap]", "[scene GamePlay]", "[panel PreStartPanel]" })
                    Assert.Contains(shown, log);

                GameController gc = GameController.Instance;
                Assert.NotNull(gc);
                string before = Chips(gc);
                int score = gc.Score, moves = gc.Moves;

                // Swapping the chip at (2, 1) down is the move level one hints, so it should match
                // and score.
                game.Run("swap 2 1 down");
                game.Run("wait 3");

                Assert.NotEqual(before, Chips(gc));
                Assert.True(gc.Score > score, "score " + (int)gc.Score + " not above " + score);
                // A matching swap must cost exactly one move.
                Assert.Equal(moves - 1, (int)gc.Moves);
                // Only "quit" is expected to make Run return false.
                Assert.False(game.Run("quit"));
            }
            finally
            {
                // Runs even when an assertion fails, so no temporary directory is left behind.
                if (Directory.Exists(dir)) Directory.Delete(dir, true);
            }
        }
    }
}
