using System;
using System.IO;
using System.Linq;
using Host;
using MasterChief;
using UnityEngine;
using UnityEngine.Headless;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    /// <summary>Star chests on the world map (job 31).</summary>
    public class ChestJobTests
    {
        /// <summary>Starts the game on dir (first saving, when given, through PlayerDataManager) and goes to the level map.</summary>
        static GameHost ToMap(string dir, StringWriter output, Action<PlayerDataManager> save = null)
        {
            if (save != null)
            {
                Engine.Reset(dir, 1);
                Engine.LogHandler = s => { };
                save(PlayerDataManager.Instance);
            }
            GameHost game = new GameHost(dir, 1, output);
            foreach (string line in new[] { "wait 5", "click Play", "wait 3" }) Assert.True(game.Run(line));
            Assert.Equal("LevelMap", SceneManager.GetActiveScene().name);
            return game;
        }

        /// <summary>Three stars on levels 0..count-1 as a won level saves them. Map 1's first chest opens at 24 stars of its
        /// levels 0..29 and the map reads the saved stars per level, so levels past the 5 level files are saved too.</summary>
        static Action<PlayerDataManager> Stars(int count)
        {
            return p => { for (int level = 0; level < count; level++) p.saveGame(level, 3, 1000); };
        }

        static ChestElement MapOneChest { get { return UnityEngine.Object.FindObjectsOfType<WorldMapElement>().Single(e => e.MapIndex == 1).chestElements.Single(); } }

        static int Chest { get { return PlayerDataManager.Instance.getChestInfor(1, 1); } }

        [Fact]
        public void TwentyFourStarsOpenMapOnesChestWhichGrantsItsBoosterOnce()
        {
            string dir = Path.Combine(Path.GetTempPath(), "chest-job-" + Guid.NewGuid().ToString("N"));
            StringWriter output = new StringWriter();
            int monster = (int)BoosterType.Monster;
            try
            {
                GameHost game = ToMap(dir, output, Stars(8));
                SlideWorldMap map = UnityEngine.Object.FindObjectOfType<SlideWorldMap>();
                Assert.Equal((int)ChestStage.Unlocked, Chest);
                Assert.Equal("1", map.NotifyText.text);
                game.Run("click btnWorldMap");
                game.Run("wait 1");
                Assert.True(map.GetComponent<Canvas>().enabled);
                ChestElement shown = MapOneChest;
                Assert.True(shown.UnClaimed.gameObject.activeSelf && !shown.NotUnlucked.gameObject.activeSelf);

                // The world map's chest scrolls the level map to the road chest and closes; that chest claims.
                game.Run("click btnChestUnclaimed");
                game.Run("wait 1");
                Assert.False(map.GetComponent<Canvas>().enabled);
                Assert.Equal(map.Map1.listChest[0], map.scroll.verticalNormalizedPosition, 3);
                int before = PlayerDataManager.Instance.getBooster(monster);
                game.Run("click btnChest1_1");
                Assert.Equal(before + 1, PlayerDataManager.Instance.getBooster(monster));
                Assert.Equal((int)ChestStage.Claimed, Chest);
                Assert.True(shown.Claimed.gameObject.activeSelf);
                Assert.False(map.NotifyPanel.activeSelf);
                Assert.DoesNotContain("error:", output.ToString());

                // After a restart the claimed chest stays claimed and its button off: no second reward.
                game = ToMap(dir, output);
                game.Run("click btnChest1_1");
                Assert.Contains("error: no active button or toggle named 'btnChest1_1'", output.ToString());
                Assert.Equal(before + 1, PlayerDataManager.Instance.getBooster(monster));
                Assert.Equal((int)ChestStage.Claimed, Chest);
            }
            finally
            {
                if (Directory.Exists(dir)) Directory.Delete(dir, true);
            }

            // With 21 stars the chest stays locked.
            dir = Path.Combine(Path.GetTempPath(), "chest-job-" + Guid.NewGuid().ToString("N"));
            try
            {
                GameHost game = ToMap(dir, output, Stars(7));
                Assert.Equal((int)ChestStage.NotUnlocked, Chest);
                ChestElement shown = MapOneChest;
                Assert.True(shown.NotUnlucked.gameObject.activeSelf && !shown.UnClaimed.gameObject.activeSelf);
                int before = PlayerDataManager.Instance.getBooster(monster);
                game.Run("click btnChest1_1");
                Assert.Equal(before, PlayerDataManager.Instance.getBooster(monster));
            }
            finally
            {
                if (Directory.Exists(dir)) Directory.Delete(dir, true);
            }
        }
    }
}
