using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MasterChief;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.Headless;
using UnityEngine.UI;
using Xunit;
using Xunit.Abstractions;
using Move = Game.Tests.PlayJobTests.Move;
using Play = Game.Tests.PlayJobTests.Play;

namespace Game.Tests
{
    /// <summary>Issues 11, 17 and 26: the levels that lay out blocks, toppings, conveyors, enemies and orders play to a win; boosters break the blocks they reach.</summary>
    public class MechanicJobTests
    {
        readonly ITestOutputHelper log;
        public MechanicJobTests(ITestOutputHelper log) { this.log = log; }

        /// <summary>Level n from the map (the levels before it saved as passed), past its tutorial step if it has one.</summary>
        static void Open(Play p, int n)
        {
            PlayerDataManager.Instance.saveLevelReached(n - 2);
            p.OpenLevel(n);
            p.Run("click btnOkeTut", "wait 1");
        }

        /// <summary>Plays the level out by rank (an enemy or conveyor turn may still run after a settled move); it ends won.</summary>
        static void Win(Play p, Func<Move, int> rank)
        {
            for (int i = 0; i < 5 && (Play.State == GameState.WaitingUser || Play.State == GameState.Execution); i++)
            {
                p.Settle();
                PlayJobTests.PlayOut(p, rank);
            }
            Assert.Equal(GameState.GameOver, Play.State);
            Assert.True(Play.Gc.IsFinishAllTargets);
        }

        /// <summary>Ranks a move by its distance to the nearest slot that has the trait (closer is better); moves of a held chip last.</summary>
        static Func<Move, int> Near(Func<Slot, bool> trait)
        {
            return m =>
            {
                Slot[,] s = Play.Gc.Slots;
                if (!s[m.C, m.R].chip.IsMovable() || !s[m.C2, m.R2].chip.IsMovable()) return -1000;
                int best = 99;
                foreach (Slot t in s)
                    if (t != null && trait(t)) best = Math.Min(best, Math.Min(Math.Abs(t.col - m.C) + Math.Abs(t.row - m.R), Math.Abs(t.col - m.C2) + Math.Abs(t.row - m.R2)));
                return -best;
            };
        }

        static bool Is(Slot s, ChipCategory category) { return s.chip != null && s.chip.GetChipCategory() == category; }

        [Fact]
        public void JellyAndIceOnLevelFiftyBreakToAWin()
        {
            using (Play p = new Play(log))
            {
                Open(p, 50);
                Win(p, Near(s => s.block != null || (s.chip != null && s.chip.Block != null)));
                foreach (Slot s in Play.Gc.Slots) Assert.True(s.block == null && (s.chip == null || s.chip.Block == null));
                Assert.True((int)Play.Gc.Moves > 0);
                // Each broken block flies to its own target's icon, so the HUD counts of jelly and ice fall to 0.
                // The win bonus's flights (effect 0) go back to their pool when their time is up, not destroyed.
                HashSet<GameObject> flights = new HashSet<GameObject>();
                Action watch = () => { foreach (SpecialChipEffect e in UnityEngine.Object.FindObjectsOfType<SpecialChipEffect>()) if (e.name == "Effect0(Clone)") flights.Add(e.gameObject); };
                Engine.FrameUpdate += watch;
                try { p.Run("wait 8"); }
                finally { Engine.FrameUpdate -= watch; }
                Assert.NotEmpty(flights);
                Assert.All(flights, f => Assert.True(f != null && !f.activeSelf));
                SimpleTarget[] shown = Play.Gc.TargetController.targetNomarl.targetList.Where(t => t.gameObject.activeSelf).ToArray();
                Assert.Equal(2, shown.Length);
                Assert.All(shown, t => Assert.Equal("0", t.GetComponentInChildren<Text>().text));
            }
        }

        /// <summary>From the dev loader: a bundle of level 1 and the given level data, played as level 2 (no tutorial).</summary>
        static void OpenData(Play p, JObject data)
        {
            JObject one = JObject.Parse(File.ReadAllText(Path.Combine(Resources.DataRoot, "Map", "Level001.json")));
            string bundle = MoreJobTests.Bundle(p.Dir, "mechanic.bundle", new JObject { ["name"] = "Level001", ["type"] = "LevelSetting", ["data"] = one },
                new JObject { ["name"] = "Custom", ["type"] = "LevelSetting", ["data"] = data });
            p.Run("open " + bundle, "wait 3", "pick levelDropdown 1", "click btnTestPlay", "wait 3", "click btnPlay", "wait 3");
        }

        static JObject Level(int n) { return JObject.Parse(File.ReadAllText(Path.Combine(Resources.DataRoot, "Map", "Level" + n.ToString("000") + ".json"))); }

        [Fact]
        public void TeethAndMonsterBreakABrickWithNoChipWhereTheirLineStarts()
        {
            using (Play p = new Play(log, 1, "LoadLevelSetting"))
            {
                // Level 6's brick row with single bricks at its ends, and one more brick at the bottom of column 3.
                JObject data = Level(6);
                foreach (JToken slot in data["slots"])
                    if (((int)slot["row"] == 3 && ((int)slot["col"] == 0 || (int)slot["col"] == 6)) || ((int)slot["row"] == 0 && (int)slot["col"] == 3))
                        slot["itemList"] = new JObject { ["2"] = new JObject { ["layer"] = 2, ["itemType"] = (int)BlockType.Brick } };
                PlayerDataManager.Instance.updateBooster((int)BoosterType.Teeth, 1);
                PlayerDataManager.Instance.updateBooster((int)BoosterType.Monster, 1);
                OpenData(p, data);
                Slot[,] s = Play.Gc.Slots;
                Assert.True(s[0, 3].chip == null && s[0, 3].block != null && s[3, 0].chip == null && s[3, 0].block != null);

                // Teeth on row 3 reaches the row from column 0; Monster on column 3 reaches it from row 0.
                p.Run("click boosterTeeth", "tap 3 3");
                p.Settle();
                Assert.True(s[0, 3].block == null);
                p.Run("click boosterMonster", "tap 3 3");
                p.Settle();
                Assert.True(s[3, 0].block == null);
                Assert.Equal(GameState.WaitingUser, Play.State);
                Assert.Equal(0, PlayerDataManager.Instance.getBooster((int)BoosterType.Monster));
                Assert.DoesNotContain("Exception", p.Out.ToString());
            }
        }

        [Fact]
        public void ToppingsOnLevelElevenFallToTheCollectorsAndWin()
        {
            using (Play p = new Play(log))
            {
                Open(p, 11);
                Assert.Equal(3, Play.Gc.Slots.Cast<Slot>().Count(s => s != null && Is(s, ChipCategory.Topping)));
                // Moves that clear the most cells under a topping first.
                Win(p, m =>
                {
                    int under = 0;
                    foreach (Slot t in Play.Gc.Slots)
                        if (t != null && Is(t, ChipCategory.Topping))
                            for (int r = 0; r < t.row; r++)
                                if (PlayJobTests.Run(m.After, t.col, r, 1, 0) >= 3 || PlayJobTests.Run(m.After, t.col, r, 0, 1) >= 3) under++;
                    return under;
                });
                Assert.DoesNotContain(Play.Gc.Slots.Cast<Slot>(), s => s != null && Is(s, ChipCategory.Topping));
            }
        }

        [Fact]
        public void LevelSevensConveyorsCarryRowOneRightAndRowFiveLeftEachTurnToAWin()
        {
            using (Play p = new Play(log))
            {
                Open(p, 7);
                Slot[,] s = Play.Gc.Slots;
                Chip[] one = new Chip[7], five = new Chip[7];
                for (int c = 0; c < 7; c++) { one[c] = s[c, 1].chip; five[c] = s[c, 5].chip; }
                // A column match between the conveyor rows, so the drop moves few of their chips.
                PlayJobTests.PlayOut(p, m => m.H1 < 3 && m.H2 < 3 && Math.Min(m.R, m.R2) >= 2 && Math.Max(m.R, m.R2) <= 4 ? 1 : 0, 1);
                int right = 0, left = 0;
                for (int c = 0; c < 6; c++) { if (s[c + 1, 1].chip == one[c]) right++; if (s[c, 5].chip == five[c + 1]) left++; }
                Assert.True(right >= 4 && left >= 4, right + " " + left);
                p.Settle();
                Assert.Equal(GameState.WaitingUser, Play.State);
                Win(p, m => 0);
            }
        }

        [Fact]
        public void EnemiesOnLevelTwelveMoveAndAreBeatenByNeighbouringMatches()
        {
            using (Play p = new Play(log))
            {
                Open(p, 12);
                Chip second = Play.Gc.Slots[5, 3].chip;
                Assert.IsType<EnemyType2>(second);
                Func<Move, int> near = Near(s => Is(s, ChipCategory.Enemy));
                PlayJobTests.PlayOut(p, near, 1);
                Assert.NotNull(second.Slot);
                Assert.NotSame(Play.Gc.Slots[5, 3], second.Slot);
                // Moves away from the enemies until the type-28 enemy has shot its jelly onto a chip; then it breaks and play goes on.
                Func<Slot, bool> jelly = s => s.chip != null && s.chip.Block != null;
                for (int i = 0; i < 10 && !Play.Gc.Slots.Cast<Slot>().Any(jelly); i++) { p.Settle(); PlayJobTests.PlayOut(p, m => near(m) == -1000 ? -1000 : -near(m), 1); }
                Assert.Contains(Play.Gc.Slots.Cast<Slot>(), s => jelly(s));
                Win(p, Near(s => Is(s, ChipCategory.Enemy) || jelly(s)));
                Assert.DoesNotContain(Play.Gc.Slots.Cast<Slot>(), s => s != null && (Is(s, ChipCategory.Enemy) || jelly(s)));
                Assert.DoesNotContain("Exception", p.Out.ToString());
            }
        }

        [Fact]
        public void LevelThirteensTwoOrdersAreServedToAWinAndTheResultPanel()
        {
            using (Play p = new Play(log))
            {
                Open(p, 13);
                Win(p, m => 0);
                foreach (Order order in Play.Gc.TargetController.OrderList)
                    foreach (Target t in order.TargetList) Assert.Equal(0, t.remainingCount);
                for (int i = 0; i < 40 && !PlayJobTests.Shown(UIController.Instance.gameOverPanel); i++) p.Run("wait 0.5", "click btnCloseRate");
                Assert.True(PlayJobTests.Shown(UIController.Instance.gameOverPanel));
                Assert.DoesNotContain("Exception", p.Out.ToString());
            }
        }

        [Fact]
        public void SixOrdersWhoseLastTwoShareAChipAreServedToAWin()
        {
            using (Play p = new Play(log, 1, "LoadLevelSetting"))
            {
                // Level 13 with six small orders; the fifth and sixth both ask for yellow (1).
                JObject data = Level(13);
                int[][] chips = { new[] { 1 }, new[] { 2 }, new[] { 3 }, new[] { 4 }, new[] { 1, 2 }, new[] { 1, 3 } };
                data["orders"] = new JArray(chips.Select(o => new JObject { ["targets"] = new JArray(o.Select(c => new JObject { ["Type"] = 1, ["Chip"] = c, ["Count"] = 3 })) }));
                data["limitMoves"] = 40;
                OpenData(p, data);
                Assert.Equal(6, Play.Gc.TargetController.OrderList.Count);
                Win(p, m => 0);
                foreach (Order order in Play.Gc.TargetController.OrderList)
                    foreach (Target t in order.TargetList) Assert.Equal(0, t.remainingCount);
                Assert.DoesNotContain("Exception", p.Out.ToString());
            }
        }
    }
}
