// Stand-in for Unity's UnityEngine.Input (headless engine): mouse and key state fed by the host, Down/Up for one frame.
using System.Collections.Generic;
using UnityEngine.Headless;

namespace UnityEngine
{
    public static class Input
    {
        static readonly HashSet<int> buttons = new HashSet<int>(), buttonsBefore = new HashSet<int>(), buttonsFrame = new HashSet<int>();
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(), keysBefore = new HashSet<KeyCode>(), keysFrame = new HashSet<KeyCode>();

        static Input() { Engine.OnReset += Clear; }

        /// <summary>The mouse position in screen pixels (origin bottom left).</summary>
        public static Vector3 mousePosition { get; private set; }

        public static bool GetMouseButton(int button) { return buttonsFrame.Contains(button); }
        public static bool GetMouseButtonDown(int button) { return buttonsFrame.Contains(button) && !buttonsBefore.Contains(button); }
        public static bool GetMouseButtonUp(int button) { return !buttonsFrame.Contains(button) && buttonsBefore.Contains(button); }

        public static bool GetKeyDown(KeyCode key) { return keysFrame.Contains(key) && !keysBefore.Contains(key); }

        /// <summary>Host: moves the mouse (screen pixels).</summary>
        public static void SetMousePosition(Vector3 screen) { mousePosition = screen; }

        /// <summary>Host: presses or releases a mouse button; the frame after shows Down/Up.</summary>
        public static void SetMouseButton(int button, bool down) { if (down) buttons.Add(button); else buttons.Remove(button); }

        /// <summary>Host: presses or releases a key; the frame after shows Down/Up.</summary>
        public static void SetKey(KeyCode key, bool down) { if (down) keys.Add(key); else keys.Remove(key); }

        /// <summary>Engine: called first in every frame; takes the host's current state as this frame's state.</summary>
        public static void BeginFrame()
        {
            Copy(buttonsFrame, buttonsBefore); Copy(buttons, buttonsFrame);
            Copy(keysFrame, keysBefore); Copy(keys, keysFrame);
        }

        /// <summary>Releases everything (on Engine.Reset).</summary>
        static void Clear()
        {
            buttons.Clear(); buttonsBefore.Clear(); buttonsFrame.Clear();
            keys.Clear(); keysBefore.Clear(); keysFrame.Clear();
            mousePosition = Vector3.zero;
        }

        static void Copy<T>(HashSet<T> from, HashSet<T> to) { to.Clear(); to.UnionWith(from); }
    }
}
