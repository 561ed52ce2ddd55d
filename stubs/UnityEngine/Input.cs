// Stand-in for UnityEngine.Input: the mouse (one pointer) and keys, as the player sets them.
using System.Collections.Generic;

namespace UnityEngine
{

    public static class Input
    {
        static readonly bool[] held = new bool[3], down = new bool[3], up = new bool[3];
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        public static Vector3 mousePosition { get; private set; }
        public static Vector2 mouseScrollDelta { get; internal set; }
        public static bool multiTouchEnabled { get; set; }

        public static bool GetMouseButton(int button) => held[button];
        public static bool GetMouseButtonDown(int button) => down[button];
        public static bool GetMouseButtonUp(int button) => up[button];
        /// <summary>
        /// keysDown is emptied by EndFrame, so GetKey is true only in the frame in which PressKey
        /// was called, exactly like GetKeyDown. Unity's GetKey stays true for as long as the key is
        /// held.
        /// </summary>
        public static bool GetKey(KeyCode key) => keysDown.Contains(key);
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);

        internal static void Reset() { for (int i = 0; i < 3; i++) held[i] = down[i] = up[i] = false; keysDown.Clear(); mousePosition = Vector3.zero; }
        internal static void SetMouse(Vector2 position) => mousePosition = new Vector3(position.x, position.y, 0);
        internal static void Press() { held[0] = true; down[0] = true; }
        internal static void Release() { held[0] = false; up[0] = true; }
        internal static void PressKey(KeyCode key) => keysDown.Add(key);
        internal static void EndFrame() { for (int i = 0; i < 3; i++) down[i] = up[i] = false; keysDown.Clear(); mouseScrollDelta = Vector2.zero; }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306, RightAlt = 307, LeftAlt = 308,
        Mouse0 = 323, Mouse1 = 324, Mouse2 = 325, Menu = 319
    }
}
