using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using ALLATRO.Sdk.Helper.FacebookHelper;
using MasterChief;
using UnityEngine;
using UnityEngine.Headless;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// The running game and the commands that drive it: starts the engine with the scenes and
    /// prefabs, then feeds input and prints what the screen would show. Tests drive it directly.
    /// </summary>
    public class GameHost
    {
        readonly TextWriter output;
        int deviceCallsShown;
        string scene = "";
        readonly HashSet<UICanvas> shown = new HashSet<UICanvas>();
        static Action watcher;

        /// <summary>Resets the engine on dataDir with the seed, registers scenes and prefabs and loads scene 0 (then firstScene, a dev run, if given).</summary>
        public GameHost(string dataDir, int seed, TextWriter output, string firstScene = null)
        {
            this.output = output;
            Directory.CreateDirectory(dataDir);
            Engine.Reset(dataDir, seed);
            // A new run starts with an empty event bus, as a new process would: the last run's objects
            // were dropped without OnDestroy, so their listeners must not hear this run's events.
            typeof(EventManager).GetField("instance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
            Engine.LogHandler = line => output.WriteLine(line);
            Prefabs.Build();
            Scenes.Register();
            Scenes.Dev = firstScene != null;
            Debug.isDebugBuild = Scenes.Dev;
            Engine.FrameUpdate -= watcher;
            watcher = Watch;
            Engine.FrameUpdate += watcher;
            Engine.Start();
            if (firstScene != null) SceneManager.LoadScene(firstScene);
        }

        /// <summary>Each frame: prints the scene when it changes and each panel when it comes up.</summary>
        void Watch()
        {
            string now = SceneManager.GetActiveScene().name;
            if (now != scene) { scene = now; shown.Clear(); output.WriteLine("[scene " + now + "]"); }
            foreach (UICanvas panel in UnityEngine.Object.FindObjectsOfType<UICanvas>())
            {
                if (!panel.GetComponent<Canvas>().enabled) shown.Remove(panel);
                else if (shown.Add(panel)) output.WriteLine("[panel " + panel.name + "]");
            }
            ShowDeviceCalls();
        }

        /// <summary>Runs one command line; false when the game was told to quit.</summary>
        public bool Run(string line)
        {
            string[] a = line.Trim().Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            if (a.Length == 0) return true;
            try
            {
                switch (a[0].ToLowerInvariant())
                {
                    case "wait": Engine.RunSeconds(float.Parse(a[1], CultureInfo.InvariantCulture)); break;
                    case "click": Click(a[1]); break;
                    case "swap": Drag(int.Parse(a[1]), int.Parse(a[2]), a[3], 0f); break;
                    case "hold": Drag(int.Parse(a[1]), int.Parse(a[2]), a[3], Singleton<GameManager>.Instance.gameConfig.timeToSwipe + 0.1f); break;
                    case "tap": Tap(int.Parse(a[1]), int.Parse(a[2])); break;
                    case "pick": Pick(a[1], int.Parse(a[2])); break;
                    case "open": Open(line.Trim().Substring(4).Trim()); break;
                    case "key": Key((KeyCode)Enum.Parse(typeof(KeyCode), a[1], true)); break;
                    case "board": Board(); break;
                    case "ui": Ui(); break;
                    case "pause": Engine.SendApplicationPause(true); break;
                    case "resume": Engine.SendApplicationPause(false); break;
                    case "quit":
                        Engine.SendApplicationQuit();
                        ShowDeviceCalls();
                        return false;
                    default: output.WriteLine("error: unknown command '" + a[0] + "' (wait, click, swap, tap, hold, pick, open, key, board, ui, pause, resume, quit)"); break;
                }
            }
            catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException)
            {
                output.WriteLine("error: " + line.Trim() + ": " + e.Message);
            }
            ShowDeviceCalls();
            return true;
        }

        void ShowDeviceCalls()
        {
            for (; deviceCallsShown < Engine.DeviceCalls.Count; deviceCallsShown++)
                output.WriteLine("device: " + Engine.DeviceCalls[deviceCallsShown]);
        }

        /// <summary>Clicks the first Button or Toggle of that object name that a tap can reach.</summary>
        void Click(string name)
        {
            foreach (Selectable s in UnityEngine.Object.FindObjectsOfType<Selectable>())
                if (s.name == name && UIClick.CanClick(s.gameObject))
                {
                    UIClick.Click(s.gameObject);
                    output.WriteLine("clicked " + name);
                    return;
                }
            output.WriteLine("error: no active button or toggle named '" + name + "'");
        }

        /// <summary>Sets the chosen option (0-based) of the active Dropdown of that object name.</summary>
        void Pick(string name, int value)
        {
            foreach (Dropdown d in UnityEngine.Object.FindObjectsOfType<Dropdown>())
                if (d.name == name && d.gameObject.activeInHierarchy)
                {
                    d.value = value;
                    output.WriteLine("picked " + name + " " + d.value);
                    return;
                }
            output.WriteLine("error: no active dropdown named '" + name + "'");
        }

        /// <summary>Chooses a file in the scene's file browser (the dev level loader).</summary>
        void Open(string path)
        {
            SugarFactory.UI_FileBrowser browser = UnityEngine.Object.FindObjectOfType<SugarFactory.UI_FileBrowser>();
            if (browser == null) { output.WriteLine("error: no file browser in this scene"); return; }
            output.WriteLine("opened " + path);
            browser.OpenFile(path);
        }

        Slot SlotAt(int col, int row)
        {
            GameController gc = GameController.Instance;
            Slot slot = gc != null && gc.Setting != null ? gc.GetSlot(col, row) : null;
            if (slot == null) throw new ArgumentException("no board slot at " + col + " " + row);
            return slot;
        }

        static Vector3 Screen(Slot slot)
        {
            return UnityEngine.Camera.main.WorldToScreenPoint(slot.transform.position);
        }

        /// <summary>Presses on a slot, optionally holds, drags one slot over in a few frames, releases.</summary>
        void Drag(int col, int row, string dir, float hold)
        {
            int[] d = Direction(dir);
            Vector3 start = Screen(SlotAt(col, row));
            Vector3 end = Screen(SlotAt(col + d[0], row + d[1]));
            Input.SetMousePosition(start);
            Input.SetMouseButton(0, true);
            Engine.Step();
            if (hold > 0f) Engine.RunSeconds(hold);
            for (int i = 1; i <= 3; i++)
            {
                Input.SetMousePosition(Vector3.Lerp(start, end, i / 3f));
                Engine.Step();
            }
            if (hold > 0f) output.WriteLine("path preview:" + Previewed());
            Input.SetMouseButton(0, false);
            Engine.RunSeconds(0.1f);
        }

        /// <summary>The slots the held special's path preview marks, as " C R" pairs (" none" if none).</summary>
        static string Previewed()
        {
            GameController gc = GameController.Instance;
            StringBuilder sb = new StringBuilder();
            for (int r = 0; r < gc.Setting.totalRows; r++)
                for (int c = 0; c < gc.Setting.totalColumns; c++)
                    if (gc.Slots[c, r] != null && gc.Slots[c, r].isPreviewingPathClear) sb.Append(' ').Append(c).Append(' ').Append(r).Append(',');
            return sb.Length == 0 ? " none" : sb.ToString().TrimEnd(',');
        }

        void Tap(int col, int row)
        {
            Input.SetMousePosition(Screen(SlotAt(col, row)));
            Input.SetMouseButton(0, true);
            Engine.Step();
            Input.SetMouseButton(0, false);
            Engine.RunSeconds(0.1f);
        }

        static int[] Direction(string dir)
        {
            switch (dir.ToLowerInvariant())
            {
                case "left": return new[] { -1, 0 };
                case "right": return new[] { 1, 0 };
                case "up": return new[] { 0, 1 };
                case "down": return new[] { 0, -1 };
            }
            throw new ArgumentException("direction must be left, right, up or down");
        }

        void Key(KeyCode key)
        {
            Input.SetKey(key, true);
            Engine.Step();
            Input.SetKey(key, false);
            Engine.Step();
        }

        /// <summary>Short names of the chip types for the board print.</summary>
        static string ChipCode(Chip chip)
        {
            if (chip == null) return "..";
            int t = chip.Info != null ? chip.Info.itemType : 0;
            const string colours = "YBOLWR";
            if (t >= 1 && t <= 24) return colours[(t - 1) % 6] + (t <= 6 ? " " : t <= 12 ? "|" : t <= 18 ? "-" : "*");
            if (t == (int)ChipType.SevenColor) return "@@";
            if (t == (int)ChipType.Topping8) return "T8";
            if (t >= (int)ChipType.Enemy1) return "E" + (t - 26);
            return "??";
        }

        static char BlockCode(Block block)
        {
            return block == null || block.Info == null ? ' ' : " JICbBL"[Math.Min((int)block.Info.itemType, 6)];
        }

        /// <summary>Special slot marks by SlotSpecialType: conveyors, topping collector, teleport in/out.</summary>
        static char SpecialCode(SpecialSlot special)
        {
            return special == null || special.Info == null ? ' ' : " ><^v=()"[Math.Min((int)special.Info.itemType, 7)];
        }

        /// <summary>Whether the chip's hint (Chip.PlayHintAnim's tween) is playing.</summary>
        static bool Hinting(Chip chip)
        {
            LTDescr hint = chip != null ? Build.Get<LTDescr>(chip, "hintLt") : null;
            return hint != null && LeanTween.isTweening(hint.id);
        }

        /// <summary>Prints the board top row first: chip, then the slot's block and the block over the chip (after a special slot's mark, on levels with them, and the hint's mark while one plays).</summary>
        void Board()
        {
            GameController gc = GameController.Instance;
            if (gc == null || gc.Slots == null) { output.WriteLine("error: no board in this scene"); return; }
            StringBuilder sb = new StringBuilder();
            sb.Append("level ").Append(GameManager.Instance.currentPlayLevel + 1).Append("  score ").Append((int)gc.Score)
              .Append("  moves ").Append((int)gc.Moves).Append("  state ").Append((GameState)gc.GameFsm.GetCurrentState().Id).AppendLine();
            bool specials = false, hints = false;
            foreach (Slot s in gc.Slots) { specials |= s != null && s.specialSlot != null; hints |= s != null && Hinting(s.chip); }
            int marks = (specials ? 1 : 0) + (hints ? 1 : 0);
            sb.Append("    ");
            for (int c = 0; c < gc.Setting.totalColumns; c++) sb.Append(new string(' ', marks) + c.ToString().PadRight(4));
            sb.AppendLine();
            for (int r = gc.Setting.totalRows - 1; r >= 0; r--)
            {
                sb.Append(r.ToString().PadLeft(2)).Append("  ");
                for (int c = 0; c < gc.Setting.totalColumns; c++)
                {
                    Slot s = gc.Slots[c, r];
                    if (s == null || s.obstacle != null) { sb.Append("##".PadRight(4 + marks)); continue; }
                    if (specials) sb.Append(SpecialCode(s.specialSlot));
                    if (hints) sb.Append(Hinting(s.chip) ? '!' : ' ');
                    sb.Append(ChipCode(s.chip)).Append(BlockCode(s.block)).Append(s.chip != null ? BlockCode(s.chip.Block) : ' ');
                }
                sb.AppendLine();
            }
            sb.Append("(Y yellow B brown O orange L blue W white R red; | - * striped/wrapped, @@ rainbow, T8 topping, E1.. enemies; ! before a chip: its hint is playing; blocks J jelly I ice C cream b/B brick L lock)");
            if (specials) sb.AppendLine().Append("(special slots > < ^ v conveyors, = topping collector, ( ) teleport in/out)");
            output.WriteLine(sb.ToString());
        }

        /// <summary>Prints the scene, then each shown panel with its texts, buttons and profile pictures.</summary>
        void Ui()
        {
            output.WriteLine("scene " + SceneManager.GetActiveScene().name);
            Dictionary<string, List<string>> groups = new Dictionary<string, List<string>>();
            List<string> order = new List<string>();
            FbController fb = UnityEngine.Object.FindObjectOfType<FbController>();
            foreach (Graphic g in UnityEngine.Object.FindObjectsOfType<Graphic>())
            {
                string text = g is Text ? ((Text)g).text : g is TMPro.TMP_Text ? ((TMPro.TMP_Text)g).text : null;
                Selectable control = g.GetComponent<Selectable>();
                string picture = fb != null && g is Image ? Picture(fb, (Image)g) : null;
                if (text == null && picture == null && (control == null || !(control is Button || control is Toggle))) continue;
                UICanvas panel = g.GetComponentInParent<UICanvas>();
                if (panel != null && !panel.GetComponent<Canvas>().enabled) continue;
                string group = panel != null ? panel.name : g.transform.root.name;
                if (!groups.ContainsKey(group)) { groups[group] = new List<string>(); order.Add(group); }
                if (text != null && text.Length > 0) groups[group].Add("\"" + text.Replace("\n", " ") + "\"");
                else if (picture != null) groups[group].Add("<" + picture + ">");
                else if (control != null) groups[group].Add("[" + g.name + (UIClick.CanClick(g.gameObject) ? "" : " (off)") + (control is Toggle && ((Toggle)control).isOn ? " on" : "") + "]");
            }
            foreach (string group in order)
                if (groups[group].Count > 0) output.WriteLine("  " + group + ": " + string.Join(" ", groups[group]));
        }

        /// <summary>Whose profile picture (the player's or a friend's, as FbController holds them) an image shows, with the button beside it (a map node's level); null for other images.</summary>
        static string Picture(FbController fb, Image image)
        {
            if (image.sprite == null || image.transform.IsChildOf(fb.transform)) return null;
            string who = fb.LoggedInUserInfo != null && fb.userProfilePic != null && image.sprite == fb.userProfilePic.sprite ? fb.LoggedInUserInfo.Name : null;
            foreach (KeyValuePair<string, Image> friend in fb.friendsPhotoProfiles)
                if (friend.Value != null && image.sprite == friend.Value.sprite) who = fb.friendsNames[friend.Key];
            if (who == null) return null;
            Transform node = image.transform.parent;
            for (int i = 0; node != null && i < node.childCount; i++)
                if (node.GetChild(i).GetComponent<Button>() != null) return who + "'s picture at " + node.GetChild(i).name;
            return who + "'s picture";
        }
    }
}
