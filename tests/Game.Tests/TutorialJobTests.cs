using UnityEngine;
using Xunit;
using Xunit.Abstractions;
using Play = Game.Tests.PlayJobTests.Play;

namespace Game.Tests
{
    /// <summary>Job 39: the tutorial on the early levels (guide and text on level 1, background and hand on level 3, boosters locked).</summary>
    public class TutorialJobTests
    {
        readonly ITestOutputHelper log;
        public TutorialJobTests(ITestOutputHelper log) { this.log = log; }

        static GameObject Part(UITutorial tut, string name) { return Host.Build.Get<GameObject>(tut, name); }

        [Fact]
        public void LevelOneShowsTheGuideWithItsTextAndLevelThreeOnlyTheHandBothWithTheBoostersLocked()
        {
            using (Play p = new Play(log))
            {
                PlayerDataManager.Instance.saveLevelReached(1);
                p.OpenLevel(1);
                p.Run("wait 2", "ui", "click boosterClearOneBlock");
                UITutorial tut = Object.FindObjectOfType<UITutorial>();
                GameObject hand = GameController.Instance.handTutorial;
                Assert.True(Part(tut, "Character").activeSelf);
                Assert.True(Part(tut, "Dialog").activeSelf);
                Assert.True(Part(tut, "bg").activeSelf);
                Assert.Contains("\"" + GameManager.Instance.textTutorial.textTutorialDictionary[MasterChief.LevelTutorial.Level1] + "\"", p.Out.ToString());
                Assert.True(hand.activeSelf && hand.GetComponent<Animator>().GetBool("isDown"));
                Assert.Contains("error: no active button or toggle named 'boosterClearOneBlock'", p.Out.ToString());

                p.Run("click btnMenu", "wait 0.5", "click btnQuitLevel", "wait 3", "click Level3", "wait 3", "click btnPlay", "wait 3");
                int mark = p.Out.ToString().Length;
                p.Run("click boosterClearOneBlock");
                tut = Object.FindObjectOfType<UITutorial>();
                hand = GameController.Instance.handTutorial;
                Assert.Equal(2, GameManager.Instance.currentPlayLevel);
                Assert.False(Part(tut, "Character").activeSelf);
                Assert.False(Part(tut, "Dialog").activeSelf);
                Assert.True(Part(tut, "bg").activeSelf);
                Assert.True(hand.activeSelf && hand.GetComponent<Animator>().GetBool("isLeft"));
                Assert.Contains("error: no active button", p.Out.ToString().Substring(mark));
                Assert.True(GameController.Instance.IsCanTakeInput);
            }
        }
    }
}
