/*
 * Tests the guided tutorials by driving levels through PlayJobTests.Play. They read the state of
 * UITutorial's named children, the GameController hand's position and animator flags, whether any
 * Booster exists and GameController's input flag. The tests that open a later level first store a
 * reached level through PlayerDataManager. The last test plays level 14 out and waits for the rate
 * popup rather than the game-over panel.
 */
using UnityEngine;
using Xunit;
using Xunit.Abstractions;
using Play = Game.Tests.PlayJobTests.Play;

namespace Game.Tests
{
    /// <summary>Job 39: the guided tutorials of the early levels (hand on the hinted move, only that swap taken, the boosters locked until it is made), and the rate popup after a win above level 10.</summary>
    public class TutorialJobTests
    {
        readonly ITestOutputHelper log;
        public TutorialJobTests(ITestOutputHelper log) { this.log = log; }

        /// <summary>
        /// Finds a child object of the tutorial by name through the host's builder lookup.
        /// </summary>
        static GameObject Part(UITutorial tut, string name) { return Host.Build.Get<GameObject>(tut, name); }

        static GameObject Hand { get { return GameController.Instance.handTutorial; } }

        /// <summary>
        /// True only while the hand is active and placed at the exact position of slot (c, r).
        /// </summary>
        static bool HandOn(int c, int r) { return Hand.activeSelf && Hand.transform.position == GameController.Instance.Slots[c, r].transform.position; }

        /// <summary>
        /// Boosters count as shown once any Booster component exists in the scene.
        /// </summary>
        static bool BoostersShown() { return Object.FindObjectOfType<Booster>() != null; }

        [Fact]
        public void LevelOneGuidesItsOneSwapWithTheGuideAndTheHandThenUnlocksTheBoosters()
        {
            using (Play p = new Play(log))
            {
                p.OpenLevel(1);
                // The booster click is expected to fail, as the error asserted below shows. The
                // tutorial keeps the booster buttons inactive until the guided swap.
                p.Run("wait 2", "ui", "click boosterClearOneBlock");
                UITutorial tut = Object.FindObjectOfType<UITutorial>();
                Assert.True(Part(tut, "Character").activeSelf);
                Assert.True(Part(tut, "Dialog").activeSelf);
                Assert.True(Part(tut, "bg").activeSelf);
                // The host prints the guide's text in quotes, and it must be level one's
                // dictionary entry.
                Assert.Contains("\"" + GameManager.Instance.textTutorial.textTutorialDictionary[MasterChief.LevelTutorial.Level1] + "\"", p.Out.ToString());
                Assert.True(HandOn(2, 1) && Hand.GetComponent<Animator>().GetBool("isDown"));
                Assert.Contains("error: no active button or toggle named 'boosterClearOneBlock'", p.Out.ToString());

                p.Run("swap 2 1 down");
                p.Settle();
                // 19 moves are left after the single guided swap.
                Assert.Equal(19, (int)Play.Gc.Moves);
                Assert.False(Part(tut, "Character").activeSelf);
                Assert.False(Part(tut, "bg").activeSelf);
                Assert.False(Hand.activeSelf);
                Assert.True(BoostersShown());
            }
        }

        [Fact]
        public void LevelThreeTakesOnlyTheGuidedSwapAndItsGuideClosesWithOk()
        {
            using (Play p = new Play(log))
            {
                PlayerDataManager.Instance.saveLevelReached(1);
                p.OpenLevel(3);
                p.Run("wait 2");
                UITutorial tut = Object.FindObjectOfType<UITutorial>();
                Assert.False(Part(tut, "Character").activeSelf);
                Assert.True(Part(tut, "bg").activeSelf);
                Assert.True(HandOn(4, 3) && Hand.GetComponent<Animator>().GetBool("isLeft"));

                // Blue (3, 4) down would also match, but only the hinted chips are taken.
                p.Run("swap 3 3 up");
                // The unhinted swap is refused and costs no move, so 22 remain.
                p.Settle();
                Assert.Equal(22, (int)Play.Gc.Moves);
                p.Run("swap 4 3 left");
                p.Settle();
                // Only the hinted swap is taken, which drops the count from 22 to 21.
                Assert.Equal(21, (int)Play.Gc.Moves);
                Assert.Equal(1, PlayJobTests.Specials(Play.Gc, 7, 18));
                Assert.True(Part(tut, "Character").activeSelf);
                // After the guided swap the guide reappears and input stays blocked until it is
                // dismissed.
                Assert.False(Play.Gc.IsCanTakeInput);

                Assert.False(BoostersShown());
                // Dismissing with the ok button unlocks both the boosters and input.
                p.Run("click btnOkeTut", "wait 1");
                Assert.True(BoostersShown());
                Assert.True(Play.Gc.IsCanTakeInput);
                // One further move is played, taking the count from 21 to 20.
                PlayJobTests.PlayOut(p, m => 0, 1);
                Assert.Equal(20, (int)Play.Gc.Moves);
            }
        }

        [Fact]
        public void LevelThirtysStepShowsTheIceImageNotLevelElevensToppings()
        {
            using (Play p = new Play(log))
            {
                PlayerDataManager.Instance.saveLevelReached(28);
                p.OpenLevel(30);
                p.Run("wait 2");
                UITutorial tut = Object.FindObjectOfType<UITutorial>();
                // Level thirty's step must show its own image and keep the other level's image
                // hidden.
                Assert.True(Part(tut, "imgTutBang").activeSelf);
                Assert.False(Part(tut, "imgTutTopping").activeSelf);
                Assert.False(Play.Gc.IsCanTakeInput);
            }
        }

        [Fact]
        public void WinningALevelAboveTenShowsTheRatePopup()
        {
            using (Play p = new Play(log))
            {
                PlayerDataManager.Instance.saveLevelReached(12);
                p.OpenLevel(14);
                PlayJobTests.PlayOut(p, m => 0);
                // Polls at most 80 half-second waits, stopping as soon as the rate popup shows.
                for (int i = 0; i < 80 && !PlayJobTests.Shown(UIController.Instance.popupRate); i++) p.Run("wait 0.5");
                Assert.True(Play.Gc.IsFinishAllTargets);
                Assert.True(PlayJobTests.Shown(UIController.Instance.popupRate));
                // A win shows the rate popup, not the game-over panel.
                Assert.False(PlayJobTests.Shown(UIController.Instance.gameOverPanel));
            }
        }
    }
}
