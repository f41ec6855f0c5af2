// Stand-in for UnityEngine's Input, KeyCode and Screen: state set by the player, edges seen for one frame.
using System.Collections.Generic;
namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, Delete = 127,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow, Menu = 319, Mouse0 = 323, Mouse1, Mouse2
    }

    public static class Input
    {
        internal static Vector3 pointer;
        internal static bool button, wasButton, btnDown, btnUp;
        internal static HashSet<KeyCode> keys = new HashSet<KeyCode>(), held = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();

        internal static void NewFrame()
        {
            btnDown = button && !wasButton; btnUp = !button && wasButton; wasButton = button;
            up.Clear();
            foreach (KeyCode k in held) if (!keys.Contains(k)) up.Add(k);
            held = new HashSet<KeyCode>(keys);
        }
        internal static void Reset() { pointer = Vector3.zero; button = wasButton = btnDown = btnUp = false; keys.Clear(); held.Clear(); up.Clear(); }

        public static Vector3 mousePosition { get { return pointer; } }
        /// <summary>
        /// Only button 0 is tracked here; buttons 1 and 2 always read false, unlike Unity.
        /// </summary>
        public static bool GetMouseButton(int b) { return b == 0 && wasButton; }
        public static bool GetMouseButtonDown(int b) { return b == 0 && btnDown; }
        public static bool GetMouseButtonUp(int b) { return b == 0 && btnUp; }
        public static bool GetKey(KeyCode k) { return held.Contains(k); }
        public static bool GetKeyUp(KeyCode k) { return up.Contains(k); }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1024 by 768 here, unlike Unity, which reports the current window size.
        /// </summary>
        public static int width { get { return 1024; } }
        public static int height { get { return 768; } }
    }
}
