// Stand-in for UnityEngine's Input and the on-screen TouchScreenKeyboard, written for this
// project. The player presses keys with Input.Press and types with TouchScreenKeyboard.Type.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Escape = 27,
    }

    public static class Input
    {
        static HashSet<KeyCode> next = new HashSet<KeyCode>();
        static HashSet<KeyCode> down = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);

        /// <summary>GetKeyDown(key) is true throughout the next frame only.</summary>
        public static void Press(KeyCode key) => next.Add(key);

        internal static void BeginFrame()
        {
            down = next;
            next = new HashSet<KeyCode>();
        }

        internal static void EndFrame() => down.Clear();

        internal static void Reset()
        {
            next.Clear();
            down.Clear();
        }
    }

    public enum TouchScreenKeyboardType
    {
        Default = 0,
    }

    public class TouchScreenKeyboard
    {
        static TouchScreenKeyboard open;

        public string text { get; set; }
        public bool done { get; private set; }
        /// <summary>Never true here: the player's keyboard is only closed by typing and submitting.</summary>
        public bool wasCanceled => false;

        public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType = TouchScreenKeyboardType.Default)
        {
            open = new TouchScreenKeyboard { text = text ?? "" };
            return open;
        }

        /// <summary>Types text into the open keyboard and closes it with done; false when none is open.</summary>
        public static bool Type(string text)
        {
            if (open == null) return false;
            open.text = text ?? "";
            open.done = true;
            open = null;
            return true;
        }

        internal static void Reset() => open = null;
    }
}
