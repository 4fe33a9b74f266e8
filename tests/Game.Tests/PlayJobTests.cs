/*
 * Runs whole games through GameHost by feeding it text commands such as click, wait, swap, hold
 * and tap, then checks the game state, the board and the saved player data. Play owns a fresh data
 * folder, the host and its captured output; OpenLevel and Settle move it through the menus and
 * through each turn. The board helpers turn the slot grid into colour indices, count same-colour
 * runs, and list every swap to the right or upwards with the board it would leave. PlayOut plays
 * the best-ranked matching move again and again, and ClearedWhile watches engine frames to record
 * which chip objects went inactive while an action ran. The tests read singletons such as
 * GameController.Instance and PlayerDataManager.Instance at each use, so they follow scene
 * reloads.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Host;
using MasterChief;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.Headless;
using Xunit;
using Xunit.Abstractions;

namespace Game.Tests
{
    /// <summary>Gameplay jobs 8, 9, 11-17, 19, 20, 23 (swaps, special chips, hold, hint, boosters, out of moves, give up, win, quit).</summary>
    public class PlayJobTests
    {
        /// <summary>
        /// xUnit output sink, handed to each Play so that the host's captured output ends up in the
        /// test log when the game is disposed.
        /// </summary>
        readonly ITestOutputHelper log;
        public PlayJobTests(ITestOutputHelper log) { this.log = log; }

        /// <summary>One game on a temp data folder (seed 1), deleted afterwards.</summary>
        internal sealed class Play : IDisposable
        {
            /// <summary>
            /// A GUID makes the folder new for each Play, so no saved player data carries over from
            /// one test to another. Dispose deletes it.
            /// </summary>
            public readonly string Dir = Path.Combine(Path.GetTempPath(), "play-job-" + Guid.NewGuid().ToString("N"));
            /// <summary>
            /// Collects everything the host writes. Tests search it for text such as the path
            /// preview, scene names or "Exception", and Dispose copies it to the test log.
            /// </summary>
            public readonly StringWriter Out = new StringWriter();
            public readonly GameHost Game;
            readonly ITestOutputHelper log;

            /// <summary>
            /// The seed goes straight to GameHost. Tests that depend on a board layout, such as the
            /// five-move end bonus, assume seed 1 unless they pass another. The combo tests pass
            /// "LoadLevelSetting" as devScene.
            /// </summary>
            public Play(ITestOutputHelper log, int seed = 1, string devScene = null)
            {
                this.log = log;
                Game = new GameHost(Dir, seed, Out, devScene);
                // The five-second wait lets the host reach the main menu, which is where OpenLevel
                // expects to start.
                Run("wait 5");
            }

            public void Run(params string[] lines)
            {
                // Lines run in order. A line the host rejects fails the test, with the line itself
                // as the message, so later lines never run on top of a broken step.
                foreach (string line in lines) Assert.True(Game.Run(line), line);
            }

            /// <summary>From the main menu: the map, level n, and (play) its Play button.</summary>
            public void OpenLevel(int n, bool play = true)
            {
                // The three-second waits let the map scene and then the level popup load before
                // the next click.
                Run("click Play", "wait 3", "click Level" + n, "wait 3");
                // With play false the test stops on the level popup, so pre-start boosters can be
                // clicked before the level starts.
                if (play) Run("click btnPlay", "wait 1");
            }

            /// <summary>
            /// Read on every access, so after a scene reload or a restart this returns the current
            /// controller and never a stale one.
            /// </summary>
            public static GameController Gc { get { return GameController.Instance; } }
            /// <summary>
            /// Casts the FSM's current state id to GameState.
            /// </summary>
            public static GameState State { get { return (GameState)Gc.GameFsm.GetCurrentState().Id; } }

            /// <summary>Waits until the turn (swap tween, clears, drops) is over.</summary>
            public void Settle()
            {
                Run("wait 0.5");
                // Polls in half-second steps while the FSM is in a busy state, for at most 60
                // rounds (about 30 s). If the game is still busy after that, Settle returns anyway
                // and the test's own asserts catch it. The first wait gives the swap time to leave
                // WaitingUser before polling begins.
                for (int i = 0; i < 60 && (State == GameState.Execution || State == GameState.Shuffle || State == GameState.ExecutionPreStartBooster); i++) Run("wait 0.5");
                Run("wait 0.5");
            }

            public void Dispose()
            {
                // The output is logged before the folder is removed. The delete is recursive.
                log.WriteLine(Out.ToString());
                if (Directory.Exists(Dir)) Directory.Delete(Dir, true);
            }
        }

        /// <summary>
        /// Reads the Canvas component's enabled flag, not whether the GameObject is active, so a
        /// panel hidden by turning off its Canvas reads as not shown.
        /// </summary>
        internal static bool Shown(UICanvas panel) { return panel.GetComponent<Canvas>().enabled; }

        /// <summary>Colour family of a chip (0..5) for simple, striped and wrapped chips; -1 otherwise.</summary>
        static int Colour(Chip chip)
        {
            // A null chip or null Info gives type 0, which falls outside 1..24 and maps to -1.
            int t = chip == null || chip.Info == null ? 0 : chip.Info.itemType;
            // Types 1..24 cycle through six colours. For example, 8 gives (8-1)%6 = 1, 19 gives 0
            // and 21 gives 2, so a special chip keeps the colour of its family.
            return t >= 1 && t <= 24 ? (t - 1) % 6 : -1;
        }

        static int[,] Colours(GameController gc)
        {
            // The grid is indexed [column, row]. A null slot or a colourless chip gives -1, which
            // Run never counts as part of a run.
            int[,] g = new int[gc.Setting.totalColumns, gc.Setting.totalRows];
            for (int c = 0; c < g.GetLength(0); c++)
                for (int r = 0; r < g.GetLength(1); r++)
                    g[c, r] = gc.Slots[c, r] == null ? -1 : Colour(gc.Slots[c, r].chip);
            return g;
        }

        /// <summary>Length of the same-colour run through (c, r) along (dc, dr).</summary>
        internal static int Run(int[,] g, int c, int r, int dc, int dr)
        {
            // A cell of -1 has run length 0, so empty or colourless cells never make a match.
            int k = g[c, r];
            if (k < 0) return 0;
            int n = 1;
            // Counts equal cells forward from (c, r) and stops at the first different value or at
            // the board edge. Callers pass only non-negative steps, so the upper-bound checks are
            // enough here.
            for (int i = 1; c + i * dc < g.GetLength(0) && r + i * dr < g.GetLength(1) && g[c + i * dc, r + i * dr] == k; i++) n++;
            // Counts backward the same way. For example, with the row 0,1,1,1,0 and c = 2, one
            // cell matches forward and one backward, so n = 3.
            for (int i = 1; c - i * dc >= 0 && r - i * dr >= 0 && g[c - i * dc, r - i * dr] == k; i++) n++;
            return n;
        }

        /// <summary>A swap of (c, r) with its right or upper neighbour: the board after it and its runs at both cells.</summary>
        internal sealed class Move
        {
            /// <summary>
            /// (C, R) is the first cell and (C2, R2) its right or upper neighbour. H1, V1, H2 and
            /// V2 are the horizontal and vertical run lengths at each cell on the After board.
            /// </summary>
            public int C, R, C2, R2;
            public string Dir;
            public int[,] After;
            public int H1, V1, H2, V2;
            /// <summary>
            /// A move matches when any of its four runs reaches three.
            /// </summary>
            public bool Matches { get { return Math.Max(Math.Max(H1, V1), Math.Max(H2, V2)) >= 3; } }
            /// <summary>
            /// The text is a host command, so a Move can be passed straight to Run.
            /// </summary>
            public override string ToString() { return "swap " + C + " " + R + " " + Dir; }
        }

        internal static IEnumerable<Move> Moves(GameController gc)
        {
            // The colour grid is taken once, when enumeration starts, so every move it yields
            // refers to that snapshot.
            int[,] g = Colours(gc);
            for (int c = 0; c < g.GetLength(0); c++)
                for (int r = 0; r < g.GetLength(1); r++)
                    foreach (string dir in new[] { "right", "up" })
                    {
                        // Only right and up are tried, so each pair of adjacent cells is visited
                        // exactly once.
                        int c2 = dir == "right" ? c + 1 : c, r2 = dir == "up" ? r + 1 : r;
                        // Skips pairs that fall off the board, pairs with a colourless cell, and
                        // pairs of the same colour, because swapping those changes nothing.
                        if (c2 >= g.GetLength(0) || r2 >= g.GetLength(1) || g[c, r] < 0 || g[c2, r2] < 0 || g[c, r] == g[c2, r2]) continue;
                        // Each move gets its own clone, so the After grids are independent of one
                        // another and of the snapshot.
                        int[,] a = (int[,])g.Clone();
                        a[c, r] = g[c2, r2];
                        a[c2, r2] = g[c, r];
                        // Moves come column by column and then row by row. A search that stops at
                        // the first hit therefore finds the lowest column first.
                        yield return new Move
                        {
                            C = c, R = r, C2 = c2, R2 = r2, Dir = dir, After = a,
                            H1 = Run(a, c, r, 1, 0), V1 = Run(a, c, r, 0, 1), H2 = Run(a, c2, r2, 1, 0), V2 = Run(a, c2, r2, 0, 1),
                        };
                    }
        }

        /// <summary>The chip objects that went off (cleared, back to the pool) at some frame while act ran.</summary>
        static HashSet<GameObject> ClearedWhile(Action act, IEnumerable<GameObject> watched)
        {
            // Records the objects seen inactive on any frame. An object that goes back to the pool
            // and is reused within the same act still counts.
            HashSet<GameObject> cleared = new HashSet<GameObject>();
            // Copies the watched objects into a list once, so each frame check walks a fixed list.
            List<GameObject> all = new List<GameObject>(watched);
            Action check = () => { foreach (GameObject go in all) if (!go.activeSelf) cleared.Add(go); };
            // The check runs on every Engine.FrameUpdate raised while act runs. The finally block
            // removes it even if act throws, so no handler stays on the engine.
            Engine.FrameUpdate += check;
            try { act(); }
            finally { Engine.FrameUpdate -= check; }
            return cleared;
        }

        /// <summary>
        /// Any input other than right, left or up maps to "up", so "down" becomes "up".
        /// </summary>
        static string Opposite(string dir) { return dir == "right" ? "left" : dir == "left" ? "right" : dir == "up" ? "down" : "up"; }

        [Fact]
        public void ASwapThatMakesNoMatchSwapsBackAndCostsNoMove()
        {
            using (Play p = new Play(log))
            {
                p.OpenLevel(1);
                GameController gc = Play.Gc;
                Move miss = null;
                // Takes the first swap that makes no run of three, in the order Moves yields them.
                foreach (Move m in Moves(gc)) if (!m.Matches) { miss = m; break; }
                Chip a = gc.Slots[miss.C, miss.R].chip, b = gc.Slots[miss.C2, miss.R2].chip;
                Vector3 aAt = a.transform.position;

                p.Run(miss.ToString());
                p.Settle();

                // Finding the same chips in the same slots, with a's position unchanged, shows
                // that the swap was tweened back.
                Assert.Same(a, gc.Slots[miss.C, miss.R].chip);
                Assert.Same(b, gc.Slots[miss.C2, miss.R2].chip);
                Assert.Equal(aAt, a.transform.position);
                // 20 is level 1's starting move count; a later test sees 19 after one move.
                // Keeping it and a score of 0 shows the failed swap was free.
                Assert.Equal(20, (int)gc.Moves);
                Assert.Equal(0, (int)gc.Score);
                Assert.Equal(GameState.WaitingUser, Play.State);
            }
        }

        [Fact]
        public void FourInARowMakesAStripedChipThatClearsItsColumnWhenHeldIntoAMatch()
        {
            using (Play p = new Play(log))
            {
                p.OpenLevel(1);
                // Rank 0 with most = 1 plays the first matching move found.
                PlayOut(p, m => 0, 1); // level 1's guided swap
                GameController gc = Play.Gc;
                Move four = null;
                foreach (Move m in Moves(gc))
                    if (m.H1 == 4 && m.V1 < 3 && m.H2 < 3 && m.V2 < 3) { four = m; break; }
                Assert.NotNull(four);
                // After holds the moved chip's colour at (C, R), which is the colour of the row of
                // four.
                int colour = four.After[four.C, four.R];

                p.Run(four.ToString());
                p.Settle();

                // A row of four makes a chip that clears a column (types 7..12), of the row's colour.
                Slot striped = null;
                foreach (Slot s in gc.Slots)
                    if (s != null && s.chip != null && s.chip.Info.itemType >= 7 && s.chip.Info.itemType <= 12 && Colour(s.chip) == colour) striped = s;
                Assert.NotNull(striped);
                Assert.IsType<VerticalBreakChip>(striped.chip);
                // Kept so the test can later check that firing the striped chip costs exactly one
                // move.
                int moves = gc.Moves;

                Move fire = null;
                foreach (Move m in Moves(gc))
                {
                    // first and second tell which end of the move the striped chip is on.
                    bool first = m.C == striped.col && m.R == striped.row, second = m.C2 == striped.col && m.R2 == striped.row;
                    if (!first && !second) continue;
                    // (c, r) is the other cell of the move. On the After board it holds the
                    // striped chip's colour, since Colour maps types 7..12 into the same six
                    // colours.
                    int c = first ? m.C2 : m.C, r = first ? m.R2 : m.R;
                    // The move fires the chip only if the striped chip, once moved there, is part
                    // of a run of three.
                    if (Run(m.After, c, r, 1, 0) >= 3 || Run(m.After, c, r, 0, 1) >= 3) { fire = m; break; }
                }
                Assert.NotNull(fire);
                bool heldFirst = fire.C == striped.col && fire.R == striped.row;
                // partner is the chip that trades places with the striped chip.
                Slot partner = heldFirst ? gc.Slots[fire.C2, fire.R2] : gc.Slots[fire.C, fire.R];
                // The column where the striped chip lands, which is the column it should clear.
                int col = heldFirst ? fire.C2 : fire.C;
                List<GameObject> column = new List<GameObject>();
                for (int r = 0; r < gc.Setting.totalRows; r++)
                {
                    Slot s = gc.Slots[col, r];
                    // Lists the objects that will sit in that column after the swap: the striped
                    // chip in the partner's slot and the partner in the striped chip's slot, which
                    // is only in this column when the move is vertical.
                    column.Add((s == partner ? striped.chip : s == striped ? partner.chip : s.chip).gameObject);
                }
                // The hold command names the striped chip's own cell and the way it moves, so when
                // it is the move's second cell the direction is reversed.
                string hold = "hold " + striped.col + " " + striped.row + " " + (heldFirst ? fire.Dir : Opposite(fire.Dir));

                // Every object that ends up in column col must go inactive at some frame during
                // the hold and the turn it starts.
                HashSet<GameObject> cleared = ClearedWhile(() => { p.Run(hold); p.Settle(); }, column);

                Assert.Equal(column.Count, cleared.Count);
                Assert.Equal(moves - 1, (int)gc.Moves);
                // Before the release, the held chip's path preview marks the column it clears.
                Assert.Contains("path preview: " + col + " 0, " + col + " 1, " + col + " 2,", p.Out.ToString());
            }
        }

        /// <summary>Level 2 from the dev loader's bundle, with chip types left and right at (3, 3) and (4, 3).</summary>
        static GameController OpenComboLevel(Play p, int left, int right)
        {
            // Loads level 2's data and rewrites slots (3, 3) and (4, 3) to hold a single layer-1
            // item of the given types.
            JObject combo = JObject.Parse(File.ReadAllText(Path.Combine(Resources.DataRoot, "Map", "Level002.json")));
            foreach (JToken slot in combo["slots"])
                if ((int)slot["row"] == 3 && ((int)slot["col"] == 3 || (int)slot["col"] == 4))
                    slot["itemList"] = new JObject { ["1"] = new JObject { ["layer"] = 1, ["itemType"] = (int)slot["col"] == 3 ? left : right } };
            // The bundle holds level 1's data unchanged as "Level001" and the rewritten level 2 as
            // "Combo".
            JObject one = JObject.Parse(File.ReadAllText(Path.Combine(Resources.DataRoot, "Map", "Level001.json")));
            string bundle = MoreJobTests.Bundle(p.Dir, "combo.bundle", new JObject { ["name"] = "Level001", ["type"] = "LevelSetting", ["data"] = one },
                new JObject { ["name"] = "Combo", ["type"] = "LevelSetting", ["data"] = combo });
            // Opens the bundle in the dev loader, picks index 1 of levelDropdown, starts test play
            // and then presses Play on the level popup.
            p.Run("open " + bundle, "wait 3", "pick levelDropdown 1", "click btnTestPlay", "wait 3", "click btnPlay", "wait 3");
            return Play.Gc;
        }

        [Fact]
        public void AVerticalStripedChipSwappedWithAWrappedChipClearsThreeColumnsAndThreeRows()
        {
            using (Play p = new Play(log, 1, "LoadLevelSetting"))
            {
                // A brown vertical striped chip at (3, 3) beside an orange wrapped chip.
                GameController gc = OpenComboLevel(p, 8, 21);
                Assert.IsType<VerticalBreakChip>(gc.Slots[3, 3].chip);
                Assert.IsType<BombChip>(gc.Slots[4, 3].chip);
                List<GameObject> cross = new List<GameObject>();
                foreach (Slot s in gc.Slots)
                    if ((s.col >= 2 && s.col <= 4) || (s.row >= 2 && s.row <= 4)) cross.Add(s.chip.gameObject);

                HashSet<GameObject> cleared = ClearedWhile(() => { p.Run("swap 3 3 right"); p.Settle(); }, cross);

                Assert.Equal(cross.Count, cleared.Count);
            }
        }

        [Fact]
        public void TwoWrappedChipsSwappedClearTheFiveByFiveSquareAroundTheBlast()
        {
            using (Play p = new Play(log, 1, "LoadLevelSetting"))
            {
                // A yellow wrapped chip at (3, 3) beside an orange one: the blast centres on (4, 3).
                GameController gc = OpenComboLevel(p, 19, 21);
                Dictionary<GameObject, string> square = new Dictionary<GameObject, string>();
                foreach (Slot s in gc.Slots)
                    if (Math.Abs(s.col - 4) <= 2 && Math.Abs(s.row - 3) <= 2) square[s.chip.gameObject] = s.col + " " + s.row;

                HashSet<GameObject> cleared = ClearedWhile(() => { p.Run("swap 3 3 right"); p.Settle(); }, square.Keys);

                List<string> kept = new List<string>();
                foreach (KeyValuePair<GameObject, string> chip in square) if (!cleared.Contains(chip.Key)) kept.Add(chip.Value);
                // Empty fails with the list of coordinates that survived.
                Assert.Empty(kept);
            }
        }

        [Fact]
        public void AHintPulsesAMatchingMoveAfterTheIdleTime()
        {
            using (Play p = new Play(log))
            {
                p.OpenLevel(1, false);
                // No wait follows the click, so the idle time is measured from the very start of
                // the level.
                p.Run("click btnPlay");
                GameController gc = Play.Gc;
                float idle = GameManager.Instance.gameConfig.waitShowHintTime;
                // Counts chips whose x scale is above 1.01; the hint pulse shows up as enlarged
                // chips.
                Func<int> grown = () => { int n = 0; foreach (Slot s in gc.Slots) if (s.chip != null && s.chip.transform.localScale.x > 1.01f) n++; return n; };

                // The idle clock runs from when the opening panel has gone and the game is unpaused.
                for (int i = 0; i < 40 && gc.IsPause; i++) p.Run("wait 0.02");
                Assert.False(gc.IsPause);
                float waited = 0f;
                // Waits in 0.1-s steps until AudioController has logged the hint sound, or until
                // idle + 1 s has passed. No chip may be enlarged before the hint sound.
                while (waited < idle + 1f && !AudioController.Calls.Contains("Play " + StringParameters.hint))
                {
                    Assert.Equal(0, grown());
                    p.Run("wait 0.1");
                    waited += 0.1f;
                }
                // For example, if idle were 5 the loop has to stop with waited between 4.95 and
                // 5.25, so a hint that is too early or too late both fail.
                Assert.InRange(waited, idle - 0.05f, idle + 0.25f);
                p.Run("wait 0.1");
                // After another 0.1 s the hint must mark at least three items, each of them
                // enlarged, and all of one colour family, which together make a real match.
                Assert.True(gc.HintItems.Count >= 3);
                Assert.Equal(gc.HintItems.Count, grown());
                HashSet<int> colours = new HashSet<int>();
                foreach (Item item in gc.HintItems) { Assert.True(((Chip)item).transform.localScale.x > 1.01f); colours.Add(Colour((Chip)item)); }
                Assert.Single(colours);
            }
        }

        internal static int Specials(GameController gc, int from, int to)
        {
            int n = 0;
            // Null slots and chips are skipped. Both bounds are inclusive.
            foreach (Slot s in gc.Slots) if (s != null && s.chip != null && s.chip.Info.itemType >= from && s.chip.Info.itemType <= to) n++;
            return n;
        }

        [Fact]
        public void APickedPreStartBoosterIsSpentAndPutsAStripedChipOnTheBoard()
        {
            using (Play p = new Play(log))
            {
                p.OpenLevel(1, false);
                PlayerDataManager data = PlayerDataManager.Instance;
                const int soc = (int)PreStartBoosterType.candySoc;
                // candySoc stock starts at 3 on fresh data.
                Assert.Equal(3, data.GetNumberPrestartBooster(soc));

                p.Run("click btnPrestartcandySoc", "click btnPrestartcandySoc");
                // Two clicks select and then deselect, leaving the stock unchanged at 3.
                Assert.Equal(3, data.GetNumberPrestartBooster(soc));
                p.Run("click btnPrestartcandySoc");
                // A third click selects it again, and the stock drops to 2 at selection, before
                // the level starts.
                Assert.Equal(2, data.GetNumberPrestartBooster(soc));

                p.Run("click btnPlay");
                p.Settle();
                Assert.Equal(GameState.WaitingUser, Play.State);
                // Exactly one special chip is on the board, and it lies in 7..18, not above.
                Assert.Equal(1, Specials(Play.Gc, 7, 25));
                Assert.Equal(1, Specials(Play.Gc, 7, 18));
                Assert.Equal(2, data.GetNumberPrestartBooster(soc));
            }
        }

        [Fact]
        public void APreStartBoosterPackIsBoughtWithGoldOnlyWhenTheGoldSuffices()
        {
            using (Play p = new Play(log))
            {
                PlayerDataManager data = PlayerDataManager.Instance;
                const int soc = (int)PreStartBoosterType.candySoc;
                data.SaveNumberPrestartBooster(soc, 0);
                // Adding the difference sets gold to exactly 5, since the amount is negative if
                // more is held.
                data.addGold(5 - data.getGold());
                p.OpenLevel(1, false);
                UIController ui = UIController.Instance;

                p.Run("click btnPrestartcandySoc", "wait 0.5");
                // With no stock, clicking the booster opens the buy popup instead of selecting it.
                Assert.True(Shown(ui.buyPrestartBooster));
                p.Run("click btnBuy", "wait 0.5");
                Assert.True(Shown(Play.Gc.popupGetGold));
                Assert.Equal(0, data.GetNumberPrestartBooster(soc));
                // 5 gold is not enough, so the gold popup opens and neither gold nor stock
                // changes.
                Assert.Equal(5, data.getGold());

                p.Run("click btnCloseGold", "click btnClose", "wait 0.5");
                Assert.False(Shown(ui.buyPrestartBooster));
                data.addGold(20);
                p.Run("click btnPrestartcandySoc", "wait 0.5", "click btnBuy", "wait 0.5");
                Assert.False(Shown(ui.buyPrestartBooster));
                Assert.Equal(3, data.GetNumberPrestartBooster(soc));
                // From 25 gold (5 + 20), buying a pack leaves 15 and gives 3, so here the pack
                // costs 10.
                Assert.Equal(15, data.getGold());

                // The bought stock is then picked and spent just as in the test above.
                p.Run("click btnPrestartcandySoc", "click btnPlay");
                p.Settle();
                Assert.Equal(2, data.GetNumberPrestartBooster(soc));
                Assert.Equal(1, Specials(Play.Gc, 7, 18));
            }
        }

        [Fact]
        public void AnArmedBoosterClearsTheTappedChipWithoutAMoveAndIsSpent()
        {
            using (Play p = new Play(log))
            {
                PlayerDataManager data = PlayerDataManager.Instance;
                const int clear = (int)BoosterType.ClearOneBlock;
                // Saves level index 0 as reached, so level 2 can be opened on the map.
                data.saveLevelReached(0);
                // Gives two of the ClearOneBlock booster.
                data.updateBooster(clear, 2);
                p.OpenLevel(2);
                GameController gc = Play.Gc;
                int moves = gc.Moves;
                Chip chip = gc.Slots[3, 3].chip;

                p.Run("click boosterClearOneBlock");
                // Clicking arms the booster; the next board tap uses it.
                Assert.Equal(BoosterType.ClearOneBlock, gc.BoosterController.CurrentBooster);
                HashSet<GameObject> cleared = ClearedWhile(() => { p.Run("tap 3 3"); p.Settle(); }, new[] { chip.gameObject });

                Assert.Single(cleared);
                // Using the booster costs no move.
                Assert.Equal(moves, (int)gc.Moves);
                Assert.Equal(BoosterType.None, gc.BoosterController.CurrentBooster);
                Assert.Equal(1, data.getBooster(clear));
                // The stock drops from 2 to 1 in the saved data and in GameManager's in-memory
                // count alike.
                Assert.Equal(1, GameManager.Instance.boosterQuantities[clear]);
                Assert.Equal(GameState.WaitingUser, Play.State);
            }
        }

        [Fact]
        public void AnEmptyBoosterOpensItsShopAndIsBoughtWithGoldOnlyWhenTheGoldSuffices()
        {
            using (Play p = new Play(log))
            {
                PlayerDataManager data = PlayerDataManager.Instance;
                const int teeth = (int)BoosterType.Teeth;
                data.saveLevelReached(0);
                // Gold set to exactly 10.
                data.addGold(10 - data.getGold());
                p.OpenLevel(2);
                GameController gc = Play.Gc;
                BuyBooster shop = UnityEngine.Object.FindObjectOfType<BuyBooster>();
                // Price and pack size come from the shop's config, so the test does not depend on
                // their values. It does assume the price is above 10.
                int price = shop.boosterConfig.priceBooster[teeth], pack = shop.boosterConfig.countBooster[teeth];

                p.Run("click boosterTeeth", "wait 0.5");
                Assert.True(Shown(shop));
                // An empty booster opens its shop rather than arming itself.
                Assert.Equal(BoosterType.None, gc.BoosterController.CurrentBooster);
                p.Run("click btnBuyBooster", "wait 0.5");
                Assert.True(Shown(gc.popupGetGold));
                Assert.Equal(10, data.getGold());
                Assert.Equal(0, data.getBooster(teeth));

                p.Run("click btnCloseGold", "click btnCloseBuyBooster", "wait 0.5");
                Assert.False(Shown(shop));
                data.addGold(price);
                p.Run("click boosterTeeth", "wait 0.5", "click btnBuyBooster", "wait 0.5");
                Assert.False(Shown(shop));
                // From 10 + price gold, buying spends exactly the price, leaving 10.
                Assert.Equal(10, data.getGold());
                Assert.Equal(pack, data.getBooster(teeth));
                Assert.Equal(pack, GameManager.Instance.boosterQuantities[teeth]);
            }
        }

        [Fact]
        public void OnceTheSalesDayIsOverABoosterCostsTheFullPrice()
        {
            using (Play p = new Play(log))
            {
                PlayerDataManager data = PlayerDataManager.Instance;
                const int teeth = (int)BoosterType.Teeth;
                data.saveLevelReached(0);
                data.SaveSale(true);
                // The sale is on, with its one-day window started 25 hours ago, so it has already
                // ended.
                data.SetStartCheckOneDay(DateTime.Now.AddHours(-25).ToString());
                p.OpenLevel(2);
                BuyBooster shop = UnityEngine.Object.FindObjectOfType<BuyBooster>();
                data.addGold(shop.boosterConfig.priceBooster[teeth] - data.getGold());

                p.Run("click boosterTeeth", "wait 0.5", "click btnBuyBooster", "wait 0.5");
                Assert.False(data.GetSale());
                // Gold equal to the full price is spent down to 0, and buying clears the sale
                // flag.
                Assert.Equal(0, data.getGold());
                Assert.Equal(shop.boosterConfig.countBooster[teeth], data.getBooster(teeth));
            }
        }

        /// <summary>Colours of the runs of three or more a move makes (at either swapped cell).</summary>
        static List<int> Matched(Move m)
        {
            List<int> colours = new List<int>();
            // Adds a cell's colour when its longer run is at least three. Moves skips swaps
            // between equal colours, so two entries are always different colours.
            if (Math.Max(m.H1, m.V1) >= 3) colours.Add(m.After[m.C, m.R]);
            if (Math.Max(m.H2, m.V2) >= 3) colours.Add(m.After[m.C2, m.R2]);
            return colours;
        }

        /// <summary>Plays matching moves, best first by rank, while the game waits for a move and moves are left.</summary>
        internal static void PlayOut(Play p, Func<Move, int> rank, int most = 40)
        {
            GameController gc = Play.Gc;
            // Stops after most moves, when the game leaves WaitingUser (for example PreGameOver or
            // GameOver), or when no moves are left.
            for (int i = 0; i < most && Play.State == GameState.WaitingUser && gc.Moves > 0; i++)
            {
                Move best = null;
                foreach (Move m in Moves(gc))
                    if (m.Matches && (best == null || rank(m) > rank(best))) best = m;
                // Fails if the game waits for a move but no swap makes a run of three.
                Assert.NotNull(best);
                // Echoes each chosen move into the output, so the test log shows the sequence
                // played.
                p.Out.WriteLine(best.ToString());
                p.Run(best.ToString());
                p.Settle();
            }
        }

        /// <summary>Level 4 asks for the cream blocks in columns 2..5, rows 2..4: moves clear of them leave the level unwon.</summary>
        internal static int AwayFromCream(Move m)
        {
            // near covers columns 1..6 and rows 1..5, the cream area with one cell of margin, so
            // runs next to the cream are avoided as well.
            Func<int, int, bool> near = (c, r) => c >= 1 && c <= 6 && r >= 1 && r <= 5;
            // Near moves rank -1, so any other matching move beats them. If only near moves match,
            // one is still played.
            return near(m.C, m.R) || near(m.C2, m.R2) ? -1 : 0;
        }

        /// <summary>Opens level 4 (levels 1-3 saved as passed) and plays its 25 moves away from the cream.</summary>
        static void RunOutOfMovesOnLevelFour(Play p)
        {
            // Index 2 saved as reached makes level 4 playable.
            PlayerDataManager.Instance.saveLevelReached(2);
            p.OpenLevel(4);
            PlayOut(p, AwayFromCream);
            // After all 25 moves the level is unwon and waits in PreGameOver with no moves left.
            Assert.Equal(GameState.PreGameOver, Play.State);
            Assert.Equal(0, (int)Play.Gc.Moves);
            Assert.False(Play.Gc.IsFinishAllTargets);
        }

        [Fact]
        public void OutOfMovesFiveMoreAreBoughtWithGoldOnceAndTheNextEndIsAGameOver()
        {
            using (Play p = new Play(log))
            {
                PlayerDataManager data = PlayerDataManager.Instance;
                // Gold set to exactly 10.
                data.addGold(10 - data.getGold());
                RunOutOfMovesOnLevelFour(p);
                GameController gc = Play.Gc;
                UIController ui = UIController.Instance;
                p.Run("wait 0.5");
                Assert.True(Shown(ui.preEndPanel));

                p.Run("click btnAddMoves", "wait 0.5");
                Assert.True(Shown(gc.popupGetGold));
                Assert.Equal(10, data.getGold());
                Assert.Equal(0, (int)gc.Moves);
                // 10 gold does not buy more moves, so the gold popup opens and the game stays out
                // of moves in PreGameOver.
                Assert.Equal(GameState.PreGameOver, Play.State);

                p.Run("click btnCloseGold");
                data.addGold(10);
                p.Run("click btnAddMoves", "wait 0.5");
                // At 20 gold, five more moves cost 15, leaving 5, and play resumes.
                Assert.Equal(5, data.getGold());
                Assert.Equal(5, (int)gc.Moves);
                Assert.Equal(GameState.WaitingUser, Play.State);
                Assert.False(Shown(ui.preEndPanel));

                PlayOut(p, AwayFromCream);
                p.Run("wait 1");
                // A second run-out goes straight to GameOver without the pre-end panel again, and
                // the loss costs one life (5 to 4).
                Assert.Equal(GameState.GameOver, Play.State);
                Assert.False(Shown(ui.preEndPanel));
                Assert.True(Shown(ui.gameOverPanel));
                Assert.Equal(4, TimerManager.Instance.lives);
            }
        }

        [Fact]
        public void TenLostLevelsThreeDaysAfterTheFirstStartBringASaleOnTheOutOfMovesPanel()
        {
            using (Play p = new Play(log))
            {
                // Saved: nine lost levels and a first start four days ago.
                PlayerDataManager.Instance.SaveNumberLose(9);
                PlayerDataManager.Instance.SaveTimeToSale(DateTime.Now.AddDays(-4).ToString());
                RunOutOfMovesOnLevelFour(p);
                p.Run("wait 0.5", "click btnGiveUp", "wait 1");
                // Giving up counts as a loss, bringing the saved count to 10.
                Assert.Equal(10, PlayerDataManager.Instance.GetNumberLose());

                // A restart on the same data (p.Run drives the one engine); with seed 3 the panel's draw at 0 gold is a sale price, not the 30% without one.
                new GameHost(p.Dir, 3, p.Out);
                p.Run("wait 5");
                RunOutOfMovesOnLevelFour(p);
                p.Run("wait 0.5");
                Assert.True(PlayerDataManager.Instance.GetSale());
                // The sale is on and the sale price text on the pre-end panel is not empty.
                Assert.NotEqual("", Build.Get<UnityEngine.UI.Text>(UIController.Instance.preEndPanel, "txtGoldSale").text);
            }
        }

        [Fact]
        public void GivingUpEndsTheLevelLostWithALifeLessAndRetryRestartsIt()
        {
            using (Play p = new Play(log))
            {
                PlayerDataManager data = PlayerDataManager.Instance;
                RunOutOfMovesOnLevelFour(p);
                UIController ui = UIController.Instance;

                // Giving up ends the level lost: GameOver, with the game-over panel shown instead
                // of the pre-end panel.
                p.Run("click btnGiveUp", "wait 1");
                Assert.Equal(GameState.GameOver, Play.State);
                Assert.True(Shown(ui.gameOverPanel));
                Assert.False(Shown(ui.preEndPanel));
                Assert.Equal(4, TimerManager.Instance.lives);
                // One life lost, both in the timer and in saved data.
                Assert.Equal(4, data.getCurrentLives());
                // Level index 3 (level 4) now has one recorded loss, and levels reached stays at
                // 2.
                Assert.Equal(1, data.GetNumberLoseLevelNoReset(3));
                Assert.Equal(2, data.getLevelReached());

                p.Run("click retryButton", "wait 3");
                // Retry reloads the scene, so a new UIController instance appears.
                Assert.NotSame(ui, UIController.Instance);
                Assert.Equal(GameState.PreparingLevel, Play.State);
                // Level 4 starts over with its full 25 moves.
                Assert.Equal(25, (int)Play.Gc.Moves);
                Assert.Equal(3, GameManager.Instance.currentPlayLevel);
            }
        }

        [Fact]
        public void WinningLevelOneSavesStarsAndScoreAndNextOpensLevelTwo()
        {
            using (Play p = new Play(log))
            {
                PlayerDataManager data = PlayerDataManager.Instance;
                p.OpenLevel(1);
                GameController gc = Play.Gc;
                UIController ui = UIController.Instance;
                // Level 1 collects yellow (colour 0). Moves that take the least of it themselves: the
                // cascades still win it, with moves left for the end bonus (five with seed 1).
                int left = -1;
                List<int> bonus = new List<int>();
                // While the game is in GameOver each move update is the end bonus and is recorded;
                // before that, left tracks the latest count.
                EventManager.EventDelegate<UpdateMovesEvent> moves = e => { if (Play.State == GameState.GameOver) bonus.Add(e.moves); else left = e.moves; };
                EventManager.Instance.AddListener(moves);
                // Moves that match colour 0 rank -1, so they are played only when nothing else
                // matches.
                PlayOut(p, m => Matched(m).Contains(0) ? -1 : 0);
                Assert.Equal(GameState.GameOver, Play.State);
                // Waits at most 80 × 0.5 s for the bonus to finish and the panel to appear.
                for (int i = 0; i < 80 && !Shown(ui.gameOverPanel); i++) p.Run("wait 0.5");
                Assert.True(Shown(ui.gameOverPanel));
                EventManager.Instance.RemoveListener(moves);
                // The winning swap takes one move; the end bonus spends the moves left one by one, each on one chip it turns special.
                Assert.Equal(new[] { 4, 3, 2, 1, 0 }, bonus);
                Assert.Equal(5, left);
                // One end explosion sound for each of the five bonus moves.
                Assert.Equal(5, AudioController.Calls.FindAll(c => c == "Play " + StringParameters.endexplosion).Count);
                Assert.True(gc.IsFinishAllTargets);

                int stars = 0;
                // Stars are the number of starPoint thresholds the score reaches.
                foreach (int point in gc.Setting.starPoint) if (gc.Score >= point) stars++;
                Assert.InRange(stars, 1, 3);
                // Index 0, level 1, is now saved as reached, with its stars and score.
                Assert.Equal(0, data.getLevelReached());
                Assert.Equal(stars, data.getStar(0));
                Assert.Equal((int)gc.Score, data.getScore(0));
                // A win keeps all five lives.
                Assert.Equal(5, TimerManager.Instance.lives);

                // Only the output after the click is searched, so the earlier visit to the map
                // does not count.
                int shownSoFar = p.Out.ToString().Length;
                p.Run("click nextButton", "wait 3");
                Assert.Contains("[scene LevelMap]", p.Out.ToString().Substring(shownSoFar));
                // The avatar walks to level 2 on the map, which then opens it.
                p.Run("wait 6");
                // currentPlayLevel is zero-based, so 1 is level 2. 22 is level 2's starting move
                // count.
                Assert.Equal(1, GameManager.Instance.currentPlayLevel);
                Assert.Equal("GamePlay", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
                Assert.Equal(22, (int)Play.Gc.Moves);
            }
        }

        [Fact]
        public void ARainbowChipLeftAtAWinIsFiredByTheBonusAndTheLevelEnds()
        {
            // Seed 7 is the board on which this play-out leaves rainbow chips at the win.
            using (Play p = new Play(log, 7))
            {
                PlayerDataManager.Instance.saveLevelReached(0);
                p.OpenLevel(2);
                // Longest matches first (seed 7): the level is won with rainbow chips still on the board.
                PlayOut(p, m => Math.Max(Math.Max(m.H1, m.V1), Math.Max(m.H2, m.V2)));
                Assert.Equal(GameState.GameOver, Play.State);
                Assert.NotEmpty(UnityEngine.Object.FindObjectsOfType<RainbowChip>());
                // Waits at most 120 × 0.5 s for the bonus, including the rainbow chips, to finish.
                for (int i = 0; i < 120 && !Shown(UIController.Instance.gameOverPanel); i++) p.Run("wait 0.5");
                Assert.True(Shown(UIController.Instance.gameOverPanel));
                Assert.InRange(PlayerDataManager.Instance.getStar(1), 1, 3);
                // The host output must not mention any exception during the ending.
                Assert.DoesNotContain("Exception", p.Out.ToString());
            }
        }

        [Fact]
        public void TheMonsterBoosterIsBoughtWithGoldShownOnItsOwnToggleAndUsed()
        {
            using (Play p = new Play(log))
            {
                PlayerDataManager data = PlayerDataManager.Instance;
                const int monster = (int)BoosterType.Monster;
                data.saveLevelReached(0);
                p.OpenLevel(2);
                BuyBooster shop = UnityEngine.Object.FindObjectOfType<BuyBooster>();
                int price = shop.boosterConfig.priceBooster[monster], pack = shop.boosterConfig.countBooster[monster];
                data.addGold(price);
                // Gold before buying, which includes the price just added.
                int gold = data.getGold();

                p.Run("click boosterMonster", "wait 0.5", "click btnBuyBooster", "wait 0.5");
                Assert.Equal(gold - price, data.getGold());
                Assert.Equal(pack, data.getBooster(monster));
                Booster toggle = Array.Find(UnityEngine.Object.FindObjectsOfType<Booster>(), b => b.name == "boosterMonster");
                // The toggle's text shows the new stock.
                Assert.Equal(pack.ToString(), toggle.GetComponentInChildren<TMPro.TMP_Text>().text);

                // Arming the booster and tapping (3, 3) spends one, and the game returns to
                // waiting for a move.
                p.Run("click boosterMonster", "tap 3 3");
                p.Settle();
                Assert.Equal(pack - 1, data.getBooster(monster));
                Assert.Equal(GameState.WaitingUser, Play.State);
            }
        }

        [Fact]
        public void QuittingFromThePauseMenuCostsALifeOnlyAfterAMove()
        {
            using (Play p = new Play(log))
            {
                p.OpenLevel(1);
                p.Run("click btnMenu", "wait 0.5");
                Assert.True(Play.Gc.IsPause);
                p.Run("click btnQuitLevel", "wait 3");
                Assert.Equal("LevelMap", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
                // Quitting before any move costs no life.
                Assert.Equal(5, TimerManager.Instance.lives);

                p.Run("click Level1", "wait 3", "click btnPlay", "wait 1");
                PlayOut(p, m => 0, 1);
                // One move spent out of level 1's 20.
                Assert.Equal(19, (int)Play.Gc.Moves);
                p.Run("click btnMenu", "wait 0.5", "click btnQuitLevel", "wait 3");
                Assert.Equal("LevelMap", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
                // Quitting after a move costs one life, both in the timer and in saved data.
                Assert.Equal(4, TimerManager.Instance.lives);
                Assert.Equal(4, PlayerDataManager.Instance.getCurrentLives());
            }
        }
    }
}
